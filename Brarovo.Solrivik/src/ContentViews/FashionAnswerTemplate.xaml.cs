/*
 * Shows a FashionAnswerItem's message in a grid, sized against ParentWidth minus a fixed margin.
 * Expanded items show the full message followed by a see-less marker. Collapsed items show the
 * whole message when it fits within three lines, and otherwise a truncated version with a see-more
 * marker. The text is recomputed only when the binding context changes, using ParentWidth as it
 * stands at that moment. A later change to ParentWidth does not update the text.
 */
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class FashionAnswerTemplate : Grid
    {
        /// <summary>
        /// Subtracted from ParentWidth to get the width the message is measured at; for example, a
        /// parent 400 wide leaves 277.
        /// </summary>
        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123;
        private readonly int MAX_MESSAGE_LINES = 3;
        /// <summary>
        /// Platform text measurer, resolved through DependencyService when each template instance
        /// is created.
        /// </summary>
        private ITextMeter textMeter = DependencyService.Get<ITextMeter>();
        public static readonly BindableProperty ParentWidthProperty
            = BindableProperty.Create("ParentWidth", typeof(double), typeof(FashionAnswerTemplate), 0.0, BindingMode.TwoWay);
        public double ParentWidth
        {
            get { return (double)GetValue(ParentWidthProperty); }
            set { SetValue(ParentWidthProperty, value); }
        }
        public static readonly BindableProperty ParentBindingContextProperty
            = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(FashionAnswerTemplate), null, BindingMode.TwoWay);
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }
        public FashionAnswerTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            FashionAnswerItem answerItem = BindingContext as FashionAnswerItem;
            // A null context, a context of another type, or an empty message clears both the text
            // and the overflow marker.
            if (answerItem != null && !string.IsNullOrEmpty(answerItem.Message))
            {
                if(answerItem.IsExpanded)
                {
                    this.ExpandAnswer(answerItem);
                }
                else
                {
                    double messageLabelWidth = this.ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
                    // A message of three lines or fewer at the label's font and size is shown
                    // whole, with no marker.
                    if (textMeter.GetLineCount(answerItem.Message, messageLabelWidth, MessageLabel.FontSize, MessageLabel.FontFamily) <= MAX_MESSAGE_LINES)
                    {
                        // Cleared so that a marker set for a previous binding context does not
                        // remain.
                        MessageLabel.TextOverflow = null;
                        MessageLabel.Text = answerItem.Message;
                    }
                    else
                    {
                        this.ContractAnswer(answerItem);
                    }
                }
            }
            else
            {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = null;
            }
        }

        private void ExpandAnswer(FashionAnswerItem answerItem)
        {
            MessageLabel.TextOverflow = TextResources.see_less;
            // The full message is shown with the see-less marker appended after a single space.
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        private void ContractAnswer(FashionAnswerItem answerItem)
        {
            // Uses the same width as the line count in OnBindingContextChanged, so truncation
            // matches the test that chose this path.
            double messageLabelWidth = this.ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            MessageLabel.TextOverflow = TextResources.see_more;

            // The line limit, width and see-more marker are passed to TextUtils, which returns the
            // shortened text to display.
            MessageLabel.Text = TextUtils.GetTruncatedText(
                answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES,
                messageLabelWidth, MessageLabel.TextOverflow);
        }
    }
}
