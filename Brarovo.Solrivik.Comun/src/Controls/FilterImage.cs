using System.Windows.Input;
using Brarovo.Solrivik.Comun.Enums;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Shows OriginalSource with a photo filter applied. The platform renderer applies Filter, puts
    /// the filtered image in FilterSource and hands out SelectFilterCommand (its parameter is the
    /// FilterType to apply).
    /// </summary>
    public class FilterImage : CachedImage
    {
        public static readonly BindableProperty OriginalSourceProperty = BindableProperty.Create(
            nameof(OriginalSource), typeof(ImageSource), typeof(FilterImage), null,
            propertyChanged: (b, o, n) => ((FilterImage)b).Source = (ImageSource)n);

        public static readonly BindableProperty FilterProperty =
            BindableProperty.Create(nameof(Filter), typeof(FilterType), typeof(FilterImage), FilterType.NoInitialize);

        public static readonly BindableProperty FilterSourceProperty =
            BindableProperty.Create(nameof(FilterSource), typeof(byte[]), typeof(FilterImage), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectFilterCommandProperty =
            BindableProperty.Create(nameof(SelectFilterCommand), typeof(ICommand), typeof(FilterImage), null, BindingMode.OneWayToSource);

        public ImageSource OriginalSource
        {
            get { return (ImageSource)GetValue(OriginalSourceProperty); }
            set { SetValue(OriginalSourceProperty, value); }
        }

        public FilterType Filter
        {
            get { return (FilterType)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        public byte[] FilterSource
        {
            get { return (byte[])GetValue(FilterSourceProperty); }
            set { SetValue(FilterSourceProperty, value); }
        }

        public ICommand SelectFilterCommand
        {
            get { return (ICommand)GetValue(SelectFilterCommandProperty); }
            set { SetValue(SelectFilterCommandProperty, value); }
        }
    }
}
