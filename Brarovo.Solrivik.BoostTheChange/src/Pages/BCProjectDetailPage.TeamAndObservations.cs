/*
 * Builds the team and inspired-observation sections of a project detail page in code, and handles
 * the taps that open an observation, scroll back to the top and switch the project title or
 * description between original and translated text. ShowTeam places members three to a row, each
 * member taking an avatar row plus a label row. ShowInspiredObservations places observation cards
 * two to a row. Both methods clear their grid before rebuilding it, so calling them again replaces
 * the layout. Each card stores its observation as the BindingContext of its tappable grids, which
 * is how the tap handlers find it from the sender. The two project translation handlers share the
 * isTranslatingProjectDetails flag, so while either one is running, a tap on either one does
 * nothing.
 */
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCProjectDetailPage : BCProjectDetailPageXaml
    {
        /// <summary>
        /// Uses translatedMembers when given and otherwise falls back to the project's own Members,
        /// so a null argument shows the untranslated team. The grid has three fixed columns, and
        /// every group of up to three members adds two rows: a square avatar row of height size and
        /// an auto-height row for the name and job labels.
        /// </summary>
        private void ShowTeam(List<BCTeamMember> translatedMembers = null)
        {
            // Removing children and both kinds of definitions first stops a repeated call from
            // appending new rows and cells after the previous layout.
            Team.Children.Clear();
            Team.RowDefinitions.Clear();
            Team.ColumnDefinitions.Clear();

            // Subtracts a fixed total of 126 from the screen width and splits the rest across
            // three columns with integer division. For example, a width of 375 gives 249 / 3 = 83,
            // and the remainder of the division is dropped.
            int size = (Globals.ScreenWidth - (16 + 16 + 15 + 15 + 48 + 16)) / 3;
            Team.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(size) });
            Team.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(size) });
            Team.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(size) });

            int index = 0;
            int fila = 0;
            int columnNumber = 0;
            // An empty member list adds no rows, which leaves the grid with only its three column
            // definitions.
            var teamMembers = translatedMembers ?? BindingContext.ProjectItem.Members;
            foreach (var member in teamMembers)
            {
                // The check runs before the counters advance, so members at index 0, 3, 6 and so
                // on each open a new row pair. For example, the fourth member (index 3) adds grid
                // rows 2 and 3.
                if (index % 3 == 0)
                {
                    Team.RowDefinitions.Add(new RowDefinition { Height = new GridLength(size) });
                    Team.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                }

                // CornerRadius of half the size turns the square frame into a circle. size / 2 is
                // integer division done before the float cast, so a size of 83 gives a radius of
                // 41.
                var shadowFrame = new Frame
                {                  
                    BorderColor = Color.FromHex(BindingContext.ProjectItem.SelectedCategory.Color),
                    BackgroundColor = Color.FromHex(BindingContext.ProjectItem.SelectedCategory.Color),
                    Opacity = 0.4,
                    HasShadow = false,
                    CornerRadius = (float)(size / 2),
                    WidthRequest = size,
                    HeightRequest = size
                };

                var icon = new InetIcon
                {
                    ThemeIsApplied = false,
                    WidthRequest = 48,
                    HeightRequest = 48,
                    Source = "ic_user_bc_white",
                    HorizontalOptions = LayoutOptions.Center
                };

                // The frame and the icon share one cell. The icon is added second, so it is drawn
                // over the translucent circle, and its center alignment keeps it in the middle of
                // the circle.
                Team.Children.Add(shadowFrame, columnNumber, fila);
                Team.Children.Add(icon, columnNumber, fila);

                // The name label, like the job label below it, has a fixed width of 89 and
                // centered text. Only the job label sets tail truncation.
                var labelName = new InetLabel()
                {
                    TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"],
                    FontFamily = Application.Current.Resources["NeueHelveticaforZaraLt"] as OnPlatform<string>,
                    FontSize = (int)Application.Current.Resources["14HelveticaSize"],
                    WidthRequest = 89,
                    Text = member.Name,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };

                var labelJob = new InetLabel()
                {
                    TextColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"],
                    FontFamily = Application.Current.Resources["NeueHelveticaforZaraLt"] as OnPlatform<string>,
                    FontSize = (int)Application.Current.Resources["14HelveticaSize"],
                    WidthRequest = 89,
                    Text = member.Job,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };

                var stackContent = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        labelName,
                        labelJob
                    }
                };

                // The labels go in the auto-height row directly under the avatar, which is why
                // each visual row of members uses two grid rows.
                Team.Children.Add(stackContent, columnNumber, fila + 1);

                // Both counters advance after the member is placed. When index reaches a multiple
                // of three, the column resets and fila moves down two rows. For example, after the
                // third member, index goes from 2 to 3, columnNumber wraps from 3 to 0 and fila
                // goes from 0 to 2.
                index++;
                columnNumber++;

                if (index % 3 == 0)
                {
                    columnNumber = 0;
                    fila += 2;
                }
            }
        }

        /// <summary>
        /// Lays out the observation cards in two equal star columns and adds one auto-height row
        /// for each pair of cards. Like ShowTeam, it clears the grid first so a rebuild replaces
        /// the old cards.
        /// </summary>
        private void ShowInspiredObservations()
        {
            Observations.Children.Clear();
            Observations.RowDefinitions.Clear();
            Observations.ColumnDefinitions.Clear();

            Observations.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            Observations.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            int index = 0;
            foreach (var observation in BindingContext.InspiredObservations.ObservationItems)
            {
                if (index % 2 == 0)
                {
                    Observations.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                }
                // This grid holds only the two overlapping background frames that form the card's
                // layered look. The card's content is a separate grid placed in the same cell
                // later.
                var grid = new Grid
                {
                    HeightRequest = 200
                };
               
                // frameBlack is offset 5 units from the top-left and frameColor 5 units from the
                // bottom-right, so the two frames overlap with a visible 5-unit step. Both are
                // (ScreenWidth - 113) / 2 wide, which gives 131 for a width of 375.
                var frameBlack = new Frame
                {
                    BorderColor = Color.FromHex(BindingContext.ProjectItem.SelectedCategory.Color),
                    HasShadow = false,
                    CornerRadius = 0,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    WidthRequest = (Globals.ScreenWidth - 113) / 2,
                    BackgroundColor = Color.FromHex(BindingContext.ProjectItem.SelectedCategory.BackgroundColor),
                    Margin = new Thickness (5,5,0,0),
                };

                var frameColor = new Frame
                {
                    BorderColor = Color.FromHex(BindingContext.ProjectItem.SelectedCategory.Color),
                    HasShadow = false,
                    CornerRadius = 0,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    WidthRequest = (Globals.ScreenWidth - 113) / 2,
                    BackgroundColor = Color.FromHex(BindingContext.ProjectItem.SelectedCategory.BackgroundColorSummary),
                    Margin = new Thickness(0, 0, 5, 5),
                };

                grid.Children.Add(frameBlack, 0, 0);
                grid.Children.Add(frameColor, 0, 0);
                // Setting the observation as BindingContext here is what lets
                // ObservationSummaryTapped recover it from the sender. The rows are a fixed
                // 20-unit category strip, a star row for the title and an auto row for the
                // metrics.
                Grid content = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(14, 18, 14, 22),
                    BindingContext = observation,
                    RowDefinitions =
                    {
                        new RowDefinition{Height = 20},
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                    }
                };
                // The tap handler is on the content grid, not on the background frames, so a tap
                // anywhere over the card's content opens the detail page.
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += ObservationSummaryTapped;
                content.GestureRecognizers.Add(tapGestureRecognizer);

                Grid categoryGrid = new Grid
                {
                    ColumnSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                    }
                };

                InetIcon subCategoryIcon = new InetIcon
                {
                    Margin = new Thickness(0, 2, 4, 0),
                    Source = "ic_star_filled_bc_black",
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 16,
                    WidthRequest = 16,
                    ThemeIsApplied = false
                };

                // The subcategory name is upper-cased and tail-truncated inside a transparent
                // frame with a black border. It sits in the second auto column after the star
                // icon.
                Frame subCategoryFrame = new Frame
                {                   
                    BorderColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"],
                    Padding = new Thickness(6, 4),
                    BackgroundColor = Color.Transparent,
                    HasShadow = false,
                    Margin = new Thickness(0, 0, 5, 0),
                    CornerRadius = 0,
                    Content = new StackLayout
                    {
                        Children = {
                            new InetLabel
                            {
                                TextColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"],
                                FontFamily = Application.Current.Resources["NeueHelveticaforZaraRoman"] as OnPlatform<string>,
                                FontSize = (int)Application.Current.Resources["9HelveticaSize"],
                                Text = observation.SubCategoryItem.Name.ToUpper(),
                                VerticalTextAlignment = TextAlignment.Center,
                                LineHeight = 1.14,
                                LineBreakMode = LineBreakMode.TailTruncation
                            }
                        }
                    }
                };

                categoryGrid.Children.Add(subCategoryIcon, 0, 0);
          
                categoryGrid.Children.Add(subCategoryFrame, 1, 0);

                // The original and translated titles share one cell and have opposite IsVisible
                // values based on TranslatedTitle, so only one of them shows. These values are
                // assigned, not bound, so they reflect TranslatedTitle only as it was when the
                // card was built.
                InetLabel titleObservationSummary = new InetLabel
                {
                    IsVisible = string.IsNullOrEmpty(observation.TranslatedTitle),
                    TextColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"],
                    FontFamily = Application.Current.Resources["NeueHelveticaforZaraMedium"] as OnPlatform<string>,
                    FontSize = (int)Application.Current.Resources["18HelveticaSize"],
                    Text = observation.Title,
                    LineHeight = 1.19,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(0, 8, 0, 0),
                    MaxLines = 4
                };

                InetLabel titleObservationSummaryTranslated = new InetLabel
                {
                    IsVisible = !string.IsNullOrEmpty(observation.TranslatedTitle),
                    TextColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"],
                    FontFamily = Application.Current.Resources["NeueHelveticaforZaraMedium"] as OnPlatform<string>,
                    FontSize = (int)Application.Current.Resources["18HelveticaSize"],
                    Text = observation.TranslatedTitle,
                    LineHeight = 1.19,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(0, 8, 0, 0),
                    MaxLines = 4
                };

                // Columns 0 to 3 are auto-sized for the two icon and count pairs. The star column
                // takes the remaining width, which pushes the translate control in the last auto
                // column to the right edge. EndAndExpand pins the whole metrics row to the bottom
                // of its cell.
                Grid metricsObservation = new Grid
                {
                    ColumnSpacing = 0,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 12, 0, 0),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                    }
                };
                InetIcon visitIcon = new InetIcon
                {
                    Margin = new Thickness(0, 2, 0, 0),
                    Source = "ic_observation_bc_black",
                    VerticalOptions = LayoutOptions.End,
                    HeightRequest = 16,
                    WidthRequest = 16,
                    ThemeIsApplied = false
                };

                InetLabel visitText = new InetLabel
                {
                    Margin = new Thickness(4, 4, 0, 0),
                    LineHeight = 0.85,
                    TextColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"],
                    FontSize = (int)Application.Current.Resources["11HelveticaSize"],
                    FontFamily = Application.Current.Resources["NeueHelveticaforZaraRoman"] as OnPlatform<string>,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Text = observation.GroupTag.ObservationsCount
                };

                InetIcon ideaIcon = new InetIcon
                {
                    Margin = new Thickness(6, 0, 0, 0),
                    Source = "ic_idea_bc_black",
                    VerticalOptions = LayoutOptions.End,
                    HeightRequest = 16,
                    WidthRequest = 16,
                    ThemeIsApplied = false
                };

                InetLabel ideaText = new InetLabel
                {
                    Margin = new Thickness(4, 4, 0, 0),
                    LineHeight = 0.85,
                    TextColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"],
                    FontSize = (int)Application.Current.Resources["11HelveticaSize"],
                    FontFamily = Application.Current.Resources["NeueHelveticaforZaraRoman"] as OnPlatform<string>,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Text = observation.GroupTag.IdeasCount
                };

                // The comment icon shows only when the observation has a response. ScaleX of -1
                // mirrors it horizontally, and it sits in the star column aligned to the end.
                var answerIcon = new InetIcon
                {
                    IsVisible = observation.HasResponse,       
                    Margin = new Thickness(4, 3, 1, -1),
                    Source = "ic_comment_bc_black",
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 16,
                    WidthRequest = 16,
                    ThemeIsApplied = false,
                    ScaleX = -1
                };

                // The translate control shows only for translatable observations. It carries the
                // observation as its BindingContext so TranslateObservationSummaryTapped can
                // identify which card was tapped.
                Grid translateGrid = new Grid
                {
                    IsVisible = observation.Translatable,
                    Padding = new Thickness(4, 0),
                    BindingContext = observation
                };

                // A new recognizer instance is created for the translate grid. The earlier one
                // stays attached to the content grid with its own handler.
                tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += TranslateObservationSummaryTapped;
                translateGrid.GestureRecognizers.Add(tapGestureRecognizer);

                InetIcon translateIcon = new InetIcon
                {
                    Margin = new Thickness(0, 0, -1, -4),
                    Source = "ic_translatable_bc_black",
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HeightRequest = 19,
                    WidthRequest = 19,
                    ThemeIsApplied = false
                };

                translateGrid.Children.Add(translateIcon, 0, 0);

                metricsObservation.Children.Add(visitIcon, 0, 0);
                metricsObservation.Children.Add(visitText, 1, 0);
                metricsObservation.Children.Add(ideaIcon, 2, 0);
                metricsObservation.Children.Add(ideaText, 3, 0);
                metricsObservation.Children.Add(answerIcon, 4, 0);
                metricsObservation.Children.Add(translateGrid, 5, 0);

                content.Children.Add(categoryGrid, 0, 0);
                content.Children.Add(titleObservationSummary, 0, 1);
                content.Children.Add(titleObservationSummaryTranslated, 0, 1);
                content.Children.Add(metricsObservation, 0, 2);

                // The background grid and the content grid go into the same cell, at column index
                // % 2 and row index / 2. Content is added second, so it draws above the frames.
                // For example, index 3 goes to column 1, row 1.
                Observations.Children.Add(grid, index % 2, index / 2);
                Observations.Children.Add(content, index % 2, index / 2);
                index++;
            }
        }

        /// <summary>
        /// Does nothing unless the sender is a Grid whose BindingContext is an
        /// ObservationSummaryItem. Otherwise it pushes the detail page with a view model built from
        /// that item and its HasGroup value.
        /// </summary>
        private void ObservationSummaryTapped(object sender, EventArgs e)
        {
            if ((sender as Grid)?.BindingContext is ObservationSummaryItem observationSummaryDetailItem)
            {
                this.Navigation.PushAsync(new BCObservationDetailPage(false)
                {
                    BindingContext = new BCObservationDetailViewModel(observationSummaryDetailItem, observationSummaryDetailItem.HasGroup)
                });
            }
        }

        /// <summary>
        /// Hides the arrow only after the animated scroll to the origin has finished.
        /// </summary>
        private async void ScrollToTopArrowClicked(object sender, EventArgs e)
        {
            await MainScrollView.ScrollToAsync(0, 0, true);
            this.ViewModel.ShowScrollToTopArrow = false;
        }

        /// <summary>
        /// Works as a toggle. If a translated title exists, setting it to null switches back to the
        /// original. Otherwise it fetches the "title" translation for the project's ContentId and
        /// stores it upper-cased. A null result leaves the title unchanged.
        /// </summary>
        private async void TranslateTitleProjectTapped(object sender, EventArgs e)
        {
            // Checking and setting the shared flag both happen before the first await, so a second
            // tap on either translation control is ignored until this one finishes.
            if (isTranslatingProjectDetails)
            {
                return;
            }

            try
            {
                isTranslatingProjectDetails = true;
                // The test is for null, not empty, so an empty translated title still counts as
                // translated and is cleared on the next tap.
                if (BindingContext.ProjectItem.TranslatedTitle != null)
                {
                    BindingContext.ProjectItem.TranslatedTitle = null;
                    return;
                }

                var translation = await BindingContext.GetTranslation(BindingContext.ProjectItem.ContentId, "title");
                if (translation != null)
                {
                    BindingContext.ProjectItem.TranslatedTitle = translation.ToUpper();
                }
            }
            catch (Exception)
            {
                // A failed request leaves the text it could not load as it was.
            }
            finally
            {
                // The finally block runs on every path, including the early toggle-back return and
                // a swallowed exception. The flag therefore stays set for another half second,
                // which ignores repeated taps.
                await Task.Delay(500);
                isTranslatingProjectDetails = false;
            }
        }

        /// <summary>
        /// Follows the same toggle, shared flag and 500 ms release as the title handler, but
        /// fetches the "description" translation and stores it without changing its case.
        /// </summary>
        private async void TranslateDescriptionProjectTapped(object sender, EventArgs e)
        {
            if (isTranslatingProjectDetails)
            {
                return;
            }

            try
            {
                isTranslatingProjectDetails = true;
                // Clearing a non-null translation restores the original description and returns
                // through the finally block without a request.
                if (BindingContext.ProjectItem.TranslatedDescription != null)
                {
                    BindingContext.ProjectItem.TranslatedDescription = null;
                    return;
                }

                var translation = await BindingContext.GetTranslation(BindingContext.ProjectItem.ContentId, "description");
                if (translation != null)
                {                    
                    BindingContext.ProjectItem.TranslatedDescription = translation;
                }                
            }
            catch (Exception)
            {
                // A failed request leaves the text it could not load as it was.
            }
            finally
            {
                await Task.Delay(500);
                isTranslatingProjectDetails = false;
            }
        }
    }
}
