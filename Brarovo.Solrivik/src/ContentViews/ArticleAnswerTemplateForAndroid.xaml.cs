/*
 * Shows an answer's message in MessageLabel, either cut to three lines with a "see more" overflow
 * text or shown in full with "see less", and switches between the two when the overflow text is
 * tapped. On each binding context change, AnswerItem.IsExpanded picks the state. A collapsed
 * message is measured through ITextMeter and truncated only when it runs past three lines. The
 * expand and contract steps write IsExpanded back to the item, so the chosen state follows the
 * item rather than this view. Both measurements use ParentWidth as it is at that moment.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleAnswerTemplateForAndroid : Grid
    {
        /// <summary>
        /// Defaults to 0, so until it is set the text is measured against a width of 0 - 123 =
        /// -123.
        /// </summary>
        public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create("ParentWidth", typeof(double), typeof(ArticleAnswerTemplateForAndroid), 0.0, BindingMode.OneWay, null, null);

        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(ArticleAnswerTemplateForAndroid), null, BindingMode.OneWay, null, null);

        public double ParentWidth
        {
            get => (double)GetValue(ParentWidthProperty);
            set => SetValue(ParentWidthProperty, value);
        }


        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }


        /// <summary>
        /// Width taken off ParentWidth for the message text: with ParentWidth 400, lines are
        /// measured against 277.
        /// </summary>
        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123;
        private readonly int MAX_MESSAGE_LINES = 3;

        ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        public ArticleAnswerTemplateForAndroid()
        {
            this.InitializeComponent();
            // A tap on the overflow text runs the expand/contract toggle.
            MessageLabel.TextOverflowClickedCommand = new Command(ExpandOrContractAnswer);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null or empty message clears MessageLabel, so it keeps no earlier text.
            if (BindingContext is AnswerItem answerItem && !string.IsNullOrEmpty(answerItem.Message))
            {
                // Restores the state stored on the item, so a reused view shows what was last
                // chosen for that answer.
                if (answerItem.IsExpanded)
                {
                    ExpandAnswer(answerItem);
                }
                else
                {
                    InitializeMessageLabelText(answerItem);
                }
            }
            else
            {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = null;
            }
        }

        private void InitializeMessageLabelText(AnswerItem answerItem)
        {
            double fitWidth = this.ParentWidth - FIT_WIDTH_MESSAGE_LABEL;

            int numLines = textMeter.GetLineCount(answerItem.Message, fitWidth, MessageLabel.FontSize, MessageLabel.FontFamily);

            // A message of exactly three lines is shown whole, with no overflow text.
            if (numLines <= MAX_MESSAGE_LINES)
            {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = answerItem.Message;
            }
            else
            {
                ContractAnswer(answerItem);
            }
        }

        private void ExpandOrContractAnswer(object textTapped)
        {
            // A null argument is ignored.
            if (textTapped != null)
            {
                if (BindingContext is AnswerItem answerItem && !string.IsNullOrEmpty(answerItem.Message))
                {
                    if (answerItem.IsExpanded)
                    {
                        ContractAnswer(answerItem);
                    }
                    else
                    {
                        ExpandAnswer(answerItem);
                    }
                }
            }
        }

        private void ExpandAnswer(AnswerItem answerItem)
        {
            answerItem.IsExpanded = true;
            MessageLabel.TextOverflow = Comun.Localization.TextResources.see_less;
            // For example, "Hi" becomes "Hi " followed by the see-less text.
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        private void ContractAnswer(AnswerItem answerItem)
        {
            answerItem.IsExpanded = false;
            double fitWidth = this.ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            MessageLabel.TextOverflow = Comun.Localization.TextResources.see_more;
            // Unlike InitializeMessageLabelText, this truncates without first counting lines,
            // passing the see-more text, the three-line limit and the fit width.
            MessageLabel.Text = TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, fitWidth, MessageLabel.TextOverflow);
        }
    }
}
