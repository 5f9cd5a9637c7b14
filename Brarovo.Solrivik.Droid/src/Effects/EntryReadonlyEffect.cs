/*
 * Makes an entry read-only while keeping its text selectable: the keyboard input type is cleared,
 * and any text change is reverted to the text captured at attach, including changes that come from
 * code.
 */
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Effects
{
	public class EntryReadonlyEffect : PlatformEffect
	{
		string initialText;
		bool listenForChanges = true;

		protected override void OnAttached()
		{
			if (Control is FormsEditText editText)
			{
				initialText = editText.Text;
				editText.InputType = InputTypes.Null;
				editText.SetTextIsSelectable(true);
				editText.TextChanged += OnTextChanged;
			}
		}

		protected override void OnDetached()
		{
			if (Control is FormsEditText editText)
				editText.TextChanged -= OnTextChanged;
		}

		void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			if (listenForChanges && sender is FormsEditText editText)
			{
				// Assigning Text raises TextChanged again, and the flag stops that nested call
				// from re-entering this handler.
				listenForChanges = false;
				editText.Text = initialText;
				listenForChanges = true;
			}
		}
	}
}
