/*
 * Web view control with two bindable properties, a sequence of URL strings and a sequence of
 * cookies, plus a static script string. Both properties are stored in the bindable property system
 * through GetValue and SetValue, so bindings and styles can set them.
 */
using System.Collections.Generic;
using System.Net;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Comun.Views
{
	public partial class PublicExtendedWebView : WebView
	{
		/// <summary>
		/// Defaults to null, so code reading it must handle an unset value.
		/// </summary>
		public static readonly BindableProperty InterceptableUrlsProperty = BindableProperty.Create(
			propertyName: "InterceptableUrls",
			returnType: typeof(IEnumerable<string>),
			declaringType: typeof(PublicExtendedWebView),
			defaultValue: default(IEnumerable<string>));

		public static readonly BindableProperty CookiesProperty = BindableProperty.Create(
			propertyName: "Cookies",
			returnType: typeof(IEnumerable<Cookie>),
			declaringType: typeof(PublicExtendedWebView),
			defaultValue: default(IEnumerable<Cookie>));

		/// <summary>
		/// JavaScript that defines and calls AddStyles, which appends a style element to the head.
		/// The style hides the header, footer, share and related-article sidebars, cookie notice
		/// and scroll-to-top; it uses styleSheet.cssText when that exists, otherwise a text node.
		/// </summary>
		private const string NativeFunctionStyle = "function AddStyles() { var css = 'header { display:none !important;} .sidebar-share { display: none !important; } footer { display: none !important; } .sidebar-related-articles { display: none !important; } .fixedBotton { display: none !important; }, .aui.daldanex .scrollToTop { display : none !important; } #info_cookies{ display: none !important}', head = document.head || document.getElementsByTagName('head')[0], style = document.createElement('style'); style.type = 'text/css'; if (style.styleSheet){ style.styleSheet.cssText = css; } else { style.appendChild(document.createTextNode(css)); } head.appendChild(style); } AddStyles();";
		
		public static string NativeFunction => NativeFunctionStyle;

		public PublicExtendedWebView()
		{
			this.InitializeComponent();
		}
		

		public IEnumerable<string> InterceptableUrls
		{
			get
			{
				return (IEnumerable<string>)this.GetValue(InterceptableUrlsProperty);
			}
			set
			{
				this.SetValue(InterceptableUrlsProperty, value);
			}
		}

		public IEnumerable<Cookie> Cookies
		{
			get
			{
				return (IEnumerable<Cookie>) this.GetValue(CookiesProperty);
			}
			set
			{
				this.SetValue(CookiesProperty, value);
			}
		}
	}
}
