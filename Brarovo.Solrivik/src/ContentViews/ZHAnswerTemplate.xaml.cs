/*
 * Answer row that fits its message to at most three lines. On each new context it shows one of
 * three forms: the full text with a see-less suffix, the plain text when it fits, or a truncated
 * text ending in see-more. The fit is measured with the platform ITextMeter against ParentWidth
 * minus a fixed margin, using the label's own font.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZHAnswerTemplate : Grid
    {
        public static readonly BindableProperty ParentWidthProperty =
            BindableProperty.Create(nameof(ParentWidth), typeof(double), typeof(ZHAnswerTemplate), default(double), BindingMode.TwoWay);

        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(ZHAnswerTemplate), null, BindingMode.TwoWay);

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
        /// Width taken off ParentWidth to get the message label's width; for example, a 375-unit
        /// parent leaves 252.
        /// </summary>
        readonly double FIT_WIDTH_MESSAGE_LABEL = 123;
        readonly int MAX_MESSAGE_LINES = 3;
        /// <summary>
        /// Resolved once per row from DependencyService when the row is created.
        /// </summary>
        ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        public ZHAnswerTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ZHAnswerItem item = BindingContext as ZHAnswerItem;
            if (item != null && !string.IsNullOrEmpty(item.Message))
            {
                // Expanded answers skip measuring and always show the whole text.
                if (item.IsExpanded)
                {
                    ExpandAnswer(item);
                    return;
                }
                var availableLabelWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
                var linesGetted = textMeter.GetLineCount(item.Message, availableLabelWidth,
                        MessageLabel.FontSize, MessageLabel.FontFamily);
                // A message measuring 5 lines at 252 units exceeds 3, so it is truncated. At 3
                // lines or fewer it shows as is, with no overflow text.
                if (linesGetted <= MAX_MESSAGE_LINES)
                {
                    MessageLabel.TextOverflow = null;
                    MessageLabel.Text = item.Message;
                }
                else
                {
                    ContractAnswer(item);
                }
            }
            else
            {
                // Contexts that are not answers, and empty messages, clear both the text and the
                // overflow marker.
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = null;
            }
        }

        private void ExpandAnswer(ZHAnswerItem answerItem)
        {
            this.MessageLabel.TextOverflow = Comun.Localization.TextResources.see_less;
            // The see-less text is kept in TextOverflow and also appended to the full message
            // after one space.
            this.MessageLabel.Text = $"{answerItem.Message} {this.MessageLabel.TextOverflow}";
        }

        private void ContractAnswer(ZHAnswerItem answerItem)
        {
            var availableLabelWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            this.MessageLabel.TextOverflow = Comun.Localization.TextResources.see_more;
            // Passes the same font, three-line limit and width used for measuring, plus the
            // see-more text, to TextUtils.GetTruncatedText.
            this.MessageLabel.Text = TextUtils.GetTruncatedText(answerItem.Message,
                    MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, availableLabelWidth, this.MessageLabel.TextOverflow);
        }
    }
}
