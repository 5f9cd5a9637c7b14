/*
 * Builds, in code, the views used for detail items: a two-row grid with a bound question above its
 * answer, and a carousel cell holding a cached, downsampled image. Fonts come from dynamic
 * resources, so they follow later resource changes, while the answer's style is looked up once
 * through FindStaticResource. The empty base class ties the page to its view model type.
 */
namespace Brarovo.Solrivik.Pages {
    using global::FFImageLoading.Forms;
    using global::Brarovo.Solrivik.Comun.Controls;
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Internals;

    public partial class InquietosDetailPage : InquietosDetailPageXaml {

        private View CreateQuestionAnswerView() {
            var grid = new Grid {
                RowSpacing = 10,
                Margin = new Thickness(20, 20),
                RowDefinitions = {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var question = new InetLabel {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Black
            };
            Grid.SetRow(question, 0);
            question.SetBinding(Label.TextProperty, "Question");
            question.SetDynamicResource(Label.FontSizeProperty, "16SerifSize");
            question.SetDynamicResource(Label.FontFamilyProperty, "SerifBoldFontFamilyName");
            grid.Children.Add(question);

            var answer = new InetLabel {
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(answer, 1);
            answer.SetBinding(Label.TextProperty, "Answer");
            // The style is resolved once, at creation; if the key is missing or holds no Style,
            // the cast yields null and the label keeps its default look.
            answer.Style = FindStaticResource("InetLabelGrayStyle") as Style;
            grid.Children.Add(answer);

            return grid;
        }

        private static View CreateCarouselImageView() {
            var grid = new Grid();
            var scope = new NameScope();
            // Each call gets its own scope, so many cells can register the same name without
            // clashing.
            NameScope.SetNameScope(grid, scope);

            // Downsampling to a height of 250 makes the library decode a smaller bitmap than the
            // source image.
            var image = new CachedImage {
                StyleId = "CarouselImage",
                DownsampleHeight = 250,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill
            };
            ((INameScope)scope).RegisterName("CarouselImage", image);
            image.SetBinding(CachedImage.SourceProperty, "Original");
            grid.Children.Add(image);

            return grid;
        }

        private object FindStaticResource(string key) {
            object value;
            // Page resources are checked before application resources, so a page-level key wins;
            // null means neither holds it.
            if (Resources != null && Resources.TryGetValue(key, out value)) {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            return null;
        }
    }

    public class InquietosDetailPageXaml : ModelBoundContentPage<Brarovo.Solrivik.ViewModels.InquietosDetailViewModel> {
    }
}
