using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Pages
{
	public partial class InquietosReportCommentPageXaml : BasePage
	{
	}    
}
