/*
 * Draws a five-star rating from the Rating bindable property and lets taps change it. When Rating
 * changes, its callback calls UpdateRating, which gives each of the five star images either the
 * solid or the outline picture. The tap recognizers are added only once, the first time
 * RatingChangedCommand is set to a non-null value. A tap then goes through
 * ExecuteRatingChangedCommand, which stores the new Rating (redrawing the stars) and passes it to
 * the bound command.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatingView : Grid
    {
        #region Private static variables
        /// <summary>
        /// Outline picture for unfilled stars; withStarImage is the solid one for filled stars.
        /// </summary>
        private static readonly string withoutStarImage = "ic_star.png";
        private static readonly string withStarImage = "ic_star_solid.png";
        #endregion

        #region RatingChangedCommand property
        public ICommand RatingChangedCommand
        {
            get => (ICommand)GetValue(RatingChangedCommandProperty);
            set => SetValue(RatingChangedCommandProperty, value);
        }

        /// <summary>
        /// Its property-changed callback is what adds the star tap gestures, so a view whose
        /// command is never bound stays read-only.
        /// </summary>
        public static readonly BindableProperty RatingChangedCommandProperty =
        BindableProperty.Create(
            "RatingChangedCommand",
            typeof(ICommand),
            typeof(RatingView),
            default(ICommand),
            BindingMode.OneWay,
            null,
            OnRatingChangedCommandChanged,
            null,
            null,
            null);

        static void OnRatingChangedCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as RatingView;
            // Only a non-null command adds gestures. Setting the command back to null or to
            // another command does not remove or add recognizers; taps read the current command
            // when they run.
            if (view != null && newValue != null && !view.tapGesturesAdded)
            {
                view.tapGesturesAdded = true;
                view.AddTapGestures();
            }
        }

        /// <summary>
        /// Guards AddTapGestures so that replacing the command does not stack a second set of
        /// recognizers on each star.
        /// </summary>
        private bool tapGesturesAdded;
        #endregion

        #region Rating Property
        public int Rating
        {
            get => (int)GetValue(RatingProperty);
            set => SetValue(RatingProperty, value);
        }

        /// <summary>
        /// Defaults to -1. That value, like anything outside 0 to 5, matches no case in
        /// UpdateRating, so the images keep their current sources.
        /// </summary>
        public static readonly BindableProperty RatingProperty =
        BindableProperty.Create("Rating",
                                typeof(int),
                                typeof(RatingView),
                                -1,
                                BindingMode.OneWay,
                                null,
                                OnRatingChanged,
                                null,
                                null,
                                null);
        /// <summary>
        /// Runs only when the stored value actually changes, so assigning the current rating again
        /// does not redraw.
        /// </summary>
        static void OnRatingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as RatingView;
            if (view != null)
            {
                view.UpdateRating();
            }
        }
        #endregion

        #region Constructor
        public RatingView()
        {
            InitializeComponent();
        }
        #endregion

        #region UpdateRating Method
        /// <summary>
        /// Filled stars count up from the first. For example, Rating 3 makes StartImage1 to
        /// StartImage3 solid and StartImage4 and StartImage5 outlined.
        /// </summary>
        void UpdateRating()
        {
            // There is no default branch. A negative rating or one above 5 leaves the previous
            // picture on screen instead of clamping.
            switch (Rating)
            {
                case 0:
                    {
                        StartImage1.Source = withoutStarImage;
                        StartImage2.Source = withoutStarImage;
                        StartImage3.Source = withoutStarImage;
                        StartImage4.Source = withoutStarImage;
                        StartImage5.Source = withoutStarImage;

                        break;
                    }
                case 1:
                    {
                        StartImage1.Source = withStarImage;
                        StartImage2.Source = withoutStarImage;
                        StartImage3.Source = withoutStarImage;
                        StartImage4.Source = withoutStarImage;
                        StartImage5.Source = withoutStarImage;

                        break;
                    }
                case 2:
                    {
                        StartImage1.Source = withStarImage;
                        StartImage2.Source = withStarImage;
                        StartImage3.Source = withoutStarImage;
                        StartImage4.Source = withoutStarImage;
                        StartImage5.Source = withoutStarImage;

                        break;
                    }
                case 3:
                    {
                        StartImage1.Source = withStarImage;
                        StartImage2.Source = withStarImage;
                        StartImage3.Source = withStarImage;
                        StartImage4.Source = withoutStarImage;
                        StartImage5.Source = withoutStarImage;

                        break;
                    }
                case 4:
                    {
                        StartImage1.Source = withStarImage;
                        StartImage2.Source = withStarImage;
                        StartImage3.Source = withStarImage;
                        StartImage4.Source = withStarImage;
                        StartImage5.Source = withoutStarImage;

                        break;
                    }
                case 5:
                    {
                        StartImage1.Source = withStarImage;
                        StartImage2.Source = withStarImage;
                        StartImage3.Source = withStarImage;
                        StartImage4.Source = withStarImage;
                        StartImage5.Source = withStarImage;

                        break;
                    }
            }
        }
        #endregion

        #region AddTapGestures
        /// <summary>
        /// Each star's lambda captures a fixed rating from 1 to 5 equal to its position, so tapping
        /// the fourth star always reports 4.
        /// </summary>
        void AddTapGestures()
        {
            StartImage1.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ExecuteRatingChangedCommand(1);
                })
            });

            StartImage2.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ExecuteRatingChangedCommand(2);
                })
            });

            StartImage3.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ExecuteRatingChangedCommand(3);
                })
            });

            StartImage4.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ExecuteRatingChangedCommand(4);
                })
            });

            StartImage5.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() =>
                {
                    ExecuteRatingChangedCommand(5);
                })
            });
        }
        #endregion

        #region ExecuteRatingChangedCommand
        /// <summary>
        /// Sets Rating before calling the command, so the stars are redrawn and the property holds
        /// the new value by the time the command runs.
        /// </summary>
        void ExecuteRatingChangedCommand(int newRating)
        {
            Rating = newRating;
            // Checks for null because the command can be cleared after the gestures were added.
            // CanExecute gets the same value as Execute. Tapping the star that is already selected
            // still runs the command, even though the images do not change.
            if (RatingChangedCommand != null && RatingChangedCommand.CanExecute(Rating))
            {
                RatingChangedCommand.Execute(Rating);
            }
        }
        #endregion
    }
}
