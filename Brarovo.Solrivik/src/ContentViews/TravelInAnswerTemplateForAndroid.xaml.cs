/*
 * Shows a travel answer's message in a label that is either collapsed to at most three lines with
 * a see-more marker or expanded to the full text with a see-less marker. When the binding context
 * changes, the item's IsExpanded flag picks the full text or a measured fit. Tapping the overflow
 * marker flips that flag through the label's command. Usable width is ParentWidth minus a fixed
 * margin, and it is read each time text is measured or truncated, not when ParentWidth changes.
 */
using System;

using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInAnswerTemplateForAndroid : Grid
    {
        public static readonly BindableProperty ParentWidthProperty =
            BindableProperty.Create("ParentWidth", typeof(double), typeof(TravelInAnswerTemplateForAndroid), 0d, BindingMode.OneWay);

        public double ParentWidth
        {
            get => (double)GetValue(ParentWidthProperty);
            set => SetValue(ParentWidthProperty, value);
        }

        public static readonly BindableProperty ParentBindingContextProperty =
                    BindableProperty.Create("ParentBindingContext", typeof(object), typeof(TravelInAnswerTemplateForAndroid), null, BindingMode.OneWay);

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        /// <summary>
        /// Subtracted from ParentWidth to estimate the label's usable width; for example, a parent
        /// of 400 leaves 277 for measuring.
        /// </summary>
        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123;
        private readonly int MAX_MESSAGE_LINES = 3;

        private ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        public TravelInAnswerTemplateForAndroid()
        {
            InitializeComponent();
            // The command receives the tapped text as its parameter, and ExpandOrContractAnswer
            // ignores a null parameter.
            MessageLabel.TextOverflowClickedCommand = new Command(ExpandOrContractAnswer);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is TravelInAnswerItem answerItem &&
                !String.IsNullOrEmpty(answerItem.Message))
            {
                // Because IsExpanded is kept on the item, rebinding the same item restores its
                // last expanded or collapsed state.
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
                // Clearing both the marker and the text keeps the label from showing the previous
                // context's message when the item or its message is missing.
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = null;
            }
        }

        private void InitializeMessageLabelText(TravelInAnswerItem answerItem)
        {
            var estimatedWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            var lines = textMeter.GetLineCount(answerItem.Message, estimatedWidth, MessageLabel.FontSize, MessageLabel.FontFamily);

            // Only text measured at more than three lines is truncated; text of exactly three
            // lines is shown in full with no marker.
            if (lines > MAX_MESSAGE_LINES)
            {
                ContractAnswer(answerItem);
            }       
            else
            {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = answerItem.Message;
            }
        }

        private void ExpandOrContractAnswer(object textTapped)
        {
            if (textTapped != null &&
                BindingContext is TravelInAnswerItem answerItem &&
                !String.IsNullOrEmpty(answerItem.Message))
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

        private void ExpandAnswer(TravelInAnswerItem answerItem)
        {
            answerItem.IsExpanded = true;
            MessageLabel.TextOverflow = TextResources.see_less;
            // The see-less marker is appended after a space so it reads as the last word of the
            // full message.
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        private void ContractAnswer(TravelInAnswerItem answerItem)
        {
            answerItem.IsExpanded = false;

            var estimatedWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            MessageLabel.TextOverflow = TextResources.see_more;
            // GetTruncatedText gets the same width and font that were used for measuring, along
            // with the line limit and the see-more marker.
            MessageLabel.Text = TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, estimatedWidth, MessageLabel.TextOverflow);
        }
    }
}
