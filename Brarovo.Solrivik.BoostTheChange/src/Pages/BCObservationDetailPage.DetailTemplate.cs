/*
 * Builds the observation detail item template, binding each created view's frame border to the
 * page's selected category color.
 */
using Brarovo.Solrivik.BoostTheChange.ContentViews.DataTemplate;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public class BCObservationDetailPageXaml : ModelBoundContentPage<BCObservationDetailViewModel>
    {
    }
    
    public partial class BCObservationDetailPage : BCObservationDetailPageXaml
    {
        private DataTemplate CreateObservationDetailTemplate()
        {
            // The factory runs once per displayed item, so every item gets its own view and
            // binding.
            return new DataTemplate(() =>
            {
                var template = new ObservationDetailDataTemplate(false);
                // Source is the page, not the item, so every item shows the same category color.
                template.SetBinding(Frame.BorderColorProperty, new Binding("BindingContext.SelectedCategory.Color", source: this));
                return template;
            });
        }
    }
}
