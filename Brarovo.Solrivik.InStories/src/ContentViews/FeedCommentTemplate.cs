/*
 * Builds a comment row of a publication's detail in code. The grid has two columns: the author
 * photo on the left spans all three rows, and the right column holds the author name, the text,
 * and a line with the date and the reply and report actions. The same template draws both comments
 * and answers, and the constructor argument only changes the left padding. Commands are read from
 * ParentBindingContext, and their parameters come from the row's item.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// A comment, or an answer (indented), of a publication's detail: author, text, date and the
    /// "answer" and "report" actions of the detail view model (ParentBindingContext).
    /// </summary>
    public class FeedCommentTemplate : BaseTemplate
    {
        public FeedCommentTemplate(bool isAnswer)
        {
            var grid = new Grid
            {
                ColumnSpacing = 12,
                RowSpacing = 2,
                Padding = new Thickness(isAnswer ? 64 : 24, 8, 24, 8)
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var photo = new CachedImage
            {
                HeightRequest = 32,
                WidthRequest = 32,
                VerticalOptions = LayoutOptions.Start,
                RetryCount = 0,
                LoadingPlaceholder = "ic_profile_small.png",
                ErrorPlaceholder = "ic_profile_small.png"
            };
            photo.Transformations.Add(new CircleTransformation());
            photo.SetBinding(CachedImage.SourceProperty, "Author.Photo");
            // Spanning all three rows keeps the photo beside the name, the text and the actions
            // alike.
            Grid.SetRowSpan(photo, 3);
            grid.Children.Add(photo, 0, 0);

            var author = new InStoriesLabelBold();
            author.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            author.SetBinding(Label.TextProperty, "Author.UserName");
            var authorTap = new TapGestureRecognizer();
            authorTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentBindingContext.UserCommand", source: this));
            // Unlike the command, this path is read from the row's BindingContext, so UserCommand
            // receives the comment's Author rather than the whole comment.
            authorTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Author");
            author.GestureRecognizers.Add(authorTap);
            grid.Children.Add(author, 1, 0);

            var text = new InStoriesLabel();
            text.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
            text.SetBinding(Label.TextProperty, "Text");
            grid.Children.Add(text, 1, 1);

            var actions = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 16 };
            var date = new InStoriesLabel { FontSize = 12 };
            date.SetDynamicResource(Label.TextColorProperty, "GrayColor");
            date.SetBinding(Label.TextProperty, "DateText");
            actions.Children.Add(date);
            actions.Children.Add(CreateAction("zaradearteam_reply", "AnswerCommand"));
            actions.Children.Add(CreateAction("is_feed_report", "ReportCommentCommand"));
            grid.Children.Add(actions, 1, 2);

            Content = grid;
        }

        private Label CreateAction(string textKey, string commandName)
        {
            var label = new InStoriesLabelBold
            {
                FontSize = 12,
                Text = (string)new TranslateExtension { Text = textKey }.ProvideValue(null)
            };
            label.SetDynamicResource(Label.TextColorProperty, "GrayColor");
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ParentBindingContext." + commandName, source: this));
            // "." passes the row's whole item, so AnswerCommand and ReportCommentCommand receive
            // the comment itself.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            label.GestureRecognizers.Add(tap);
            return label;
        }
    }
}
