/*
 * Wraps one TablonSearchBottomBorderEntry whose placeholder and text are bound to this view's own
 * properties, with this view as the binding source. A page binds to Placeholder, SearchTerm and
 * SearchCommand, while the inner entry stays private.
 */
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.ContentViews
{
    /// <summary>
    /// Search box with a bottom border: the text typed is SearchTerm, and the keyboard's search key
    /// runs SearchCommand with it.
    /// </summary>
    public class SearchBottonBorderEntry : ContentView
    {
        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(SearchBottonBorderEntry), null);

        public static readonly BindableProperty SearchTermProperty =
            BindableProperty.Create(nameof(SearchTerm), typeof(string), typeof(SearchBottonBorderEntry), null, BindingMode.TwoWay);

        public static readonly BindableProperty SearchCommandProperty =
            BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchBottonBorderEntry), null);

        public SearchBottonBorderEntry()
        {
            var entry = new TablonSearchBottomBorderEntry();
            entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Placeholder), source: this));
            // Text typed in the entry writes SearchTerm, and SearchTerm's own two-way default
            // passes it on to whatever the page bound it to.
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(SearchTerm), BindingMode.TwoWay, source: this));
            entry.Completed += (sender, e) =>
            {
                // Completed fires when the keyboard's return or search key is pressed. The command
                // gets the current SearchTerm, which may be null or empty, and nothing runs if
                // CanExecute refuses it.
                if (SearchCommand != null && SearchCommand.CanExecute(SearchTerm))
                {
                    SearchCommand.Execute(SearchTerm);
                }
            };
            Content = entry;
        }

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public string SearchTerm
        {
            get { return (string)GetValue(SearchTermProperty); }
            set { SetValue(SearchTermProperty, value); }
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(SearchCommandProperty); }
            set { SetValue(SearchCommandProperty, value); }
        }
    }
}
