/*
 * Shows an answer message in a list cell, held to three lines, with a tappable overflow marker
 * that switches between the full and the shortened text. When the bound item changes, the cell
 * restores that item's expanded state, or it measures the text against the parent width minus a
 * fixed margin and shortens it if needed. The tap command flips the state and writes it back to
 * the item. ParentWidth is read only on these paths, so changing it alone does not redo the text.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
	public partial class SAAnswerTemplateForAndroid : Grid
    {
        /// <summary>
        /// OneWay: the cell reads this value in from its binding source, so a width set from the
        /// list side is pulled here through this binding.
        /// </summary>
        public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create(nameof(ParentWidth), typeof(double), typeof(SAAnswerTemplateForAndroid), 0.0, defaultBindingMode: BindingMode.OneWay);

        public double ParentWidth
        {
            get { return (double)GetValue(ParentWidthProperty); }
            set { SetValue(ParentWidthProperty, value); }
        }

        /// <summary>
        /// OneWayToSource sends a value set on this property to the binding source, not the
        /// reverse.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(SAAnswerTemplateForAndroid), defaultBindingMode: BindingMode.OneWayToSource);

        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123;
        private readonly int MAX_MESSAGE_LINES = 3;
        /// <summary>
        /// Platform text measurer, resolved once per cell, that counts how many lines a string
        /// wraps to at a given width and font.
        /// </summary>
        private ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        public SAAnswerTemplateForAndroid()
        {
            InitializeComponent();
            // The label runs this command when its overflow text is tapped, passing the tapped
            // text.
            MessageLabel.TextOverflowClickedCommand = new Command(ExpandOrContractAnswer);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            SAAnswerItem comment = BindingContext as SAAnswerItem;

            // Replies with no message clear the label's text and overflow, which a recycled cell
            // may still hold.
            if (comment != null && !string.IsNullOrEmpty(comment.Message))
            {
                // Expansion is stored on the item, not the cell, so a recycled cell shows each
                // answer as it was left.
                if (comment.IsExpanded)
                {
                    ExpandAnswer(comment);
                }
                else
                {
                    InitializeMessageLabelText(comment);
                }
            }
            else
            {
                MessageLabel.TextOverflow = null;
                MessageLabel.Text = null;
            }
        }

        private void InitializeMessageLabelText(SAAnswerItem answerItem)
        {
            // For example, a ParentWidth of 400 gives 277 for measuring.
            double messageLabelWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;

            // A message wrapping to exactly 3 lines shows in full; one wrapping to 4 is shortened.
            if (textMeter.GetLineCount(answerItem.Message, messageLabelWidth, MessageLabel.FontSize, MessageLabel.FontFamily) <= MAX_MESSAGE_LINES)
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
            // A null argument changes nothing.
            if (textTapped != null)
            {
                SAAnswerItem comment = BindingContext as SAAnswerItem;

                if (comment != null && !string.IsNullOrEmpty(comment.Message))
                {
                    if (comment.IsExpanded)
                    {
                        ContractAnswer(comment);
                    }
                    else
                    {
                        ExpandAnswer(comment);
                    }
                }
            }
        }

        private void ExpandAnswer(SAAnswerItem answerItem)
        {
            answerItem.IsExpanded = true;
            MessageLabel.TextOverflow = TextResources.see_less;
            // The full message is followed by a space and the "see less" marker, which the label
            // treats as its tappable overflow.
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        private void ContractAnswer(SAAnswerItem answerItem)
        {
            answerItem.IsExpanded = false;
            double messageLabelWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            MessageLabel.TextOverflow = TextResources.see_more;
            // The shortened text is built for three lines at the measured width, with the "see
            // more" marker as its overflow text.
            MessageLabel.Text = TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, messageLabelWidth, MessageLabel.TextOverflow);
        }
    }
}
