/*
 * Turns the shared UnderlinedBlock label into text with one tappable link on Android. When Text,
 * LinkText and LinkAction are all set, SetContent copies them into the renderer's properties, and
 * SetTextViewHTML builds a spannable string whose link part carries a MyClickableSpan that runs
 * LinkAction. The content is rebuilt on attach and when Text, LinkText, LinkAction or TextColor
 * change, and the link takes the label's text color.
 */
namespace Brarovo.Solrivik.Droid.Renderers
{
	using System;
	using System.ComponentModel;
	using Android.Content;
	using Android.Graphics;
	using Android.Text;
	using Android.Text.Method;
	using Android.Text.Style;
	using Android.Views;
	using Android.Widget;
	using Comun.Controls;
	using Xamarin.Forms.Platform.Android;
	using Brarovo.Solrivik.Comun.Helpers;
	using System.Text.RegularExpressions;

    public class UnderlinedBlockRenderer: LabelRenderer
    {

		TextView textView;
		UnderlinedBlock block;


		public string NormalText { get; set; }
		public string LinkText { get; set; }
		public Action LinkAction { get; set; }

		public UnderlinedBlockRenderer(Context context): base(context)
		{

		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
		{
			base.OnElementChanged(e);

			block = e.NewElement as UnderlinedBlock;

			if (block != null)
			{
				// Incomplete content leaves the stock label rendering as it is.
				if (!string.IsNullOrEmpty(block.Text) && !string.IsNullOrEmpty(block.LinkText) && block.LinkAction != null)
				{
					SetContent();
				}
			}

		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			block = Element as UnderlinedBlock;

			if (block != null)
			{
				if (!string.IsNullOrEmpty(block.Text) && !string.IsNullOrEmpty(block.LinkText) && block.LinkAction != null)
				{
					// Other property changes are ignored, even when the content is complete.
					if (e.PropertyName == nameof(Xamarin.Forms.Label.Text) || e.PropertyName == nameof(UnderlinedBlock.LinkText) || e.PropertyName == nameof(UnderlinedBlock.LinkAction) || e.PropertyName == Xamarin.Forms.Label.TextColorProperty.PropertyName)
					{
						SetContent();
					}
				}
					
			}
				
		
		}

		void SetContent()
		{
			// SetTextViewHTML and MakeLinkClickable read these properties, so they must be copied
			// before the text is built.
			NormalText = block.Text;
			LinkText = block.LinkText;
			LinkAction = block.LinkAction;

			if (Control != null)
			{
				
				textView = SetTextViewHTML(Control);
				textView.SetBackgroundColor(Android.Graphics.Color.Transparent);
				textView.SetLinkTextColor(Element.TextColor.ToAndroid());
				textView.SetTextColor(Element.TextColor.ToAndroid());
				// Text size is fixed at 15 dp regardless of the element.
				textView.SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
				textView.InputType = textView.InputType | Android.Text.InputTypes.TextFlagNoSuggestions;
				textView.ShowSoftInputOnFocus = false;
				textView.HorizontalScrollBarEnabled = false;
				textView.VerticalScrollBarEnabled = false;
				textView.SetHorizontallyScrolling(false);
				textView.SetCursorVisible(false);
				textView.SetPadding(0, 0, 0, 0);
				// A Lines value of 0 leaves the line limit unchanged.
				if (block.Lines != 0)
				{
					textView.SetMaxLines(block.Lines);
				}

				SetNativeControl(textView);
			}
		}

		protected void MakeLinkClickable(SpannableStringBuilder strBuilder, URLSpan span)
		{
			int start = strBuilder.GetSpanStart(span);
			int end = strBuilder.GetSpanEnd(span);
			// A span that is not found reports -1 and is skipped. Otherwise the URLSpan is swapped
			// for a clickable span with the same range and flags.
			if (start >= 0 && end > 0)
			{
				var flags = strBuilder.GetSpanFlags(span);
				// The span captures LinkAction as it is at build time, which is why each relevant
				// change rebuilds the content.
				var clickable = new MyClickableSpan(LinkAction);
				strBuilder.SetSpan(clickable, start, end, flags);
				strBuilder.RemoveSpan(span);
			}
		}

		protected TextView SetTextViewHTML(TextView textView)
		{
			// Any brace pair in Text marks a format placeholder. For example, Text "Read {0} now"
			// with LinkText "terms" gives "Read terms now"; without braces the link is appended
			// after a space, giving "Read terms".
			string patron = @"\{.*\}";
			int count = Regex.Matches(NormalText, patron).Count;
			string textInString;
			if (count > 0)
			{
				textInString = string.Format(NormalText,LinkText);
			}
			else
			{
				textInString = NormalText + " " + LinkText;
			}
		
			// The link range starts at the first occurrence of LinkText in the final string, even
			// if that occurrence lies in the normal text.
			int start = textInString.IndexOf(LinkText, StringComparison.CurrentCulture);
			int end = start + LinkText.Length;

			var strBuilder = new SpannableStringBuilder(textInString);
			// The URLSpan with target "#" only marks the range, and MakeLinkClickable replaces it
			// straight away.
			var span = new URLSpan("#");
			strBuilder.SetSpan(span, start, end, SpanTypes.ExclusiveExclusive);
			MakeLinkClickable(strBuilder, span);

			textView.SetText(strBuilder, TextView.BufferType.Spannable);
			// LinkMovementMethod is what routes taps on the text to its clickable spans.
			textView.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
			return textView;
		}
	}

	/// <summary>
	/// Clickable span that runs the action passed to its constructor when tapped and does nothing
	/// when that action is null.
	/// </summary>
	public class MyClickableSpan : Android.Text.Style.ClickableSpan
	{
		public Action<View> Click;
		public MyClickableSpan(Action action)
		{
			LinkAction = action;
		}

		public Action LinkAction { get; set; }


		public override void OnClick(View widget)
		{
			if (LinkAction != null)
			{
				LinkAction();
			}
		}

	}

}
