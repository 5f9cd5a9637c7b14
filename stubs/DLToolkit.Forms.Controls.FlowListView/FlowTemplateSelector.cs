// Stand-in for the DLToolkit.Forms.Controls.FlowListView package (not served here): a column template chosen per item and column.
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public abstract class FlowTemplateSelector : DataTemplate
    {
        // container is the FlowListView that shows the item.
        public DataTemplate SelectTemplate(object item, int columnIndex, BindableObject container)
        {
            return OnSelectTemplate(item, columnIndex, container);
        }

        protected abstract DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container);
    }
}
