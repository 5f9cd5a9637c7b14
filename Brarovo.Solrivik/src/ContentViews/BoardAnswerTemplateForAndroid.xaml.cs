/*
 * Shows a board answer's message in a label, either in full with a "see less" link or cut to three
 * lines with a "see more" link. When the binding context changes, the item's IsExpanded flag picks
 * the form; a collapsed message is first measured and shown as is if it fits. Tapping the label's
 * overflow text flips the flag through the same expand and contract methods. Measuring and
 * truncation both read ParentWidth at that moment, less a fixed margin.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.ContentViews
{
	public partial class BoardAnswerTemplateForAndroid : global::Xamarin.Forms.Grid
	{
		public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create(propertyName: "ParentWidth",
													returnType: typeof(double),
													declaringType: typeof(BoardAnswerTemplateForAndroid),
													defaultValue: default(double),
													defaultBindingMode: BindingMode.TwoWay
													);

		public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create(propertyName: "ParentBindingContext",
													returnType: typeof(object),
													declaringType: typeof(BoardAnswerTemplateForAndroid),
													defaultValue: null,
													defaultBindingMode: BindingMode.TwoWay
													);

		/// <summary>
		/// Margin taken from ParentWidth before measuring or truncating; a ParentWidth of 360
		/// leaves 237 for the message.
		/// </summary>
		private readonly double FIT_WIDTH_MESSAGE_LABEL = 123;
		private readonly int MAX_MESSAGE_LINES = 3;
		/// <summary>
		/// Resolved once per instance and used only for the line count.
		/// </summary>
		private ITextMeter textMeter = Xamarin.Forms.DependencyService.Get<ITextMeter>();

		public double ParentWidth
		{
			get { return (double)GetValue(ParentWidthProperty); }
			set { SetValue(ParentWidthProperty, value); }
		}

		public object ParentBindingContext
		{
			get { return GetValue(ParentBindingContextProperty); }
			set { SetValue(ParentBindingContextProperty, value); }
		}

		public BoardAnswerTemplateForAndroid()
		{
			InitializeComponent();
			// Tapping the overflow text runs the toggle with the tapped text as the parameter.
			MessageLabel.TextOverflowClickedCommand = new Command(ExpandOrContractAnswer);
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			BoardAnswerItem answerItem = BindingContext as BoardAnswerItem;
			// An empty or missing message clears the label's previous text.
			if (answerItem != null && !string.IsNullOrEmpty(answerItem.Message))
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

		private void InitializeMessageLabelText(BoardAnswerItem answerItem)
		{
			double parentWidthLabel = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
			int messageLabelLines = textMeter.GetLineCount(answerItem.Message, parentWidthLabel, MessageLabel.FontSize, MessageLabel.FontFamily);

			// Four or more measured lines go to ContractAnswer instead.
			if (messageLabelLines <= MAX_MESSAGE_LINES)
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
			// A null parameter leaves the display unchanged.
			if (textTapped != null)
			{
				BoardAnswerItem answerItem = BindingContext as BoardAnswerItem;
				if (answerItem != null && !string.IsNullOrEmpty(answerItem.Message))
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
		}

		private void ExpandAnswer(BoardAnswerItem answerItem)
		{
			// Kept on the item so that rebinding the same item restores the expanded form.
			answerItem.IsExpanded = true;
			MessageLabel.TextOverflow = TextResources.see_less;
			// The "see less" text is appended after a space so it ends the full message.
			MessageLabel.Text = answerItem.Message + " " + MessageLabel.TextOverflow;
		}

		private void ContractAnswer(BoardAnswerItem answerItem)
		{
			answerItem.IsExpanded = false;
			double parentWidthLabel = ParentWidth - FIT_WIDTH_MESSAGE_LABEL;
			MessageLabel.TextOverflow = TextResources.see_more;
			// Truncated to three lines at the same reduced width, leaving room for the "see more"
			// text.
			MessageLabel.Text = Brarovo.Solrivik.Comun.Utils.TextUtils.GetTruncatedText(answerItem.Message, MessageLabel.FontSize, MessageLabel.FontFamily, MAX_MESSAGE_LINES, parentWidthLabel, MessageLabel.TextOverflow);
		}
	}
}
