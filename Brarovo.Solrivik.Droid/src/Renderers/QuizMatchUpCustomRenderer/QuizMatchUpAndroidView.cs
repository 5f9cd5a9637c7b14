/*
 * Hosts the match-up quiz as a vertical stack: an option grid, a thin separator and a horizontal
 * answer strip. Two drag-and-drop callbacks raise AnswerAdded and AnswerRemoved with the affected
 * option as sender. The handlers move that option's Answer into or out of the answer adapter,
 * toggle the empty-strip placeholder and refresh option cells. Once the strip is empty and every
 * option is Success, QuizEnded fires and cached images are cleared. When no option is Neutral and
 * no answers remain, all results are revealed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.CardView.Widget;

using Java.Lang;

using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Custom;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Helpers;
using Brarovo.Solrivik.Droid;

namespace Brarovo.Solrivik.Droid.Renderers.QuizMatchUpCustomRenderer
{
    /// <summary>
    /// Custom ViewGroup wrapping a single LinearLayout child, which holds all the quiz content.
    /// </summary>
    public class QuizMatchUpAndroidView : ViewGroup
    {
        #region Fields

        Context _context;
        LinearLayout _container;

        RecyclerView _optionsRV;
        QuizMatchOptionsDragAndDropCallback _quizMatchOptionsDragAndDropCallback;

        RecyclerView _answersRV;
        QuizMatchUpAnswersAdapter _answerAdapter;
        QuizMatchAnswersDragAndDropCallback _quizMatchAnswersDragAndDropCallback;
        View _separator;
        TextView _answersEmtpyView;

        List<QuizMatchUpOptionItem> _options;
        List<QuizMatchUpAnswerItem> _answers;
        QuizMatchUpView _quizMatchUpView;
        QuizMatchOptionsAdapter _optionsAdapter;
        /// <summary>
        /// True when there are six or fewer options; decides the column count, side margins and
        /// item spacing of the option grid.
        /// </summary>
        bool _hasTwoColumns;

        #endregion

        #region Events

        /// <summary>
        /// Raised with a null sender once every option has reached Success and the answer strip is
        /// empty.
        /// </summary>
        public event EventHandler QuizEnded;

        #endregion

        #region Constructor

        public QuizMatchUpAndroidView(Context context, QuizMatchUpView zDTQuizMatchUpView, List<QuizMatchUpOptionItem> options, List<QuizMatchUpAnswerItem> answers) : base(context)
        {
            _context = context;
            _answers = answers;
            _options = options;
            _quizMatchUpView = zDTQuizMatchUpView;

            InitializeComponents();
        }
        #endregion

        #region Methods

        /// <summary>
        /// ViewGroup does not position its children by itself, so the container is measured exactly
        /// to this view's size and placed at the local origin; with l=10 and r=410 it gets a width
        /// of 400.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            var msw = MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly);
            var msh = MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly);

            if (_container != null)
            {
                _container.Measure(msw, msh);
                _container.Layout(0, 0, r - l, b - t);
            }
        }

        /// <summary>
        /// Unhooks the drag-and-drop events so the callbacks no longer call into this disposed
        /// view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            _quizMatchOptionsDragAndDropCallback.AnswerRemoved -= AnswerRemoved;
            _quizMatchOptionsDragAndDropCallback.AnswerAdded -= AnswerAdded;

            _quizMatchAnswersDragAndDropCallback.AnswerAdded -= AnswerAdded;
        }

        void InitializeComponents()
        {
            // The container must exist first, because the other steps add to it; the order of the
            // next calls sets the top-to-bottom stacking.
            InitializeContainer();
            InitializeOptions();
            IntializeSeparator();
            InitializeAnswers();
        }

        void InitializeContainer()
        {
            var layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent) { Gravity = GravityFlags.CenterHorizontal };

            _container = new LinearLayout(_context) { LayoutParameters = layout };
            _container.Orientation = Orientation.Vertical;

            AddView(_container);
        }

        void IntializeSeparator()
        {
            // The layout height is 2 px, while SetMinimumHeight asks for at least 6; the line is
            // drawn at 8% opacity in the option border colour.
            var layout = new LinearLayout.LayoutParams(LayoutParams.MatchParent, 2) { Gravity = GravityFlags.CenterHorizontal };

            _separator = new View(_context) { LayoutParameters = layout };
            _separator.SetMinimumHeight(6);

            _separator.SetBackgroundColor(_quizMatchUpView.BorderColorOptionCell.ToAndroid());
            _separator.Alpha = (float)0.08;

            _container.AddView(_separator);
        }

        void InitializeOptions()
        {
            _quizMatchOptionsDragAndDropCallback = new QuizMatchOptionsDragAndDropCallback(_context, _quizMatchUpView, _options, _answers);
            _quizMatchOptionsDragAndDropCallback.AnswerRemoved += AnswerRemoved;
            _quizMatchOptionsDragAndDropCallback.AnswerAdded += AnswerAdded;

            // Six or fewer options give 2 columns with 22 side margins; seven or more give 3
            // columns with 45, so 6 options get two columns and 7 get three.
            _hasTwoColumns = _options.Count <= 6;
            var columnCount = _hasTwoColumns ? 2 : 3;
            var margin = _hasTwoColumns ? 22 : 45;

            _optionsAdapter = new QuizMatchOptionsAdapter(_context, _quizMatchUpView, _options, _quizMatchOptionsDragAndDropCallback);

            // A vertical grid (orientation 1) with automatic measuring turned off.
            var optionsLayout = new GridLayoutManager(_context, columnCount, 1, false) { AutoMeasureEnabled = false };

            // Weight 2 lets the option grid take the vertical space left over in the container.
            var optionstLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent) { Gravity = GravityFlags.CenterHorizontal, Weight = 2};
            optionstLayoutParams.SetMargins(margin, 0, margin, 0);

            _optionsRV = new RecyclerView(_context) { LayoutParameters = optionstLayoutParams };
            _optionsRV.SetForegroundGravity(GravityFlags.CenterHorizontal);
            _optionsRV.SetLayoutManager(optionsLayout);
            // Receives the two-column flag, which sets the horizontal spacing between cells.
            _optionsRV.AddItemDecoration(new QuizMatchUpOptionsItemDecoration(_hasTwoColumns));
            _optionsRV.SetAdapter(_optionsAdapter);

            _container.AddView(_optionsRV);
        }

        void InitializeAnswers()
        {
            // One size, taken from DPtoPixels.ConvertPxToDP(174), is used as the height of the
            // frame, the strip and the placeholder.
            var size = DPtoPixels.ConvertPxToDP(174);

            _quizMatchAnswersDragAndDropCallback = new QuizMatchAnswersDragAndDropCallback(_options);
            _quizMatchAnswersDragAndDropCallback.AnswerAdded += AnswerAdded;

            var relativeLayout = new FrameLayout(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, size) { Gravity = GravityFlags.CenterHorizontal }
            };

            // The placeholder sits over the strip in the same FrameLayout and is shown only when
            // the strip is empty.
            _answersEmtpyView = new TextView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, size) { Gravity = GravityFlags.CenterHorizontal },
                Visibility = ViewStates.Gone,
                Tag = "answersEmtpyView"
            };
            // The placeholder uses the option callback as its drag listener, so it still gets drag
            // events when no answer cells remain.
            _answersEmtpyView.SetOnDragListener(_quizMatchOptionsDragAndDropCallback);

            _answerAdapter = new QuizMatchUpAnswersAdapter(_context, _quizMatchUpView, _answers, _quizMatchAnswersDragAndDropCallback);
            // The adapter passes the new item's position as the sender, and the strip scrolls
            // there so the added answer is visible.
            _answerAdapter.ItemAdded += (o, e) => { _answersRV.ScrollToPosition((int)o); };

            _answersRV = new RecyclerView(_context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, size) { Gravity = GravityFlags.CenterHorizontal }
            };
            _answersRV.SetBackgroundColor(Android.Graphics.Color.Transparent);

            // A single-span horizontal grid (orientation 0), so answers form one scrolling row.
            var layout = new GridLayoutManager(_context, 1, 0, false);
            _answersRV.SetLayoutManager(layout);
            _answersRV.SetAdapter(_answerAdapter);
            // The decoration is given the answer count as it stands at this point; later changes
            // do not update it.
            _answersRV.AddItemDecoration(new QuizMatchAnswersItemDecoration(_answers.Count));

            relativeLayout.AddView(_answersRV);
            relativeLayout.AddView(_answersEmtpyView);

            _container.AddView(relativeLayout);
        }

        /// <summary>
        /// The sender is the option whose answer was removed from the strip; other senders are
        /// ignored.
        /// </summary>
        void AnswerRemoved(object sender, EventArgs e)
        {
            QuizMatchUpOptionItem optionItem = sender as QuizMatchUpOptionItem;

            if (optionItem is not null)
            {
                // Removes the answer from the strip by the Id of the option's Answer.
                _answerAdapter.RemoveItem(optionItem.Answer.Id);

                if (_answerAdapter.ItemCount == 0)
                {
                    _answersEmtpyView.Visibility = ViewStates.Visible;
                    // The quiz ends only when the strip is empty and every option has Success
                    // status; the image cache is then cleared for all option titles.
                    if (_options.All(o => o.Status == QuizMatchUpOptionStatus.Success))
                    {
                        QuizEnded?.Invoke(null, EventArgs.Empty);
                        AndroidImageCache.GetInstance(_context).ClearCacheValues(_options.Select(o => o.OptionTitle).ToList());
                    }
                }

                // Once no option is Neutral and the answer list is empty, every option is allowed
                // to show its result and the whole grid is rebound.
                if (_options.All(o => o.Status != QuizMatchUpOptionStatus.Neutral)
                    && !_answers.Any())
                {
                    _options.ForEach(o => o.CanShowAnswerResult = true);
                    _optionsAdapter.NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// The sender is the option whose answer went back to the strip; the answer is inserted at
        /// position 0 and the placeholder is hidden.
        /// </summary>
        void AnswerAdded(object sender, EventArgs e)
        {
            QuizMatchUpOptionItem optionItem = sender as QuizMatchUpOptionItem;

            if (optionItem is not null)
            {
                _answerAdapter.AddItem(0, optionItem.Answer);
                _answersEmtpyView.Visibility = ViewStates.Gone;

                // When the option has result display turned off, the entry in _options with the
                // same Id gets the same flag. Only that cell's index is then notified, which
                // redraws the one cell.
                if (!optionItem.CanShowAnswerResult)
                {
                    _options.FirstOrDefault(o => o.Id.Equals(optionItem.Id)).CanShowAnswerResult = false;
                    _optionsAdapter.RefresOptions(_options);
                    _optionsAdapter.NotifyItemChanged(_options.IndexOf(_options.FirstOrDefault(o => o.Id == optionItem.Id)));
                }
            }
        }

        /// <summary>
        /// Re-applies the border colour to the separator, for use after the view's colour changes.
        /// </summary>
        public void ChangeSeparatorColor()
        {
            if (_separator is not null)
            {
                _separator.SetBackgroundColor(_quizMatchUpView.BorderColorOptionCell.ToAndroid());
            }
        }

        public void RefreshOptions()
        {
            if (_optionsAdapter is not null)
            {
                _optionsAdapter.NotifyDataSetChanged();
            }
        }

        public void RefreshAnswers()
        {
            if (_answerAdapter is not null)
            {
                _answerAdapter.NotifyDataSetChanged();
            }
        }
        #endregion
    }
}
