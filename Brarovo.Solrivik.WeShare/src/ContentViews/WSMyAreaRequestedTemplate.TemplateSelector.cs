/*
 * Picks a cell template for each MyAreaRequestItem in a flow list, published or requested by its
 * advertisement's state, and passes the list container's binding context to that template through
 * a ParentBindingContext property, which the partial class declares for the requested template.
 */
using Brarovo.Solrivik.WeShare.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.WeShare.Model;
using DLToolkit.Forms.Controls;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
	public partial class WSMyAreaRequestedTemplate : Grid
	{
		/// <summary>
		/// Defaults to null and binds two-way; the selector fills it with the container's binding
		/// context.
		/// </summary>
		public static readonly BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(WSMyAreaRequestedTemplate), null, BindingMode.TwoWay);

	}
	/// <summary>
	/// My area template selector.
	/// </summary>
	public class MyAreaTemplateSelector : FlowTemplateSelector
	{
		/// <summary>
		/// The templates for the items of my area inside the list.
		/// </summary>
		readonly DataTemplate myAreaPublishedDataTemplate = new DataTemplate(typeof(WSMyAreaPublishedTemplate));
		/// <summary>
		/// Each template is built once and reused for every item this selector handles.
		/// </summary>
		readonly DataTemplate myAreaRequestedDataTemplate = new DataTemplate(typeof(WSMyAreaRequestedTemplate));

		/// <summary>
		/// Initializes a new instance of the <see cref="Brarovo.Solrivik.WeShare.ContentViews.MyAreaTemplateSelector"/> class.
		/// </summary>
		public MyAreaTemplateSelector()
		{
		}

		protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
		{
			if (item is MyAreaRequestItem request)
			{
				if (request.Advertisement.IsPublished)
				{
					myAreaPublishedDataTemplate.SetValue(WSMyAreaPublishedTemplate.ParentBindingContextProperty, container.BindingContext);
					return myAreaPublishedDataTemplate;
				}
				else
				{
					myAreaRequestedDataTemplate.SetValue(WSMyAreaRequestedTemplate.ParentBindingContextProperty, container.BindingContext);
					return myAreaRequestedDataTemplate;
				}
			}
			// Items of any other type get no template.
			return null;
		}
	}
}
