/*
 * Grid base that carries one bindable CategoryItem, so views deriving from it can bind a category
 * without declaring the property themselves.
 */
using Brarovo.Solrivik.BoostTheChange.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
	public class BCObservationBaseView : Grid
	{
		public static readonly BindableProperty CategoryItemProperty = BindableProperty.Create(nameof(CategoryItem), typeof(CategoryItem), typeof(BCObservationBaseView));

		public CategoryItem CategoryItem
		{
			get => (CategoryItem)GetValue(CategoryItemProperty);
			set => SetValue(CategoryItemProperty, value);
		}

	}
}
