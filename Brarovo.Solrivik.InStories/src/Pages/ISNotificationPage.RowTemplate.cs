/*
 * Builds in code the visual tree for one notification row and returns its root. The root is a
 * two-column swipe grid: column 0 holds a content grid with the avatar, name and description, a
 * feed thumbnail or a follow/accept button, and an arrow; column 1 holds a hidden delete cell. A
 * separator sits along the bottom. Row elements bind to properties of the row's own binding
 * context, while swipe handlers, commands and resources come from the object held in root. Data
 * triggers on ShowDeleteButton shrink the avatar, widen the text and reveal the delete cell.
 */
#pragma warning disable RECS0108 // Warns about static fields in generic types
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{  	
	/// <summary>
	/// Is notification page.
	/// </summary>    
	public partial class ISNotificationPage : ISNotificationPageXaml
	{
		private sealed partial class NotificationRowTemplate
		{
			/// <summary>
			/// Each call creates a fresh set of elements and returns the swipe grid as the row's
			/// content, so no two rows share a view instance. All elements are instantiated first,
			/// then configured and attached.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var swipeGrid = new Brarovo.Solrivik.Comun.Controls.SwipeGestureGrid();
				var contentGrid = new Grid();
				var avatarImage = new FFImageLoading.Forms.CachedImage();
				var textStack = new StackLayout();
				var nameLabel = new Brarovo.Solrivik.Comun.Controls.InetLabel();
				var descriptionLabel = new Brarovo.Solrivik.Comun.Controls.InetLabel();
				var feedImage = new FFImageLoading.Forms.CachedImage();
				var followGrid = new Grid();
				var followButton = new Brarovo.Solrivik.Comun.Controls.InStoriesButton();
				var nextImage = new FFImageLoading.Forms.CachedImage();
				var deleteGrid = new Grid();
				var deleteTap = new TapGestureRecognizer();
				var trashImage = new FFImageLoading.Forms.CachedImage();
				var separator = new BoxView();

				// A separate name scope per call keeps the names Name and Description local to
				// this row, so repeated rows do not collide when registering them. StyleId is
				// filled only when it is still null.
				var nameScope = new Xamarin.Forms.Internals.NameScope();
				Xamarin.Forms.Internals.NameScope.SetNameScope(swipeGrid, nameScope);
				((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Name", nameLabel);
				if (nameLabel.StyleId == null)
				{
					nameLabel.StyleId = "Name";
				}
				((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Description", descriptionLabel);
				if (descriptionLabel.StyleId == null)
				{
					descriptionLabel.StyleId = "Description";
				}

				// Every row subscribes to the same two handlers on root, so swipe handling runs
				// there rather than per item.
				swipeGrid.SwipeLeft += root.OnSwipeLeft;
				swipeGrid.SwipeRight += root.OnSwipeRight;
				// The source is root and the path starts with BindingContext, so the command is
				// read from root's binding context, not from the row's notification item. The
				// follow and dismiss commands below use the same pattern.
				swipeGrid.SetBinding(Brarovo.Solrivik.Comun.Controls.SwipeGestureGrid.TappedCommandProperty, new Binding("BindingContext.NotificationTappedCommand", source: root));
				// The star column holds the content. The auto column holds the delete cell and
				// takes no width while that cell is hidden.
				swipeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				swipeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				swipeGrid.ColumnSpacing = 0d;
				swipeGrid.RowSpacing = 0d;

				Grid.SetColumn(contentGrid, 0);
				contentGrid.RowSpacing = 0d;
				contentGrid.ColumnSpacing = 16d;
				contentGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
				contentGrid.Padding = new Thickness(24d, 8d);
				// Four columns: 40 for the avatar, star for the text, 64 for the thumbnail or
				// button, and 12 for the arrow. Each gap adds 16 of spacing.
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40d) });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(64d) });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12d) });

				Grid.SetColumn(avatarImage, 0);
				avatarImage.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));
				avatarImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Author.Photo"));
				avatarImage.ErrorPlaceholder = ImageSource.FromFile("icon_not_inet.png");
				avatarImage.RetryCount = 0;
				avatarImage.HorizontalOptions = LayoutOptions.Start;
				avatarImage.VerticalOptions = LayoutOptions.Center;
				avatarImage.WidthRequest = 40d;
				avatarImage.HeightRequest = 40d;
				avatarImage.DownsampleWidth = 60d;
				avatarImage.DownsampleUseDipUnits = true;
				avatarImage.Aspect = Aspect.AspectFill;
				avatarImage.SetBinding(FFImageLoading.Forms.CachedImage.TransformationsProperty, new Binding("ApplyTransformations", converter: (IValueConverter)FindResource("CircleTransformationConverter")));
				// While ShowDeleteButton matches, the setter below drops the avatar's width
				// request to 0, freeing room for the text.
				var avatarDeleteTrigger = new DataTrigger(typeof(FFImageLoading.Forms.CachedImage))
				{
					Binding = new Binding("ShowDeleteButton"),
					Value = "true"
				};
				avatarDeleteTrigger.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 0d });
				avatarImage.Triggers.Add(avatarDeleteTrigger);
				contentGrid.Children.Add(avatarImage);

				Grid.SetColumn(textStack, 1);
				textStack.VerticalOptions = LayoutOptions.CenterAndExpand;
				textStack.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));
				var textDeleteTrigger = new DataTrigger(typeof(StackLayout))
				{
					Binding = new Binding("ShowDeleteButton"),
					Value = "true"
				};
				// While deleting, the text moves to column 0 and spans two columns, so it covers
				// the avatar column plus the star column.
				textDeleteTrigger.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 0 });
				textDeleteTrigger.Setters.Add(new Setter { Property = Grid.ColumnSpanProperty, Value = 2 });
				textStack.Triggers.Add(textDeleteTrigger);

				// The full name passes through StringCaseConverter with parameter "c" before
				// display.
				nameLabel.SetBinding(Label.TextProperty, new Binding("Author.FullName", converter: (IValueConverter)FindResource("StringCaseConverter"), converterParameter: "c"));
				nameLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryColor");
				nameLabel.HorizontalOptions = LayoutOptions.Start;
				nameLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskBold");
				nameLabel.SetDynamicResource(Label.FontSizeProperty, "16MonumentGroteskSize");
				textStack.Children.Add(nameLabel);

				descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
				descriptionLabel.HorizontalOptions = LayoutOptions.Start;
				descriptionLabel.SetDynamicResource(Label.FontFamilyProperty, "ABCMonumentGroteskLight");
				descriptionLabel.SetDynamicResource(Label.FontSizeProperty, "13MonumentGroteskSize");
				// Unlike the dynamic resources around it, this colour is looked up once when the
				// row is built and does not follow later changes to the resource. The cast fails
				// if the resource is not a Color.
				descriptionLabel.TextColor = (Color)FindResource("ColorGrayInStories");
				textStack.Children.Add(descriptionLabel);
				contentGrid.Children.Add(textStack);

				// The feed image and the follow grid share column 2. The first binds IsVisible to
				// IsFeedNotification and the second to its inverse, so one or the other is shown.
				Grid.SetColumn(feedImage, 2);
				feedImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFeedNotification"));
				feedImage.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));
				feedImage.VerticalOptions = LayoutOptions.CenterAndExpand;
				feedImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
				feedImage.WidthRequest = 30d;
				feedImage.HeightRequest = 30d;
				feedImage.RetryCount = 0;
				feedImage.Aspect = Aspect.AspectFill;
				feedImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("FeedItem.ThumbnailItem.Small"));
				feedImage.DownsampleToViewSize = true;
				contentGrid.Children.Add(feedImage);

				Grid.SetColumn(followGrid, 2);
				followGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32d) });
				followGrid.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));
				followGrid.VerticalOptions = LayoutOptions.Center;
				followGrid.HorizontalOptions = LayoutOptions.End;
				followGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFeedNotification", converter: (IValueConverter)FindResource("InverseBooleanConverter")));

				followButton.CornerRadius = 4;
				// The button is enabled only while the item's Read is true. The command parameter
				// "." passes the row's item itself.
				followButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("Read"));
				// Hidden by default. Only the IsValidateButton or IsFollowButton triggers below
				// make it visible, each also supplying its own translated caption.
				followButton.IsVisible = false;
				followButton.SetDynamicResource(Button.FontFamilyProperty, "ABCMonumentGroteskBold");
				followButton.SetDynamicResource(Button.FontSizeProperty, "12MonumentGroteskSize");
				followButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.FollowCommand", source: root));
				followButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

				var validateTrigger = new DataTrigger(typeof(Brarovo.Solrivik.Comun.Controls.InStoriesButton))
				{
					Binding = new Binding("IsValidateButton"),
					Value = "True"
				};
				validateTrigger.Setters.Add(new Setter { Property = Button.TextProperty, Value = Translate("accept") });
				validateTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
				followButton.Triggers.Add(validateTrigger);

				var followTrigger = new DataTrigger(typeof(Brarovo.Solrivik.Comun.Controls.InStoriesButton))
				{
					Binding = new Binding("IsFollowButton"),
					Value = "True"
				};
				followTrigger.Setters.Add(new Setter { Property = Button.TextProperty, Value = Translate("is_profile_follow_button") });
				followTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
				followButton.Triggers.Add(followTrigger);

				followGrid.Children.Add(followButton);
				contentGrid.Children.Add(followGrid);

				// The arrow is fixed at 12 high in the narrow last column. It fades together with
				// the other content through the Opacity binding.
				Grid.SetColumn(nextImage, 3);
				nextImage.HorizontalOptions = LayoutOptions.End;
				nextImage.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));
				nextImage.Source = ImageSource.FromFile("ic_next_black");
				nextImage.HeightRequest = 12d;
				contentGrid.Children.Add(nextImage);
				swipeGrid.Children.Add(contentGrid);

				// The delete cell is red, 50 wide and hidden until ShowDeleteButton matches.
				// Tapping it runs DismissNotificationCommand from root's context, with the row
				// item as parameter.
				Grid.SetColumn(deleteGrid, 1);
				deleteGrid.IsVisible = false;
				deleteGrid.BackgroundColor = Color.Red;
				deleteGrid.WidthRequest = 50d;
				deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DismissNotificationCommand", source: root));
				deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				deleteGrid.GestureRecognizers.Add(deleteTap);
				var deleteVisibleTrigger = new DataTrigger(typeof(Grid))
				{
					Binding = new Binding("ShowDeleteButton"),
					Value = "true"
				};
				deleteVisibleTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
				deleteGrid.Triggers.Add(deleteVisibleTrigger);

				trashImage.VerticalOptions = LayoutOptions.CenterAndExpand;
				trashImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
				trashImage.WidthRequest = 25d;
				trashImage.Source = ImageSource.FromFile("ic_trash_white");
				trashImage.DownsampleToViewSize = true;
				deleteGrid.Children.Add(trashImage);
				swipeGrid.Children.Add(deleteGrid);

				// No column is set, so the separator stays in column 0 with span 1. It spans only
				// the content area, pinned to the bottom at 1 unit high.
				separator.VerticalOptions = LayoutOptions.End;
				separator.HorizontalOptions = LayoutOptions.FillAndExpand;
				separator.HeightRequest = 1d;
				separator.SetDynamicResource(BoxView.ColorProperty, "ColorGrayLight");
				swipeGrid.Children.Add(separator);

				return swipeGrid;
			}

			/// <summary>
			/// Looks in root's own resources first, guarding against a null dictionary, then falls
			/// back to the application resources. That indexer throws when the key is in neither
			/// place, so a missing converter or colour fails while the row is being built.
			/// </summary>
			private object FindResource(string key)
			{
				if (root.Resources != null && root.Resources.TryGetValue(key, out object value))
				{
					return value;
				}
				return Application.Current.Resources[key];
			}

			/// <summary>
			/// Builds a translation markup extension for the key and evaluates it directly with a
			/// null service provider. The result becomes the setter value for the button caption.
			/// </summary>
			private static object Translate(string text)
			{
				var translation = new Brarovo.Solrivik.Comun.Localization.TranslateExtension { Text = text };
				return translation.ProvideValue(null);
			}
		}
	}
}
