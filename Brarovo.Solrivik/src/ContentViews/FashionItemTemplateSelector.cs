/*
 * Picks the cell template for each flow-list item by its runtime type: news, icon or trend. Before
 * returning a template it stores the container's binding context on it. When that context is a
 * FashionWorldViewModel, it also stores the matching command, so the created cells can reach the
 * view model.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public class FashionItemTemplateSelector : FlowTemplateSelector
    {
        /// <summary>
        /// The three templates are created once per selector and reused for every item, so each
        /// SetValue call overwrites what an earlier item stored on the shared template.
        /// </summary>
        private readonly DataTemplate fashionNewsDataTemplate = new DataTemplate(typeof(FashionNewsTemplate));
        private readonly DataTemplate fashionIconDataTemplate = new DataTemplate(typeof(FashionNewsIconTemplate));
        private readonly DataTemplate fasionTrendDataTemplate = new DataTemplate(typeof(FashionTrendTemplate));

        protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
        {
            // This is null when the container's context is another type. Then only the parent
            // context is updated, and the command property keeps whatever an earlier call stored.
            var viewModel = container.BindingContext as FashionWorldViewModel;
            if (item is FashionIconItem)
            {
                fashionIconDataTemplate.SetValue(FashionNewsIconTemplate.ParentBindingContextProperty, container.BindingContext);
                if (viewModel != null)
                {
                    fashionIconDataTemplate.SetValue(FashionNewsIconTemplate.IconCommandProperty, viewModel.OnIconCommand);
                }
                return fashionIconDataTemplate;
            }
            
            if (item is FashionNewsItem)
            {
                fashionNewsDataTemplate.SetValue(FashionNewsTemplate.ParentBindingContextProperty, container.BindingContext);
                if (viewModel != null)
                {
                    fashionNewsDataTemplate.SetValue(FashionNewsTemplate.NewsCommandProperty, viewModel.OnNewsCommand);
                }
                return fashionNewsDataTemplate;
            }

            if (item is FashionTrendItem)
            {
                fasionTrendDataTemplate.SetValue(FashionTrendTemplate.ParentBindingContextProperty, container.BindingContext);
                if (viewModel != null)
                {
                    fasionTrendDataTemplate.SetValue(FashionTrendTemplate.TrendCommandProperty, viewModel.OnTrendCommand);
                }
                return fasionTrendDataTemplate;
            }

            // Items of any other type get no template.
            return null;
        }
    }
}
