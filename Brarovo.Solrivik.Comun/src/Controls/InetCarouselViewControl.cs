/*
 * Adds two bindable properties to CarouselViewControl: a command tied to reaching a load-more
 * position, and an int offset for that position that defaults to 0. Nothing in this class reads
 * either property or runs the command.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetCarouselViewControl : CarouselViewControl
    {
        /// <summary>
        /// Both properties default to OneWayToSource, so a binding without an explicit mode copies
        /// the control's value to the source instead of reading the source.
        /// </summary>
        public static readonly BindableProperty PositionToLoadMoreItemsReachedCommandProperty = BindableProperty.Create(
            nameof(PositionToLoadMoreItemsReachedCommand), 
            typeof(ICommand), 
            typeof(InetCarouselViewControl), 
            default(ICommand),
            BindingMode.OneWayToSource);

        public static readonly BindableProperty PositionOffsetToLoadMoreItemsProperty = BindableProperty.Create(
            nameof(PositionOffsetToLoadMoreItems), 
            typeof(int), 
            typeof(InetCarouselViewControl), 
            0,
            BindingMode.OneWayToSource);

        public int PositionOffsetToLoadMoreItems 
        {
            get { return (int)GetValue(PositionOffsetToLoadMoreItemsProperty); }
            set { SetValue(PositionOffsetToLoadMoreItemsProperty, value); }
        }

        public ICommand PositionToLoadMoreItemsReachedCommand
        {
            get { return (ICommand)GetValue(PositionToLoadMoreItemsReachedCommandProperty); }
            set { SetValue(PositionToLoadMoreItemsReachedCommandProperty, value); }
        }

    }
}
