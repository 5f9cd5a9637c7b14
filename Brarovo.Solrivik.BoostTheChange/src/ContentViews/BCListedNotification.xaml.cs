/*
 * Code-behind for a Grid that shows one NotificationItem, exposed as a bindable property so XAML
 * can bind to it; the constructor loads the XAML layout.
 */
using Brarovo.Solrivik.BoostTheChange.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{	
	public partial class BCListedNotification : Grid
	{
		/// <summary>
		/// No default value is given, so the property holds null until a binding or setter fills
		/// it.
		/// </summary>
		public static readonly BindableProperty NotificationItemProperty = BindableProperty.Create(nameof(NotificationItem), typeof(NotificationItem), typeof(BCListedNotification));
		public NotificationItem NotificationItem
		{
			get => (NotificationItem)GetValue(NotificationItemProperty);
			set => SetValue(NotificationItemProperty, value);
		}

		public BCListedNotification()
		{
			InitializeComponent();
		}
    }
}
