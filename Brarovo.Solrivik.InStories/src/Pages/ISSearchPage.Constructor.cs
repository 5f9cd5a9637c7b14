/*
 * Constructs the search page by building its XAML-declared controls.
 */
using System;

using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
	public partial class ISSearchPage : ISSearchPageXaml, IDisposable
	{
		public ISSearchPage ()
		{
			// Named controls stay unset until this call runs.
			InitializeComponent ();
		}
	}
}
