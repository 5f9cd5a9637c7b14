/*
 * Shows an answer's message in the grid and folds long messages to a few lines with an overflow
 * suffix. When the binding context changes to an answer item with a message, expanded items show
 * the full text plus a "see less" suffix. Otherwise the text is measured against the parent width
 * minus a fixed margin; short text shows whole and longer text is truncated with a "see more"
 * suffix. ParentWidth is read at that moment, so its value then decides the fold.
 */
using FFImageLoading.Transformations;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class BoardAnswerTemplate : Grid
    {
        public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create("ParentWidth", typeof(double), typeof(BoardAnswerTemplate), 0.0);
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(BoardAnswerTemplate), null);
        /// <summary>
        /// Margin subtracted from ParentWidth to get the label's text width; a parent width of 400
        /// leaves 277.
        /// </summary>
        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123;
        /// <summary>
        /// Line limit shared by the measurement check and the truncation call.
        /// </summary>
        private readonly int MAX_MESSAGE_LINES = 3;
        private ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        public double ParentWidth
        {
            get { return (double)GetValue(ParentWidthProperty); }
            set { SetValue(ParentWidthProperty, value);}
        }

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public BoardAnswerTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BoardAnswerItem answerItem = BindingContext as BoardAnswerItem;
            if (answerItem != null && !string.IsNullOrEmpty(answerItem.Message))
            {
                if (answerItem.IsExpanded)
                {
                    ExpandAnswer(answerItem);
                }
                else
                {
                    double width = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
                    int lineCount = textMeter.GetLineCount(answerItem.Message, width, MessageLabel.FontSize, MessageLabel.FontFamily);
                    // With a limit of 3, a message measuring 3 lines shows whole, while one
                    // measuring 4 lines is contracted.
                    if (lineCount <= MAX_MESSAGE_LINES)
                    {
                        // Clearing the suffix drops any left from an earlier binding context.
                        MessageLabel.TextOverflow = null;
                        MessageLabel.Text = answerItem.Message;
                    }
                    else
                    {
                        ContractAnswer(answerItem);
                    }
                }
            }
            else
            {
                // A null or non-answer context, or an empty message, clears both the text and the
                // suffix.
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = null;
            }
        }

        private void ExpandAnswer(BoardAnswerItem answerItem)
        {
            MessageLabel.TextOverflow = TextResources.see_less;
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        private void ContractAnswer(BoardAnswerItem answerItem)
        {
            double width = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            MessageLabel.TextOverflow = TextResources.see_more;
            // Truncation uses the same width, font and line limit as the measurement above, and
            // also receives the suffix text.
            MessageLabel.Text = TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, width, MessageLabel.TextOverflow);
        }
    }
}
