/*
 * Shows a journal answer's message, clipping long text to a few lines with a "see more" tail and
 * expanding it to full text with a "see less" tail when the overflow tail is tapped. A
 * text-measuring service counts the wrapped lines at the parent width minus a fixed margin, and
 * text within the limit is shown plainly with no tail. The expanded flag is stored on the bound
 * answer item, so a re-bound template restores it, and each toggle flips that flag and rewrites
 * the label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JournalAnswerTemplateForAndroid : Grid
    {
        /// <summary>
        /// The message is measured at this width minus FIT_WIDTH_MESSAGE_LABEL, so a parent width
        /// of 400 gives 277.
        /// </summary>
        public static readonly BindableProperty ParentWidthProperty =
            BindableProperty.Create(nameof(ParentWidth), typeof(double), typeof(JournalAnswerTemplateForAndroid), default(double), BindingMode.OneWay);

        public double ParentWidth
        {
            get => (double)GetValue(ParentWidthProperty);
            set => SetValue(ParentWidthProperty, value);
        }

        public static readonly BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(JournalAnswerTemplateForAndroid), null, BindingMode.OneWay);

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123f;
        /// <summary>
        /// A message measuring exactly this many lines is still shown in full; only a longer one is
        /// truncated.
        /// </summary>
        private readonly int MAX_MESSAGE_LINES = 3;
        /// <summary>
        /// Resolved once for each template instance, when its fields are initialized.
        /// </summary>
        private Comun.Services.ITextMeter textMeter = DependencyService.Get<Comun.Services.ITextMeter>();

        public JournalAnswerTemplateForAndroid()
        {
            InitializeComponent();
            // Tapping the overflow tail sends it to ExpandOrContractAnswer, which ignores the call
            // when the command parameter is null.
            MessageLabel.TextOverflowClickedCommand = new Command(ExpandOrContractAnswer);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Cells are recycled, so the label is rebuilt from the item's stored IsExpanded state
            // each time a new answer is bound; empty messages clear the previous text.
            if (BindingContext as Model.JournalAnswerItem is Model.JournalAnswerItem answerItem && !string.IsNullOrEmpty(answerItem.Message))
            {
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

        private void InitializeMessageLabelText(Model.JournalAnswerItem answerItem)
        {
            var maxLabelWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;

            // Collapsed items are measured again on every bind, so short messages never get a "see
            // more" tail.
            if (textMeter.GetLineCount(answerItem.Message, maxLabelWidth, MessageLabel.FontSize, MessageLabel.FontFamily) <= MAX_MESSAGE_LINES)
            {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = answerItem.Message;
            }
            else
            {
                ContractAnswer(answerItem);
            }
        }

        private void ExpandOrContractAnswer(object textTapped)
        {
            // Nothing toggles unless the bound item is an answer with a non-empty message.
            if (textTapped != null && BindingContext as Model.JournalAnswerItem is Model.JournalAnswerItem answerItem && !string.IsNullOrEmpty(answerItem.Message))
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

        private void ExpandAnswer(Model.JournalAnswerItem answerItem)
        {
            answerItem.IsExpanded = true;

            MessageLabel.TextOverflow = Comun.Localization.TextResources.see_less;
            // The "see less" tail is appended to the full message after a space, so it is part of
            // the label text itself.
            MessageLabel.Text = $"{answerItem.Message} {MessageLabel.TextOverflow}";
        }

        private void ContractAnswer(Model.JournalAnswerItem answerItem)
        {
            answerItem.IsExpanded = false;

            var maxLabelWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;

            MessageLabel.TextOverflow = Comun.Localization.TextResources.see_more;
            // GetTruncatedText gets the line limit, the width and the "see more" tail, and builds
            // the clipped string from them.
            MessageLabel.Text = Comun.Utils.TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, maxLabelWidth, MessageLabel.TextOverflow);
        }
    }
}
