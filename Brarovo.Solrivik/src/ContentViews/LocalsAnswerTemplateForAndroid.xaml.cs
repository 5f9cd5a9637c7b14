/*
 * Shows an answer message in a Grid cell, either whole or cut down to three lines with a "see
 * more" suffix. The choice depends on how many lines the text measures at the parent width minus a
 * fixed margin. Tapping the overflow text switches between the full text with a "see less" suffix
 * and the truncated form. The expanded flag is stored on the bound LocalsAnswerItem, so rebinding
 * the same item shows the form it was last left in.
 */
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class LocalsAnswerTemplateForAndroid : Grid
    {
        public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create(
            propertyName: "ParentWidth",
            returnType: typeof(double),
            declaringType: typeof(LocalsAnswerTemplateForAndroid),
            defaultValue: 0.0,
            defaultBindingMode:BindingMode.OneWay);

        public double ParentWidth
        {
            get => (double)GetValue(ParentWidthProperty);
            set => SetValue(ParentWidthProperty, value);
        }

        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(
            propertyName: "ParentBindingContext",
            returnType: typeof(object),
            declaringType: typeof(LocalsAnswerTemplateForAndroid),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        /// <summary>
        /// Subtracted from ParentWidth to give the width that messages are measured and truncated
        /// against; for example, a parent width of 400 leaves 277.
        /// </summary>
        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123;
        private readonly int MAX_MESSAGE_LINES = 3;

        /// <summary>
        /// Resolved once per instance as the global implementation and used only to count how many
        /// lines a message wraps to.
        /// </summary>
        private ITextMeter textMeter = DependencyService.Get<ITextMeter>(DependencyFetchTarget.GlobalInstance);

        public LocalsAnswerTemplateForAndroid()
        {
            InitializeComponent();

            // The label runs this command when its overflow text is tapped, so a tap toggles
            // between the two forms.
            MessageLabel.TextOverflowClickedCommand = new Command(ExpandOrContractAnswer);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Cells are reused, so the label is rebuilt for each newly bound item; an item with no
            // message clears the label.
            var answerItem = BindingContext as LocalsAnswerItem;

            if (answerItem != null && !string.IsNullOrEmpty(answerItem.Message))
            {
                // An item already marked expanded skips measuring and goes straight to the full
                // text.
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

        private void InitializeMessageLabelText(LocalsAnswerItem answerItem)
        {
            double labelFitWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            var truncatedMessageLineCount = textMeter.GetLineCount(answerItem.Message, labelFitWidth, MessageLabel.FontSize, MessageLabel.FontFamily);

            // A message of exactly three lines still shows in full with no suffix; a count of four
            // goes to the truncated form instead.
            if (truncatedMessageLineCount <= MAX_MESSAGE_LINES)
            {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = answerItem.Message;
            } 
            else
            {
                // This path also sets IsExpanded to false on the item, even though it was already
                // false here.
                ContractAnswer(answerItem);
            }
        }

        private void ExpandOrContractAnswer(object textTapped)
        {
            // A null command parameter is ignored, so no toggle happens.
            if (textTapped != null)
            {
                var answerItem = BindingContext as LocalsAnswerItem;

                if (answerItem != null && !string.IsNullOrEmpty(answerItem.Message))
                {
                    // The stored flag decides the direction, so each tap reverses the previous
                    // one.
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

        private void ExpandAnswer(LocalsAnswerItem answerItem)
        {
            answerItem.IsExpanded = true;
            MessageLabel.TextOverflow = TextResources.see_less;
            // The "see less" text is appended after a space, so the tappable overflow text follows
            // the full message.
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        private void ContractAnswer(LocalsAnswerItem answerItem)
        {
            answerItem.IsExpanded = false;
            double labelFitWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            MessageLabel.TextOverflow = TextResources.see_more;
            // Truncation uses the same fit width and line limit as the measuring step, and it is
            // given the "see more" text as well.
            MessageLabel.Text = TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, labelFitWidth, MessageLabel.TextOverflow);
        }
    }
}
