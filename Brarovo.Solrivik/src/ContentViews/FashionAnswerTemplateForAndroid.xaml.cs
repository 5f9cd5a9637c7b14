/*
 * Shows an answer's message in MessageLabel, either in full followed by a "see less" link or cut
 * to three lines with a "see more" link, and lets the user switch between the two by tapping that
 * link. When the binding context changes, the item's IsExpanded flag picks the starting state. A
 * collapsed item is first measured with the platform ITextMeter, so that short messages appear
 * plainly with no link. The expanded state lives on the FashionAnswerItem, not on the view, so it
 * is restored when the item is bound again.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class FashionAnswerTemplateForAndroid : Grid {
        /// <summary>
        /// Subtracted from ParentWidth to get the width used for measuring and truncating; for
        /// example, a ParentWidth of 400 gives 277.
        /// </summary>
        private readonly double  FIT_WIDTH_MESSAGE_LABEL = 123;
        private readonly int MAX_MESSAGE_LINES = 3;

        public static readonly BindableProperty ParentWidthProperty =
            BindableProperty.Create (nameof (ParentWidth), typeof (double), typeof (FashionAnswerTemplateForAndroid), (double) 0, BindingMode.OneWay);

        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create (nameof (ParentBindingContext), typeof (object), typeof (FashionAnswerTemplateForAndroid),null,BindingMode.OneWay);

        public double ParentWidth {
            get {
                return  (double) GetValue (ParentWidthProperty);
            }
            set {
                SetValue (ParentWidthProperty, value);
            }
        }

        public object ParentBindingContext {
            get {
                return GetValue (ParentBindingContextProperty);
            }
            set {
                SetValue (ParentBindingContextProperty, value);
            }
        }

        /// <summary>
        /// Platform text measurer, resolved through DependencyService once per instance.
        /// </summary>
        private ITextMeter textMeter = DependencyService.Get<ITextMeter> ();

        public FashionAnswerTemplateForAndroid () {
            InitializeComponent ();
            // Tapping the overflow text flips the current item between its expanded and collapsed
            // states.
            MessageLabel.TextOverflowClickedCommand = new Command (ExpandOrContractAnswer);
        }

        protected override void OnBindingContextChanged () {
            base .OnBindingContextChanged ();

            var answerItem = BindingContext as FashionAnswerItem;

            // A missing item or an empty message clears both the text and the overflow link, so
            // nothing from a previously bound item stays visible.
            if (answerItem != null && !string.IsNullOrEmpty (answerItem.Message)) {
                if (answerItem.IsExpanded) {
                    ExpandAnswer (answerItem);
                } else {
                    InitializeMessageLabelText (answerItem);
                }
            } else {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = null;
            }

        }

        private void InitializeMessageLabelText (FashionAnswerItem answerItem) {
            double maxWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            // At three lines or fewer, the message is shown unchanged with no link; at five lines,
            // for example, it goes to ContractAnswer.
            int linesNeed = textMeter.GetLineCount (answerItem.Message, maxWidth, MessageLabel.FontSize, MessageLabel.FontFamily);
            if (linesNeed <= MAX_MESSAGE_LINES) {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = answerItem.Message;
            } else {
                ContractAnswer (answerItem);
            }
        }

        private void ExpandOrContractAnswer () {

            var answerItem = BindingContext as FashionAnswerItem;

            // Uses the same guard as binding, so a tap with no message does nothing.
            if (answerItem != null && !string.IsNullOrEmpty (answerItem.Message)) {
                if (answerItem.IsExpanded) {
                    ContractAnswer (answerItem);
                } else {
                    ExpandAnswer (answerItem);
                }
            }

        }

        private void ExpandAnswer (FashionAnswerItem answerItem) {

            // Saved on the item so a later OnBindingContextChanged shows it expanded again.
            answerItem.IsExpanded = true;
            MessageLabel.TextOverflow = TextResources.see_less;
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        private void ContractAnswer (FashionAnswerItem answerItem) {
            answerItem.IsExpanded = false;
            double maxWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            MessageLabel.TextOverflow = TextResources.see_more;
            // Truncation uses the same width, font and line limit as the measurement, and is given
            // the "see more" text.
            MessageLabel.Text = TextUtils.GetTruncatedText (answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, maxWidth, MessageLabel.TextOverflow);
        }

    }
}
