/*
 * Shows a journal answer's message in MessageLabel in one of three forms: the full text, the full
 * text with a "see less" suffix, or text cut to three lines with a "see more" suffix. The choice
 * is made only when the binding context changes, using the item's IsExpanded flag. A collapsed
 * message is measured against ParentWidth minus 123, and it is cut only when it needs more than
 * three lines.
 */
using System;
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
    public partial class JournalAnswerTemplate : Grid
    {
        /// <summary>
        /// No change callback is attached, so a new ParentWidth takes effect only at the next
        /// binding context change.
        /// </summary>
        public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create(
            nameof(ParentWidth),
            typeof(double),
            typeof(JournalAnswerTemplate),
            0d,
            defaultBindingMode: BindingMode.OneWay);

        public double ParentWidth
        {
            get => (double)GetValue(ParentWidthProperty);
            set => SetValue(ParentWidthProperty, value);
        }


        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(
            nameof(ParentBindingContext),
            typeof(object),
            typeof(JournalAnswerTemplate),
            null,
            defaultBindingMode: BindingMode.OneWay);

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        /// <summary>
        /// Subtracted from ParentWidth to get the width the message can use; for example, a
        /// ParentWidth of 400 leaves 277.
        /// </summary>
        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123.0;
        private readonly int MAX_MESSAGE_LINES = 3;
        private ITextMeter textMeter = DependencyService.Get<ITextMeter>();
        public JournalAnswerTemplate()
        {
            InitializeComponent();

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other context, or an empty message, clears both the text and the suffix so that
            // text from the previous context is not left showing.
            if (BindingContext is JournalAnswerItem answerItem &&
                !String.IsNullOrEmpty(answerItem.Message))
            {
                if (answerItem.IsExpanded)
                {
                    ExpandAnswer(answerItem);
                }
                else
                {
                    double maxRunningWidth = this.ParentWidth - FIT_WIDTH_MESSAGE_LABEL;

                    int lineCount = textMeter.GetLineCount(answerItem.Message, maxRunningWidth, MessageLabel.FontSize, MessageLabel.FontFamily);
                    // A message of exactly three lines is still shown whole, with no suffix.
                    if (lineCount <= MAX_MESSAGE_LINES)
                    {
                        MessageLabel.TextOverflow = null;
                        MessageLabel.Text = answerItem.Message;
                    }
                    else
                        ContractAnswer(answerItem);
                }
            }
            else
            {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = null;
            }

        }
        private void ExpandAnswer(JournalAnswerItem answerItem)
        {
            MessageLabel.TextOverflow = TextResources.see_less;

            // The suffix is joined to the full message with a single space.
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }
        private void ContractAnswer(JournalAnswerItem answerItem)
        {
            double maxRunningWidth = this.ParentWidth - FIT_WIDTH_MESSAGE_LABEL;

            // TextOverflow is set first because the truncation call below reads it back.
            MessageLabel.TextOverflow = TextResources.see_more;
            MessageLabel.Text = TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, maxRunningWidth, MessageLabel.TextOverflow);
        }
    }
}
