/*
 * Shows a travel answer's message in a label, limited to three lines unless the item is marked
 * expanded. When the binding context changes, the control measures the message with a platform
 * text meter against ParentWidth minus a fixed margin. Short messages are shown whole. Longer ones
 * are cut and given a "see more" marker, and expanded items show the full text with a "see less"
 * marker. ParentWidth is read at that moment, so its value when the context arrives decides the
 * measurement.
 */
using FFImageLoading.Transformations;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInAnswerTemplate : Grid
    {
        public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create(nameof(ParentWidth), typeof(double), typeof(TravelInAnswerTemplate), 0.0, BindingMode.TwoWay);
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(TravelInAnswerTemplate), null, BindingMode.TwoWay);

        /// <summary>
        /// Horizontal space taken off ParentWidth to get the message's usable width; for example, a
        /// parent width of 400 leaves 277 for the text.
        /// </summary>
        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123;
        private readonly int MAX_MESSAGE_LINES = 3;
        /// <summary>
        /// Resolved once per instance through DependencyService, so each platform must register an
        /// ITextMeter implementation.
        /// </summary>
        private ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        public double ParentWidth { 
            get => (double)GetValue(ParentWidthProperty);
            set => SetValue(ParentWidthProperty, value);
        }

        public object ParentBindingContext { 
            get => GetValue(ParentBindingContextProperty); 
            set => SetValue(ParentBindingContextProperty, value); 
        }

        public TravelInAnswerTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The label is cleared when the context is not a TravelInAnswerItem or the message is
            // empty, so it keeps no earlier text.
            var answerItem = BindingContext as TravelInAnswerItem;
            if (answerItem != null && !string.IsNullOrEmpty(answerItem.Message))
            {
                if (answerItem.IsExpanded)
                {
                    ExpandAnswer(answerItem);
                }
                else
                {
                    double messageFitsMaxWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
                    int messageLinesCount = textMeter.GetLineCount(
                        answerItem.Message,
                        messageFitsMaxWidth,
                        MessageLabel.FontSize,
                        MessageLabel.FontFamily
                        );

                    // Messages of three lines or fewer need no marker, so TextOverflow is cleared;
                    // four or more lines are truncated by ContractAnswer.
                    if (messageLinesCount <= MAX_MESSAGE_LINES)
                    {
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

        private void ExpandAnswer(TravelInAnswerItem answerItem)
        {
            MessageLabel.TextOverflow = TextResources.see_less;
            // The marker is joined with a space so it follows the last word of the full message.
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        private void ContractAnswer(TravelInAnswerItem answerItem)
        {
            double messageFitsMaxWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            // TextOverflow is set before truncating because the same marker is passed in and must
            // fit within the three lines.
            MessageLabel.TextOverflow = TextResources.see_more;
            MessageLabel.Text = TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, messageFitsMaxWidth, MessageLabel.TextOverflow);
        }
    }
}
