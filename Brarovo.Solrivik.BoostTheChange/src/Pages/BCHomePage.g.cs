#pragma warning disable 1591

namespace Brarovo.Solrivik.BoostTheChange.Pages {
    using Brarovo.Solrivik.BoostTheChange.ContentViews;
    using Brarovo.Solrivik.BoostTheChange.ViewModels;
    using System;
    using Xamarin.CommunityToolkit.UI.Views;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Xaml.Diagnostics;
    
    
    public partial class BCHomePage : BCHomePageXaml {
        
        private sealed class ProjectItemTemplate {
            
            internal object[] parentValues;
            
            internal BCHomePage root;

            public ProjectItemTemplate() {
            }

            internal object LoadDataTemplate() {
                Brarovo.Solrivik.BoostTheChange.ContentViews.BCProjectView projectView;
                Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                    (projectView = new global::Brarovo.Solrivik.BoostTheChange.ContentViews.BCProjectView()),
                    new System.Uri(String.Concat("Pages/Home/BCHomePage.xaml", ";assembly=", "BoostTheChange"), System.UriKind.RelativeOrAbsolute), 743, 42);
                Xamarin.Forms.Grid grid;
                Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(
                    (grid = new Xamarin.Forms.Grid()),
                    new System.Uri(String.Concat("Pages/Home/BCHomePage.xaml", ";assembly=", "BoostTheChange"), System.UriKind.RelativeOrAbsolute), 742, 38);
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);
                projectView.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, (Double)257);
                projectView.SetValue(Xamarin.Forms.View.MarginProperty, new Thickness(8, 0, 8, 1));
                grid.Children.Add(projectView);
                return grid;
            }
        }
    }
    
    public class BCHomePageXaml : Brarovo.Solrivik.BoostTheChange.Pages.ModelBoundContentPage<Brarovo.Solrivik.BoostTheChange.ViewModels.BCHomeViewModel> {
        
        public BCHomePageXaml() {
        }
    }
}
#pragma warning restore 1591
