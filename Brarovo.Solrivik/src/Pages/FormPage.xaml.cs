/*
 * Builds the form from the view model's form elements. Each supported element gets its own view,
 * and that view is paired with its field structure in a list that the send button walks. The list
 * is rebuilt when the binding context arrives and again when the view model reports new
 * FormElements. The whole list is passed to SendAsync only if every required field validates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// A dynamic form: one element view per field of its structure, and the send button.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormPage : FormPageXaml
    {
        /// <summary>
        /// Kept in the same order as ElementsLayout's children, because both are cleared and filled
        /// together.
        /// </summary>
        readonly List<(StructureFieldBase Structure, IFormElementView View)> fields = new List<(StructureFieldBase, IFormElementView)>();

        public FormPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (ViewModel != null)
            {
                // Removing the handler first keeps a single handler if the same view model is set
                // again.
                ViewModel.PropertyChanged -= OnViewModelPropertyChanged;
                ViewModel.PropertyChanged += OnViewModelPropertyChanged;
                AddElementViews(ViewModel.FormElements);
            }
        }

        void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FormViewModel.FormElements))
                AddElementViews(ViewModel.FormElements);
        }

        void AddElementViews(IEnumerable<IFormElement> formElements)
        {
            ElementsLayout.Children.Clear();
            fields.Clear();

            // A null list gives an empty form. Element types not matched below get no view, so
            // they are neither validated nor sent.
            foreach (var formElement in formElements ?? Enumerable.Empty<IFormElement>())
            {
                switch (formElement)
                {
                    case TextFormElement text:
                        Add(text.Structure, new TextFormElementView(text.Structure.MultilineText) { TextFormElement = text });
                        break;
                    case DateRepeatableFormElement dates:
                        Add(dates.Structure, new DateRepeatableFormElementView { DateRepetableFormElement = dates });
                        break;
                    case SelectorRadioButtonsFormElement selector:
                        Add(selector.Structure, new SelectorRadioButtonsFormElementView { SelectorRadioButtonsFormElement = selector });
                        break;
                }
            }
        }

        void Add(StructureFieldBase structure, View view)
        {
            // The cast throws if a view does not implement IFormElementView.
            fields.Add((structure, (IFormElementView)view));
            ElementsLayout.Children.Add(view);
        }

        async void OnSendClicked(object sender, EventArgs e)
        {
            // Every required field is checked (each view shows its own message), then the answer is sent.
            var isValid = true;
            foreach (var field in fields.Where(f => f.Structure.Required))
                isValid &= field.View.Validate();

            if (isValid)
                await ViewModel.SendAsync(fields);
        }
    }
}
