/*
 * Defines the named views of the about-us detail page, a runtime XAML loader for the page, and two
 * item builders: one for statistics and one for subsections. Each builder keeps a reference to the
 * page in root, which the subsection builder uses to reach the page's view model when a card is
 * tapped. Styles are looked up in the application's resources by key, so the page depends on
 * InetLabelGrayStyle and InetTitleStyle being defined there.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.ViewModels;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// A section of the public "about us". The view is built by the compiled InitializeComponent
    /// (PublicAboutUsDetailPage.xamlg.cs); this part holds the constructor, its named views and the
    /// two item templates it uses (statistics and subsections).
    /// </summary>
    public partial class PublicAboutUsDetailPage
    {
        PublicAboutUsDetailPage thisPublicAboutUsDetailPage;
        Grid ScrollContent;
        CachedImage Image;
        BindableStackLayout GroupsStackLayout;

        public PublicAboutUsDetailPage()
        {
            InitializeComponent();
        }

        void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(PublicAboutUsDetailPage));
        }

        /// <summary>
        /// One statistic of the section (a text).
        /// </summary>
        class StatisticsDataTemplate
        {
            public object[] parentValues;
            public PublicAboutUsDetailPage root;

            public object LoadDataTemplate()
            {
                // The margin is 15 on the left and right and 5 at the top and bottom. The as Style
                // cast gives null when the resource is not a Style.
                var label = new InetLabel
                {
                    Margin = new Thickness(15, 5),
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = Application.Current.Resources["InetLabelGrayStyle"] as Style
                };
                // The path "." binds the statistic item itself, so each item is shown as its own
                // text.
                label.SetBinding(Label.TextProperty, new Binding("."));
                return label;
            }
        }

        /// <summary>
        /// One subsection: image, name, job and description; tapping it opens its video.
        /// </summary>
        class SectionsDataTemplate
        {
            public object[] parentValues;
            public PublicAboutUsDetailPage root;

            public object LoadDataTemplate()
            {
                var image = new CachedImage { HeightRequest = 200, Aspect = Aspect.AspectFill };
                image.SetBinding(CachedImage.SourceProperty, new Binding(nameof(PublicAboutUsSubsection.Image)));

                var name = new InetLabel { Style = Application.Current.Resources["InetTitleStyle"] as Style };
                name.SetBinding(Label.TextProperty, new Binding(nameof(PublicAboutUsSubsection.Name)));

                var job = new InetLabel { Style = Application.Current.Resources["InetLabelGrayStyle"] as Style };
                job.SetBinding(Label.TextProperty, new Binding(nameof(PublicAboutUsSubsection.Job)));

                var description = new InetLabel { Style = Application.Current.Resources["InetLabelGrayStyle"] as Style };
                description.SetBinding(Label.TextProperty, new Binding(nameof(PublicAboutUsSubsection.Description)));

                // Children are stacked top to bottom: image, name, job, then description.
                var layout = new StackLayout { Padding = new Thickness(15, 10), Children = { image, name, job, description } };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) =>
                {
                    // The sender is the tapped layout, whose binding context is the subsection. A
                    // missing subsection, video or URL gives null here.
                    var videoUrl = ((sender as BindableObject)?.BindingContext as PublicAboutUsSubsection)?.Video?.VideoUrl;
                    // Cards without a video URL do nothing when tapped.
                    if (!string.IsNullOrEmpty(videoUrl))
                    {
                        // The call goes through root because the card's own binding context is the
                        // subsection, not the page's view model.
                        root.BindingContext?.LinkTappedCommand.Execute(videoUrl);
                    }
                };
                layout.GestureRecognizers.Add(tap);
                return layout;
            }
        }
    }

    /// <summary>
    /// Non-generic base bound to PublicAboutUsDetailViewModel.
    /// </summary>
    public abstract class PublicAboutUsDetailPageXaml : ModelBoundContentPage<PublicAboutUsDetailViewModel> { }
}
