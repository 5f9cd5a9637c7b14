/*
 * Shows a reply's message in a Grid. A message of more than three lines is cut down and given a
 * localized "see more" text. An item marked expanded shows its whole message followed by "see
 * less". When the binding context changes, a platform ITextMeter counts the lines the message
 * needs at the available width (ParentWidth minus a fixed allowance) in the label's font.
 * ParentWidth must be set before the context arrives, since both the measuring and the truncation
 * read it. LikeAnswer swaps the like image according to the item's ILike flag.
 */
using System;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Model;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinLifeAnswerTemplate : Grid
    {
        /// <summary>
        /// Width of the containing view. Messages are measured against ParentWidth minus 123, so a
        /// ParentWidth of 400 leaves 277 units for the message text.
        /// </summary>
        public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create(
                                                                        propertyName: "ParentWidth",
                                                                        returnType: typeof(double),
                                                                        declaringType: typeof(JoinLifeAnswerTemplate),
                                                                        defaultValue: 0.0,
                                                                        defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ParentBindingContextProperty  = BindableProperty.Create(
                                                                        propertyName: "ParentBindingContext",
                                                                        returnType: typeof(object),
                                                                        declaringType: typeof(JoinLifeAnswerTemplate),
                                                                        defaultValue: null,
                                                                        defaultBindingMode: BindingMode.TwoWay);

        public double ParentWidth
        {
            get { return (double)GetValue(ParentWidthProperty); }
            set { SetValue(ParentWidthProperty, value); }
        }

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        // Size of horizontal elements except the label of the message, to calculate fit dimensions of the label (123)
        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123;
        /// <summary>
        /// Messages that measure at this many lines or fewer are shown whole. Longer ones are cut
        /// to this many lines.
        /// </summary>
        private readonly int MAX_MESSAGE_LINES = 3;

        /// <summary>
        /// Resolved from DependencyService once for each instance, when the field is initialized,
        /// and used only to count the lines of the message.
        /// </summary>
        private ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        public JoinLifeAnswerTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Picks one of three label states each time the context changes: full text with "see
        /// less", full text with no overflow text, or truncated text with "see more".
        /// </summary>
        protected override void OnBindingContextChanged()
        {       
            base.OnBindingContextChanged();

            JoinLifeAnswerItem answerItem = BindingContext as JoinLifeAnswerItem;

            // Null context or empty message clears MessageLabel, so a reused cell does not keep
            // the previous reply's text and overflow link.
            if (answerItem != null && !string.IsNullOrEmpty(answerItem.Message))
            {
                // Toggle text contracted/expanded when click "see more"-"see less"
                if (answerItem.IsExpanded)
                {
                    // IsExpanded is checked before any measuring, so an expanded item always shows
                    // its full text with "see less", however short it is.
                    ExpandAnswer(answerItem);
                }
                else
                {
                    // Expand or contract message depending of number of lines
                    double messageLabelMaxWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
                    int numLines = textMeter.GetLineCount(answerItem.Message, messageLabelMaxWidth, 
                                                          MessageLabel.FontSize, MessageLabel.FontFamily);

                    // With ParentWidth 400, the message is measured at width 277. A count of 3
                    // shows the full text, while a count of 4 sends it to ContractAnswer.
                    if (numLines <= MAX_MESSAGE_LINES)
                    {
                        // TextOverflow is cleared so that a short message does not keep "see more"
                        // or "see less" from an earlier state of this label.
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
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = null;
            }
        }

        private void ExpandAnswer(JoinLifeAnswerItem answerItem)
        {
            MessageLabel.TextOverflow = Brarovo.Solrivik.Comun.Localization.TextResources.see_less;
            // The overflow text is added after a space, so the label ends with the "see less"
            // string that TextOverflow also holds.
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        private void ContractAnswer(JoinLifeAnswerItem answerItem)
        {
            // Uses the same width as OnBindingContextChanged, so the truncation works to the width
            // that made the message count as too long.
            double messageLabelMaxWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            MessageLabel.TextOverflow = Brarovo.Solrivik.Comun.Localization.TextResources.see_more;
            // The localized see_more text is set first and then passed to GetTruncatedText, along
            // with the font, the three-line limit and the width.
            MessageLabel.Text = TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, 
                                                           MAX_MESSAGE_LINES, messageLabelMaxWidth, MessageLabel.TextOverflow);
        }

        void LikeAnswer(object sender, EventArgs e)
        {
            // Reads ILike from the current BindingContext. True selects the red like image, and
            // false selects the plain one.
            if ((BindingContext as JoinLifeAnswerItem).ILike)
            {
                LikeImage.Source = "ic_like_redZDT.png";
            }
            else
            {
                LikeImage.Source = "ic_likeZDT.png";
            }
        }
    }
}
