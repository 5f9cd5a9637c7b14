/*
 * A list cell that shows an answer message clipped to a few lines with a "see more" link, and
 * toggles to the full text ending in "see less" when that link is tapped. Rebinding restores the
 * display from the bound item's IsExpanded flag, and taps reach the toggle through the label's
 * overflow command. Expanded state lives on the item rather than the view. Measuring width is
 * derived from ParentWidth, so that property needs a real value before text is measured.
 */
using FFImageLoading.Transformations;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InquietosAnswerTemplateForAndroid : Grid
    {
        /// <summary>
        /// Subtracted from ParentWidth to get the measuring width; for example, a ParentWidth of
        /// 400 gives 277.
        /// </summary>
        readonly double FIT_WIDTH_MESSAGE_LABEL = 123.0;
        /// <summary>
        /// A message measuring three lines or fewer is shown whole with no link, while four or more
        /// lines are truncated.
        /// </summary>
        readonly int MAX_MESSAGE_LINES = 3;
        /// <summary>
        /// The platform measurer is resolved once per cell from the DependencyService global
        /// instance.
        /// </summary>
        readonly ITextMeter textMeter = DependencyService.Get<ITextMeter>(DependencyFetchTarget.GlobalInstance);

        public InquietosAnswerTemplateForAndroid()
        {
            InitializeComponent();
            // The tap command passes its parameter to ExpandOrContractAnswer, which does nothing
            // when that parameter is null.
            MessageLabel.TextOverflowClickedCommand = new Command(ExpandOrContractAnswer);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Cells are recycled, so the label is rebuilt from the item's own IsExpanded state
            // each time. An item with an empty message clears the label and returns early.
            var answerItem = BindingContext as InquietoAnswerItem;
            if (answerItem == null || string.IsNullOrEmpty(answerItem.Message))
            {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = null;
                return;
            }

            if (answerItem.IsExpanded)
                ExpandAnswer(answerItem);
            else
                InitializeMessageLabelText(answerItem);
        }

        /// <summary>
        /// Measures the full message at the available width and shows it unchanged when it fits the
        /// line limit; otherwise it hands off to ContractAnswer for truncation.
        /// </summary>
        void InitializeMessageLabelText(InquietoAnswerItem answerItem)
        {
            var maxWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            var totalLines = textMeter.GetLineCount(answerItem.Message, maxWidth, MessageLabel.FontSize, MessageLabel.FontFamily);

            if (totalLines <= MAX_MESSAGE_LINES)
            {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = answerItem.Message;
            }
            else
                ContractAnswer(answerItem);
        }

        /// <summary>
        /// Flips between the two states based on the item's current flag, ignoring items without a
        /// message.
        /// </summary>
        void ExpandOrContractAnswer(object textTapped)
        {
            if (textTapped == null)
                return;

            var answerItem = BindingContext as InquietoAnswerItem;

            if (answerItem == null || string.IsNullOrEmpty(answerItem.Message))
                return;

            if (answerItem.IsExpanded)
                ContractAnswer(answerItem);
            else
                ExpandAnswer(answerItem);
        }

        void ExpandAnswer(InquietoAnswerItem answerItem)
        {
            // The flag is written to the item so that a recycled cell rebinding to it shows it
            // expanded again.
            answerItem.IsExpanded = true;
            MessageLabel.TextOverflow = TextResources.see_less;
            // The caption follows a space so that the full text ends with the "see less" link.
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        void ContractAnswer(InquietoAnswerItem answerItem)
        {
            answerItem.IsExpanded = false;
            var maxWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            MessageLabel.TextOverflow = TextResources.see_more;
            // TextUtils builds the clipped text from the font, the line limit, the width and the
            // overflow caption.
            MessageLabel.Text = TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, maxWidth, MessageLabel.TextOverflow);
        }

        /// <summary>
        /// The default of 0.0 makes the measuring width negative until a parent width is bound.
        /// </summary>
        public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create("ParentWidth", typeof(double), typeof(InquietosAnswerTemplateForAndroid), 0.0, BindingMode.TwoWay, null, null, null, null, null);
        public double ParentWidth
        {
            get { return (double)GetValue(ParentWidthProperty); }
            set { SetValue(ParentWidthProperty, value); }
        }

        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(InquietosAnswerTemplateForAndroid), null, BindingMode.TwoWay, null, null, null, null, null);
        public object ParentBindingContext
        {
            get { return (object)GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }
    }
}
