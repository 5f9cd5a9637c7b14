/*
 * Builds the row templates for the activity detail page's lists: a label showing each recurrence
 * range, and an other-activity tile whose tap runs the view model's command. The range label's
 * colour comes from FindResource, which looks at the page's resources before the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.WeShare.ViewModels;
using Brarovo.Solrivik.WeShare.ContentViews;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.WeShare.Pages
{
    /// <summary>
    /// WSActivityResultsDetailPage.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WSActivityResultsDetailPage : WSActivityResultsDetailPageXaml
    {
        #region Templates

        /// <summary>
        /// Plantilla de la etiqueta con el rango formateado.
        /// </summary>
        private DataTemplate CreateRangeTemplate()
        {
            return new DataTemplate(() =>
            {
                // The cast needs the key to resolve to a Color; a key found in neither dictionary
                // throws in FindResource.
                var label = new WeShareLabel
                {
                    TextColor = (Color)FindResource("ColorRegularBlackWeShare"),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The item supplies the already formatted text, so no formatting happens in the
                // template.
                label.SetBinding(Label.TextProperty, "FormatedRange");
                return label;
            });
        }

        /// <summary>
        /// Plantilla de otra actividad con su gesto de pulsación.
        /// </summary>
        private DataTemplate CreateOtherActivityTemplate()
        {
            return new DataTemplate(() =>
            {
                var template = new OtherActivityResultTemplate();
                var tap = new TapGestureRecognizer();
                // The tile's BindingContext is the other activity item, so the command is reached
                // through the page's BindingContext, the view model.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.OtherActivityTapCommand", source: thisWSActivityResultsDetailPage));
                // "." passes the tapped item itself to the command.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                template.GestureRecognizers.Add(tap);
                return template;
            });
        }

        /// <summary>
        /// Busca un recurso en la página y, si no está, en la aplicación.
        /// </summary>
        private object FindResource(string key)
        {
            // If both dictionaries hold the key, the page's value wins.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        #endregion Templates
    }

    /// <summary>
    /// Modelo de detalle de resultado de actividad.
    /// </summary>
    public class WSActivityResultsDetailPageXaml : ModelBoundContentPage<WSActivityResultsDetailViewModel>
    {
    }
}
