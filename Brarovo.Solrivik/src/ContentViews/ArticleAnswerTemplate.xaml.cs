/*
 * Shows an answer's message in a Grid and, each time the binding context changes, picks one of
 * three displays for MessageLabel. Expanded items show the whole message followed by a see-less
 * marker. Collapsed items are measured with the platform text meter at ParentWidth minus a fixed
 * margin. Messages that fit in three lines are shown whole with no marker, and longer ones are cut
 * to three lines with a see-more marker.
 */
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArticleAnswerTemplate : Grid
	{
        /// <summary>
        /// Horizontal space subtracted from ParentWidth before measuring; a ParentWidth of 400
        /// gives a measuring width of 277.
        /// </summary>
        private readonly double FIT_WIDTH_MESSAGE_LABEL = 123f;
        private readonly int MAX_MESSAGE_LINES = 3;
		
		#region PROPERTIES
		public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create(nameof(ParentWidth), typeof(double), typeof(ArticleAnswerTemplate), (double)0f, BindingMode.OneWay);
        public double ParentWidth
        {
            get => (double)GetValue(ParentWidthProperty);
            set => SetValue(ParentWidthProperty, value);
        }
		
		public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(ArticleAnswerTemplate), null, BindingMode.OneWay);
        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        /// <summary>
        /// Resolved once per instance through the Xamarin.Forms DependencyService when the field is
        /// initialized.
        /// </summary>
        private Comun.Services.ITextMeter textMeter = DependencyService.Get<Comun.Services.ITextMeter>();
		#endregion
		
        public ArticleAnswerTemplate()
        {
            InitializeComponent();
        }
		
		protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            AnswerItem answerItem = this.BindingContext as AnswerItem;
            // With a null or empty message, MessageLabel is cleared.
            if (answerItem != null && !string.IsNullOrEmpty(answerItem.Message))
            {   
                // IsExpanded is checked before measuring, so expanded items skip the line count
                // entirely.
                if(answerItem.IsExpanded)
                {
                    ExpandAnswer(answerItem);
                }
                else {
                    double fitWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
                    if (textMeter.GetLineCount(answerItem.Message, fitWidth, MessageLabel.FontSize, MessageLabel.FontFamily) <= MAX_MESSAGE_LINES)
                    {
                        // The same instance can receive another binding context, so clearing
                        // TextOverflow removes a marker set for an earlier item.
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

        /// <summary>
        /// Expandir la repsuesta
        /// </summary>
        /// <param name="answerItem">Item de las respuestas </param>
        private void ExpandAnswer(AnswerItem answerItem)
        {
            MessageLabel.TextOverflow = Comun.Localization.TextResources.see_less;
            // The marker is appended after a space, so it is part of the displayed text as well as
            // being stored in TextOverflow.
            MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
        }

        /// <summary>
        /// Contraer la repsuesta
        /// </summary>
        /// <param name="answerItem">Item de las respuestas </param>
        private void ContractAnswer(AnswerItem answerItem)
        {
            // This is the same width used for the line count in OnBindingContextChanged; keeping
            // both in step makes the truncation agree with the measurement that sent the item
            // here.
            double fitWidth = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
            MessageLabel.TextOverflow = Comun.Localization.TextResources.see_more;
            MessageLabel.Text = Comun.Utils.TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, fitWidth, MessageLabel.TextOverflow);
        }
    }
}
