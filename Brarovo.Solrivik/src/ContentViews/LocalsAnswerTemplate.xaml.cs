/*
 * Shows a local answer's message in a grid row: whole when it fits within three lines, cut off
 * with a "see more" marker when longer, or in full with a "see less" marker when the item is
 * marked expanded. The text is worked out again each time the binding context changes, so
 * ParentWidth must already hold the real width by then.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    public partial class LocalsAnswerTemplate : Grid
    {
        /// <summary>
        /// Defaults to 0 and has no change callback, so a later width change does not redo the text
        /// until the binding context changes again.
        /// </summary>
        public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create(
            "ParentWidth", typeof(double), typeof(LocalsAnswerTemplate), 0.0, BindingMode.OneWay, null);

        public double ParentWidth
        {
            get { return (double)GetValue(ParentWidthProperty); }
            set { SetValue(ParentWidthProperty, value); }
        }

        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(
            "ParentBindingContext", typeof(object), typeof(LocalsAnswerTemplate), null, BindingMode.OneWay, null);

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        /// <summary>
        /// Taken off ParentWidth to get the label's text width; a parent 400 wide leaves 277.
        /// </summary>
        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123;
        private readonly int MAX_MESSAGE_LINES = 3;

        /// <summary>
        /// Looked up once per instance and used to count how many wrapped lines a message takes at
        /// a given width and font.
        /// </summary>
        private ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        public LocalsAnswerTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            LocalsAnswerItem answerItem = BindingContext as LocalsAnswerItem;
            if (answerItem != null && !string.IsNullOrEmpty(answerItem.Message))
            {
                // Expanded items skip measuring and always get the full text.
                if (answerItem.IsExpanded)
                {
                    ExpandAnswer(answerItem);
                    return;
                }

                double messageWidthLabel = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
                int messageLines = textMeter.GetLineCount(answerItem.Message, messageWidthLabel, MessageLabel.FontSize, MessageLabel.FontFamily);

                // A message measured at 3 lines is shown as is; one at 4 lines is truncated.
                if (messageLines <= MAX_MESSAGE_LINES)
                {
                    MessageLabel.TextOverflow = null;
                    MessageLabel.Text = answerItem.Message;
                }
                else
                {
                    ContractAnswer(answerItem);
                }
            }
            else
            {
                // Clears both values so a reused view shows no earlier item's text.
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = null;
            }
        }

        private void ExpandAnswer(LocalsAnswerItem answerItem)
        {
            MessageLabel.TextOverflow = TextResources.see_less;
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        private void ContractAnswer(LocalsAnswerItem answerItem)
        {
            // Same width as the line count used, so truncation matches that measurement.
            double messageWidthLabel = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            MessageLabel.TextOverflow = TextResources.see_more;
            MessageLabel.Text = TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, messageWidthLabel, MessageLabel.TextOverflow);
        }
    }
}
