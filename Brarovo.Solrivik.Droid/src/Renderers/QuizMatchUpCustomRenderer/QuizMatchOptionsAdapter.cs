/*
 * Binds quiz match-up option cells in a RecyclerView grid. OnCreateViewHolder inflates a cell and
 * caches its views in QuizMatchUpOptionsViewHolder. OnBindViewHolder then styles each cell from
 * the shared QuizMatchUpView and wires the same drag-and-drop callback to every cell. It also
 * shows or hides the answered overlay and result icon from the option's Status, Answer and
 * CanShowAnswerResult. The option list is held by reference, so RefresOptions only swaps the list
 * and the caller must raise the change notification.
 */
using System;
using Android.Content.Res;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.App;

using Java.Lang;
using AndroidX.RecyclerView.Widget;
using Android.Provider;
using Android.Content;
using AndroidX.CardView.Widget;
using Brarovo.Solrivik.Model;
using System.Collections.Generic;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Helpers;
using Brarovo.Solrivik.Droid;
using static Brarovo.Solrivik.ContentViews.QuizMatchUpView;

namespace Brarovo.Solrivik.Droid.Renderers.QuizMatchUpCustomRenderer
{
    /// <summary>
    /// Adapter for the option grid; one item per entry in _options, in list order.
    /// </summary>
    public class QuizMatchOptionsAdapter : RecyclerView.Adapter
    {
        #region Fields
        /// <summary>
        /// Current option list; replaced by RefresOptions and read by both ItemCount and
        /// OnBindViewHolder.
        /// </summary>
        List<QuizMatchUpOptionItem> _options;
        /// <summary>
        /// Single callback instance shared by every cell for long-click and drag events.
        /// </summary>
        QuizMatchOptionsDragAndDropCallback _quizMatchOptionsDragAndDropCallback;
        QuizMatchUpView _quizMatchUpView;
        Context _context;
        #endregion

        #region Constructor

        public QuizMatchOptionsAdapter(Context context, QuizMatchUpView quizMatchUpView, List<QuizMatchUpOptionItem> options, QuizMatchOptionsDragAndDropCallback quizMatchOptionsDragAndDropCallback)
        {
            _options = options;
            _context = context;
            _quizMatchUpView = quizMatchUpView;
            _quizMatchOptionsDragAndDropCallback = quizMatchOptionsDragAndDropCallback;
        }
        #endregion

        #region Methods
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.listview_quizmatchup_option_cell, parent, false);

            // The holder looks up its child views once, so rebinding a recycled cell does not
            // repeat those lookups.
            QuizMatchUpOptionsViewHolder vh = new QuizMatchUpOptionsViewHolder(view);

            return vh;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            QuizMatchUpOptionsViewHolder vh = holder as QuizMatchUpOptionsViewHolder;
            var options = _options[position];
            // The option Id is stored as a string tag on the cell's FrameLayout, which is the same
            // view that gets the long-click and drag listeners.
            vh.QuizMatchupOptionLinearLayout.Tag = (options.Id.ToString());

            vh.QuizMatchupOptionLinearLayout.SetOnLongClickListener(_quizMatchOptionsDragAndDropCallback);
            vh.QuizMatchupOptionLinearLayout.SetOnDragListener(_quizMatchOptionsDragAndDropCallback);

            vh.OptionTitleTextView.Text = options.OptionTitle;
            // Border colour with its alpha multiplied by 0.08; for example, an opaque colour
            // (alpha 1.0) ends up at alpha 0.08 as the cell's tint.
            var borderColorWithAlpha = _quizMatchUpView.BorderColorOptionCell.MultiplyAlpha(0.08f);
            vh.QuizMatchupOptionCardView.SetCardBackgroundColor((int)borderColorWithAlpha.ToAndroid());

            vh.QuizMatchupOptionContentCardView.SetCardBackgroundColor((int)_quizMatchUpView.BackgroundColor.ToAndroid());

            TextView optionAnsweredTextView = vh.QuizMatchupOptionLinearLayout.FindViewById<TextView>(Resource.Id.optionChosentTextView);
            if (optionAnsweredTextView is not null)
            {
                optionAnsweredTextView.SetMaxLines(_quizMatchUpView.MaxLinesOptionCell);
                optionAnsweredTextView.TextSize = _quizMatchUpView.FontSizeOptionCellAnswered;
                // Only the part before the first '#' is used as the asset path, so "Font.ttf#Name"
                // loads "Font.ttf".
                var fontFamily = _quizMatchUpView.FontFamilyOptionCellAnswered.Split("#");
                var typeField = Android.Graphics.Typeface.CreateFromAsset(Android.App.Application.Context.Assets, fontFamily[0]);

                // The typeface is assigned only when creation returns an object; otherwise the
                // text view keeps its previous typeface.
                if (typeField is not null)
                {
                    optionAnsweredTextView.Typeface = typeField;
                }
            }

            var fontFamilyName = _quizMatchUpView.FontFamilyOptionCell.Split("#");
            var typef = Android.Graphics.Typeface.CreateFromAsset(Android.App.Application.Context.Assets, fontFamilyName[0]);

            if (typef is not null)
            {
                vh.OptionTitleTextView.Typeface = typef;
            }

            vh.OptionTitleTextView.TextSize = _quizMatchUpView.FontSizeOptionCell;
            vh.OptionTitleTextView.SetMaxLines(_quizMatchUpView.MaxLinesOptionCell);
            vh.OptionTitleTextView.SetTextColor(_quizMatchUpView.TextColorOptionCell.ToAndroid());

            // More than six options matches the three-column grid the view chooses, so the dotted
            // line and title get tighter spacing (28 margins, 15 padding) than with two columns
            // (46 and 30).
            if (_options.Count > 6)
            {
                var dottedLineLayoutParams = (ViewGroup.MarginLayoutParams)vh.DottedLine.LayoutParameters;
                dottedLineLayoutParams.BottomMargin = 28;
                dottedLineLayoutParams.TopMargin = 28;
                dottedLineLayoutParams.LeftMargin = 28;
                dottedLineLayoutParams.RightMargin = 28;

                vh.OptionTitleTextView.SetPadding(15, 15, 15, 15);
            }
            else
            {
                var dottedLineLayoutParams = (ViewGroup.MarginLayoutParams)vh.DottedLine.LayoutParameters;
                dottedLineLayoutParams.BottomMargin = 46;
                dottedLineLayoutParams.TopMargin = 46;
                dottedLineLayoutParams.LeftMargin = 46;
                dottedLineLayoutParams.RightMargin = 46;

                vh.OptionTitleTextView.SetPadding(30, 30, 30, 30);
            }

            LinearLayout imageStatusLinearLayout = vh.QuizMatchupOptionContentCardView.FindViewById<LinearLayout>(Resource.Id.imageStatusLinearLayout);
            RoundRectCornerImageView answeredlayers = vh.QuizMatchupOptionContentCardView.FindViewById<RoundRectCornerImageView>(Resource.Id.answeredlayers);
            ImageView imagenAnswered = vh.QuizMatchupOptionContentCardView.FindViewById<ImageView>(Resource.Id.imagenAnswered);

            // Holders are recycled, so the answered overlay and status icon are hidden before each
            // bind and shown again only for an answered option.
            imageStatusLinearLayout.Visibility = ViewStates.Gone;
            answeredlayers.Visibility = ViewStates.Gone;

            // An option counts as answered only when its status has left Neutral and it carries an
            // Answer.
            if (options.Status != QuizMatchUpOptionStatus.Neutral && options.Answer is not null)
            {
                if (imageStatusLinearLayout is null || answeredlayers is null)
                    return;

                // A match is correct when the option title and answer title are equal, using
                // ordinal case-sensitive string comparison.
                var isCorrect = options.OptionTitle == options.Answer.AnswerTitle;
                if (imagenAnswered != null)
                    AndroidImageCache.GetInstance(_context).LoadImageFromUrl(imagenAnswered, options.Answer.AnswerImage, options.Answer.AnswerTitle);

                if (optionAnsweredTextView is not null)
                {
                    optionAnsweredTextView.Text = options.OptionTitle;
                }

                if (answeredlayers is not null)
                {
                    // The overlay turns red only when results may be shown and the match is wrong;
                    // in every other case it is black, drawn at 40% opacity.
                    answeredlayers.SetBackgroundColor(options.CanShowAnswerResult ? (isCorrect ? Android.Graphics.Color.Black : Android.Graphics.Color.Red) : Android.Graphics.Color.Black);
                    answeredlayers.Alpha = (float)0.4;
                }

                // The correct or wrong icon is chosen only once results are revealed; before that,
                // the status area keeps whatever image it already had.
                if (options.CanShowAnswerResult)
                {
                    ImageView answerImage = imageStatusLinearLayout.FindViewById<ImageView>(Resource.Id.anserTypeImage);

                    if (answerImage is not null)
                    {
                        var image = isCorrect ? _quizMatchUpView.CorrectAnswerIcon : _quizMatchUpView.WrongAnswerIcon;
                        image = image ?? "";
                        // The icon name from the view is looked up among the app package's
                        // drawable resources by name.
                        var resources = _context.Resources.GetIdentifier(image, "drawable", _context.PackageName);
                        answerImage.SetImageResource(resources);
                    }
                }

                imageStatusLinearLayout.Visibility = ViewStates.Visible;
                answeredlayers.Visibility = ViewStates.Visible;
            }
            else
            {
                // For unanswered options, the answer image is cleared so a recycled cell does not
                // show an earlier option's answer.
                imagenAnswered.SetImageResource(0);
                imageStatusLinearLayout.Visibility = ViewStates.Gone;
                answeredlayers.Visibility = ViewStates.Gone;
            }
        }

        public override int ItemCount
        {
            get { return _options.Count; }
        }

        /// <summary>
        /// Replaces the list reference only; no notification is raised, so callers follow up with
        /// NotifyItemChanged or NotifyDataSetChanged.
        /// </summary>
        public void RefresOptions(List<QuizMatchUpOptionItem> optionsRefreshed)
        {
            _options = optionsRefreshed;
        }
        #endregion
    }

    /// <summary>
    /// Holds the five views that binding touches, found once when the cell layout is inflated.
    /// </summary>
    public class QuizMatchUpOptionsViewHolder : RecyclerView.ViewHolder
    {
        #region Properties
        public TextView OptionTitleTextView { get; private set; }
        public FrameLayout QuizMatchupOptionLinearLayout { get; private set; }
        public CardView QuizMatchupOptionCardView { get; private set; }
        public CardView QuizMatchupOptionContentCardView { get; private set; }
        public LinearLayout DottedLine { get; private set; }
        #endregion

        #region Constructor
        public QuizMatchUpOptionsViewHolder(View itemView) : base(itemView)
        {
            OptionTitleTextView = itemView.FindViewById<TextView>(Resource.Id.optionTextView);
            QuizMatchupOptionLinearLayout = itemView.FindViewById<FrameLayout>(Resource.Id.zdtQuizMatchUpOptionCell);
            QuizMatchupOptionCardView = itemView.FindViewById<CardView>(Resource.Id.quizMatchupOptionCardView);
            QuizMatchupOptionContentCardView = itemView.FindViewById<CardView>(Resource.Id.zdtQuizMatchUpOptionContentView);
            DottedLine = itemView.FindViewById<LinearLayout>(Resource.Id.dottedLineLinearLayout);
        }
        #endregion
    }
}
