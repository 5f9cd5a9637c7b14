/*
 * Shows one required text field of a form, built at construction as a multi-line editor or a
 * single-line entry in the grid's second row. Values come back as a one-item list, or null when
 * the text is empty. Once Validate has run, every text change revalidates, so the error mark
 * updates as the user types.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
	public partial class TextFormElementView : Grid, IFormElementView
	{
		public static readonly BindableProperty TextFormElementProperty = 
			BindableProperty.Create(
				propertyName: "TextFormElement", 
				returnType: typeof(TextFormElement), 
				declaringType: typeof(TextFormElementView),
		        defaultBindingMode: BindingMode.OneWay
				);

		public TextFormElement TextFormElement
		{
			get { return (TextFormElement)GetValue(TextFormElementProperty); }
			set { SetValue(TextFormElementProperty, value); }
		}

		private bool hasBeenValidated = false;
		private View textInputView;

		public TextFormElementView(bool multilineText)
		{
			InitializeComponent();

			// The cast to View lets the conditional choose between the two control types; both
			// share the required-field error text.
			textInputView = multilineText ? (View) new InetEditor() {TextError = TextResources.inet_field_required} : 
				new InetEntry() {TextError = TextResources.inet_field_required};
			textInputView.PropertyChanged += OnTextInputView;

			Grid.SetRow(textInputView, 1);
			Children.Add(textInputView);
		}

		~TextFormElementView()
		{
			textInputView.PropertyChanged -= OnTextInputView;
		}

		public IEnumerable<string> GetValues()
		{
			var text = GetText();

			return !string.IsNullOrEmpty(text) ? new List<string>() { text } : null;
		}

		private string GetText()
		{
			var editor = textInputView as InetEditor;
			if (editor != null)
				return editor.Text;

			// Any view that is not an editor is treated as an entry.
			return ((InetEntry)textInputView).Text;
		}

		public bool Validate()
		{
			// This flag turns on revalidation in OnTextInputView for every later text change.
			hasBeenValidated = true;

			bool isValid = GetValues().IsNotNullOrEmpty();

			if (textInputView is InetEditor)
				((InetEditor)textInputView).IsValid = isValid;
			else
				((InetEntry)textInputView).IsValid = isValid;

			return isValid;
		}

		void OnTextInputView(object sender, PropertyChangedEventArgs e)
		{
			// If the field has already been invalidated, then revalidate it on
			// each keypress
			if (e.PropertyName == Entry.TextProperty.PropertyName && hasBeenValidated)
				Validate();
		}
	}
}
