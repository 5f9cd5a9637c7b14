using System;
using System.Collections.Generic;
using System.Windows.Input;
using FFImageLoading.Forms;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Constans;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Entities;
using Brarovo.Solrivik.Comun.Entities.Model;
using Brarovo.Solrivik.Comun.Utils.EventTrigger.Pagina;
using PanCardView;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCIdeaDetailCarouselView :ContentView
    {
        //*************************************************************************
        //*
        //* ATENCION!!! Esta "minivista" se construye como un control
        //* pero realmente no lo es. Es una vista embebida en un control.
        //*
        //* Si se quiere usar como un control lo que se deebria hacer
        //* es debilitar los métodos creando eventos publicos y cogiendo
        //* la parte en la página que la ha invocado.
        //*
        //*************************************************************************

        public List<Idea> Ideas { get; set; }
        public List<Paso> Steps { get; set; }
        public Retos Retos;
        public string Toast { get; set; }

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled),
            typeof(bool), typeof(BCIdeaDetailCarouselView), true);

        public bool IsEnabled
        {
            get => (bool) GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        public static readonly BindableProperty CalificaCommandProperty = BindableProperty.Create(
            nameof(CalificaCommand), typeof(ICommand), typeof(BCIdeaDetailCarouselView));

        public ICommand CalificaCommand
        {
            get { return (ICommand) GetValue(CalificaCommandProperty); }
            set { SetValue(CalificaCommandProperty, value); }
        }

        public BCIdeaDetailCarouselView()
        {
            InitializeComponent();
            // Starts enabled. Califica turns it off once a rating is stored.
            IsEnabled = true;
            //Debe mostrar en gris por tanto lo seteo habilitado
            StackStarGrey.IsEnabled = true;

            CardController.ItemChangeCommand = new Command(() =>
            {
                try
                {
                    // Tells the view model which card is now showing. Errors are logged and
                    // swallowed so a swipe never fails.
                    MessagingCenter.Instance.Send<object, int>(this, PPPCrearEvaluarViewModel.ChangeSlide, CardController.Position);
                }
                catch (Exception e)
                {
                    //ignore
                    ManageException.LogExceptionAppCenter(e);
                }
            });
        }

        /// <summary>
        /// Limpiar las variables cuando de sale de la página
        /// </summary>
        public void Disappearing()
        {
            // Drops the ideas and the change command so the carousel stops sending ChangeSlide
            // after the page is left.
            Ideas = null;
            CardController.ItemsSource = null;
            CardController.ItemChangeCommand = null;
        }

        public void Califica(ICommand cal)
        {
            //Cuando cambio de pestaña en el control de imagen u addimage le paso tb comando que llama a este comando y le fuerza que sea del mismo paso que el seleccionado
            var paso = Steps.Find(f => f.Done);

            // Only the card at the carousel position is rated, against the first step marked Done.
            // If the position matches no idea, nothing is stored, but IsEnabled still becomes
            // false.
            for (int i = 0; i < Ideas.Count; i++)
            {
                //Si cambio de slider solo valoro el slider actual
                if (i != CardController.Position)
                    continue;

                // Rates a serialized copy, so the idea in Ideas is never changed by rating.
                var copyIdea = SerializaCopy<Idea>.SerializeObject(Ideas[i]);

                //Si en un step he grabado cambios al salir del écono sobreescribo la copia que he hecho con el id
                var copiaBorrador = paso?.Ideas.Find(f => f.IdeaBase == Ideas[i].Id);
                // A draft already saved in the step for this idea wins over the fresh copy, so
                // earlier edits in that step are kept.
                if (copiaBorrador != null)
                    copyIdea = copiaBorrador;

                try
                {
                    // Strips the "StateStar" prefix from the star position and stores the rest as
                    // the rating, so "StateStar4" becomes 4. A missing step or key or a
                    // non-numeric value is caught and logged, and the copy keeps its previous
                    // rating.
                    copyIdea.Calificaciones[paso.Nombre].Value = (uint) Int32.Parse(StackStarGrey.Position.Replace("StateStar", ""));
                }
                catch (Exception e)
                {
                    //ignore
                    ManageException.LogExceptionAppCenter(e);
                }

                if (paso == null)
                    continue;

                //Si he creado o he cogido una copia me la traigo y grabo las calificaciones
                if (paso.Ideas.Find(f => f.IdeaBase == copyIdea.IdeaBase) == null)
                    paso.Ideas.Add(copyIdea);
                else //si ya existia me guarda solo las calificaciones
                    paso.Ideas.Find(f => f.IdeaBase == copyIdea.IdeaBase).Calificaciones[paso.Nombre] = copyIdea.Calificaciones[paso.Nombre];
            }

            //desactivo a false la propiedad is enable
            IsEnabled = false;
        }

        /// <summary>
        /// Fixed 32-unit left and right margin with no vertical margin.
        /// </summary>
        private Thickness GetThickness()
        {
            double marginLeft;
            double marginRight;

            marginLeft = 32D;
            marginRight = 32D;

            return new Thickness(marginLeft, 0D, marginRight, 0D);
        }

        /// <summary>
        /// Plantilla de cada reto: icono y título enumerado, visible solo si está marcado
        /// </summary>
        private DataTemplate CreateGoalTemplate()
        {
            // The factory runs once per goal, so each row gets its own views and bindings.
            return new DataTemplate(() =>
            {
                var stack = new StackLayout
                {
                    Spacing = 0D,
                    Orientation = StackOrientation.Horizontal
                };
                // Each goal row shows only while its IsChecked is true.
                stack.SetBinding(VisualElement.IsVisibleProperty, "IsChecked");

                var icono = new CachedImage
                {
                    HeightRequest = 32D,
                    WidthRequest = 32D,
                    Margin = new Thickness(0D, 8D, 4D, 0D)
                };
                Grid.SetColumn(icono, 0);
                icono.SetBinding(CachedImage.SourceProperty, "GoalIcon");
                stack.Children.Add(icono);

                var titulo = new InetLabel
                {
                    Margin = new Thickness(4D, 8D, 0D, 0D),
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = (Color) Application.Current.Resources["ColorWhiteBoostTheChange"],
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(titulo, 1);
                titulo.SetBinding(Label.TextProperty, "EnumeratedTitle");
                titulo.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
                titulo.SetDynamicResource(Label.FontSizeProperty, "13HelveticaSize");
                stack.Children.Add(titulo);

                return stack;
            });
        }
    }
}
