/*
 * Shows an answer's message in a Grid row, keeping collapsed answers to at most three lines. Each
 * binding-context change reads the bound answer item. An expanded item shows its full message
 * followed by the "see less" text. A collapsed item is measured by a platform text meter against
 * the parent width minus a fixed margin: it is shown whole if it fits, and otherwise truncated
 * with the "see more" text. ParentWidth is read only during that change, so it should be set
 * before the item is bound.
 */
using System;
using FFImageLoading.Transformations;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InquietosAnswerTemplate : Grid
    {
        /// <summary>
        /// Read only in OnBindingContextChanged and ContractAnswer, so changing it later does not
        /// re-measure the message already shown.
        /// </summary>
        public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create("ParentWidth", typeof(Double), typeof(InquietosAnswerTemplate), 0.0, BindingMode.OneWay, null);
        public double ParentWidth
        {
            get { return (double)GetValue(ParentWidthProperty); }
            set { SetValue(ParentWidthProperty, value); }
        }
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(InquietosAnswerTemplate), null, BindingMode.OneWay, null);
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        /// <summary>
        /// Subtracted from ParentWidth to get the label's width; for example, a ParentWidth of 400
        /// gives 277.
        /// </summary>
        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123;
        private readonly int MAX_MESSAGE_LINES = 3;
        /// <summary>
        /// Resolved once per template instance through DependencyService.
        /// </summary>
        private ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        public InquietosAnswerTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            InquietoAnswerItem item = BindingContext as InquietoAnswerItem;

            // With no item or an empty message, the label is cleared.
            if (item != null && !string.IsNullOrEmpty(item.Message))
            {
                if (item.IsExpanded)
                {
                    ExpandAnswer(item);
                }
                else
                {
                    double widthMessageLabel = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
                    int numLines = textMeter.GetLineCount(item.Message, widthMessageLabel, MessageLabel.FontSize, MessageLabel.FontFamily);

                    // A message of exactly three lines still shows in full; four or more lines
                    // take the truncated path.
                    if (numLines <= MAX_MESSAGE_LINES)
                    {
                        MessageLabel.TextOverflow = null;
                        MessageLabel.Text = item.Message;
                    }
                    else
                    {
                        ContractAnswer(item);
                    }
                }
            }
            else
            {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = null;
            }

        }

        private void ExpandAnswer(InquietoAnswerItem answerItem)
        {
            MessageLabel.TextOverflow = Brarovo.Solrivik.Comun.Localization.TextResources.see_less;
            // The expanded text ends with a space and the same localized text stored in
            // TextOverflow.
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        private void ContractAnswer(InquietoAnswerItem answerItem)
        {
            double widthMessageLabel = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            MessageLabel.TextOverflow = Brarovo.Solrivik.Comun.Localization.TextResources.see_more;
            // Uses the same width, font and line limit as the measurement in
            // OnBindingContextChanged, plus the "see more" text.
            MessageLabel.Text = TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, widthMessageLabel, MessageLabel.TextOverflow);
        }

    }

}
