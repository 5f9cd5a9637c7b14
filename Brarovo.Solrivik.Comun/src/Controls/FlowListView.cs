using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using FFImageLoading;

using Brarovo.Solrivik.Comun.Utils;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Raises FlowLastItemAppearingCommand through the FlowItemAppearingCommand assigned in the
    /// constructor. Assigning or binding FlowItemAppearingCommand elsewhere replaces that handler,
    /// and the last-item command then stops firing.
    /// </summary>
    public class FlowListView : DLToolkit.Forms.Controls.FlowListView
    {
        public static readonly BindableProperty LinkActionProperty =
           BindableProperty.Create("LinkAction", typeof(Action<double>), typeof(FlowListView), null);
        public Action<double> LinkAction
        {
            get { return (Action<double>)GetValue(LinkActionProperty); }
            set { SetValue(LinkActionProperty, value); }
        }

        /// <summary>
        /// Comando a ejecutar cuando el usuario navega a la última celda visible. 
        /// 
        /// Se ejecuta justo en el momento en el que la última celda es visible por el comportamiento de la propiedad Flows.Controls.FlowListView.FlowItemAppearingCommand.
        /// <para>
        ///<para>An ICommand to execute when the user navigates to the last visible cell.</para> 
        ///<para>It executes right when the last cell is visible because of the behavior of Flows.Controls.FlowListView.FlowItemAppearingCommand property.</para>
        /// </para>
        /// </summary>
        public static readonly BindableProperty FlowLastItemAppearingCommandProperty = BindableProperty.Create("FlowLastItemAppearingCommand", typeof(ICommand), typeof(FlowListView), default(ICommand));

        public ICommand FlowLastItemAppearingCommand
        {
            get { return (ICommand)GetValue(FlowLastItemAppearingCommandProperty); }
            set { SetValue(FlowLastItemAppearingCommandProperty, value); }
        }

        // -1 means it is only raised for the last item
        public static readonly BindableProperty FlowLastItemAppearingOffsetProperty = BindableProperty.Create(
                       nameof(FlowLastItemAppearingOffset), typeof(int), typeof(FlowListView), -1);

        public int FlowLastItemAppearingOffset
        {
            get { return (int)GetValue(FlowLastItemAppearingOffsetProperty); }
            set { SetValue(FlowLastItemAppearingOffsetProperty, value); }
        }

        /// <summary>
        /// Usar en iOS para evitar que sea invocado el comportamiento del command External.Controls.FlowListView.FlowLastItemAppearingCommand varias veces en FlowListViews con unevenRows y con un estructura contenida en un ScrollView.
        /// <br />
        /// Use on iOS to prevent the invocation of the FlowLastItemAppearingCommand behavior many times on FlowListViews with unevenRows and a structure contained in a ScrollView.
        /// </summary>
        public bool FixFlowLastItemAppearingCommandOnIOS
        {
            get;
            set;
        }

        /// <summary>
        /// Si está a true, cuando esté haciendo scroll esta lista, otras imágenes (Observadas con FFImageLoading) no se descargarán hasta que no se termine el scroll.
        /// Instalar el paquete Brarovo.Solrivik.XamarinBase.Base.Helpers.PauseImageLoading para que funcione.
        /// <br />
        /// If it's true, when it's scrolling this list, other images (Observed with the package FFImageLoading) wont be downloaded until the scroll is not finished.
        /// Install the package Brarovo.Solrivik.XamarinBase.Base.Helpers.PauseImageLoading to work.
        /// </summary>
        public bool PauseImageLoadingWhenScrollingInAndroid
        {
            get;
            set;
        }

        public bool PauseImageLoadingWhenScrolling { get; set; }

        /// <summary>
        /// A sideways swipe goes back to the previous page unless this is false (the platform renderer reads it).
        /// </summary>
        public bool SwipeToBackEnabled { get; set; } = true;

        // Helper para llamar a PauseImageLoadingWhenScrollingInAndroid
        public void OnScrollStateChanged(ScrollState scrollState)
        {
            // ImageService.Instance is shared, so the pause applies to every FFImageLoading
            // request, not only this list's images.
            if (!PauseImageLoadingWhenScrollingInAndroid)
            {
                return;
            }
            // Only Fling pauses and only Idle resumes; any other state leaves the current pause as
            // it is.
            switch (scrollState)
            {
                case ScrollState.Fling:
                    ImageService.Instance.SetPauseWork(true);
                    break;
                case ScrollState.Idle:
                    ImageService.Instance.SetPauseWork(false);
                    break;
                default:
                    break;
            }
        }

        public void OnDisappearing()
        {
            // Resumes loading in case the list goes away while paused. With the flag false neither
            // method resumes work, so change it only while not scrolling.
            if (PauseImageLoadingWhenScrollingInAndroid)
            {
                ImageService.Instance.SetPauseWork(false);
            }
        }

        //Si es verdadero no entrará en el comportamiento de scroll de las listas: Son ingnorados los swipes
        public bool DisableParentInteractionOnAndroid
        {
            get;
            set;
        } = false;

        //Si es falso no entrará en el comportamiento de scroll de las listas.
        public bool ScrollEnabled
        {
            get;
            set;
        } = true;

        private int lastItemAppearingCommandRaiseAttempts;

        public FlowListView()
        {
            // The string must equal the resolution group and effect name registered on each
            // platform.
            Effects.Add(Effect.Resolve("Brarovo.Solrivik.ScrollEnabledEffect"));
            FlowItemAppearingCommand = new Command<object>(value =>
            {
                // IsLastItem must stay first. Because && short-circuits, the counter in
                // LastItemCommandCanBeRaised only grows for qualifying items. Moved earlier, every
                // appearing cell would count and use up the one skipped attempt.
                if (IsLastItem(value) && LastItemCommandCanBeRaised() && FlowLastItemAppearingCommand != null && FlowLastItemAppearingCommand.CanExecute(value))
                {
                    FlowLastItemAppearingCommand.Execute(value);
                }
            });
        }

        /// <summary>
        /// It will return true if the value passed is the last item or inside the bounds specified by the FlowListView.FlowLastItemAppearingOffset property
        /// See FlowListView.FlowLastItemAppearingOffset for information regarding behavior
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool IsLastItem(object value)
        {
            if (FlowItemsSource == null || FlowItemsSource.Count == 0)
            {
                return false;
            }

            // With -1 the match is reference equality against the last item. Otherwise exactly one
            // position matches: with 10 items and offset 3, IndexOf(value) + 1 must equal 7, so
            // only the item at index 6 triggers.
            return FlowLastItemAppearingOffset == -1
                ? FlowItemsSource.Cast<object>().LastOrDefault() == value
                : FlowItemsSource.Count - FlowLastItemAppearingOffset == FlowItemsSource.Cast<object>().IndexOf(value) + 1;
        }

        private bool LastItemCommandCanBeRaised()
        {
            // Counts qualifying appearances since FlowItemsSource was last assigned. On iOS, with
            // HasUnevenRows and the fix flag both true, the first one is swallowed and only the
            // second and later ones pass.
            lastItemAppearingCommandRaiseAttempts++;
            return Device.RuntimePlatform != "iOS" || !HasUnevenRows || !FixFlowLastItemAppearingCommandOnIOS || lastItemAppearingCommandRaiseAttempts > 1;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == DLToolkit.Forms.Controls.FlowListView.FlowItemsSourceProperty.PropertyName)
            {
                // Only assigning a new FlowItemsSource reaches this; adding items to the same
                // collection does not reset the count.
                lastItemAppearingCommandRaiseAttempts = 0;
            }
        }
    }
}
