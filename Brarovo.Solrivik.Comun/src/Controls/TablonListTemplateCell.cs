/*
 * Builds an advert cell in code. The constructor stacks a cached image, a bold title cut at its
 * end, a one-line description and a small date. Each label is bound to this cell's own properties
 * rather than to its BindingContext. The image is the one part set by hand: UpdateImage runs
 * whenever Image or ImageIsFile changes, so the two may be set in any order, and PaddingImage
 * writes the image margin directly. A tap anywhere on the cell runs TapCommand through a gesture
 * recognizer bound to it.
 */
using System.Windows.Input;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// One advert of a Tablon list: its image (a file path when ImageIsFile, else a URL), title,
    /// description on one line and date. Tapping it runs TapCommand.
    /// </summary>
    public class TablonListTemplateCell : ContentView
    {
        /// <summary>
        /// Each change rebuilds the image source through UpdateImage.
        /// </summary>
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(nameof(Image), typeof(string), typeof(TablonListTemplateCell), null,
                propertyChanged: (b, o, n) => ((TablonListTemplateCell)b).UpdateImage());

        public static readonly BindableProperty ZoomImageProperty =
            BindableProperty.Create(nameof(ZoomImage), typeof(string), typeof(TablonListTemplateCell), null);

        /// <summary>
        /// Also runs UpdateImage, so switching between file and URL reloads the current Image with
        /// the new kind of source.
        /// </summary>
        public static readonly BindableProperty ImageIsFileProperty =
            BindableProperty.Create(nameof(ImageIsFile), typeof(bool), typeof(TablonListTemplateCell), false,
                propertyChanged: (b, o, n) => ((TablonListTemplateCell)b).UpdateImage());

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(TablonListTemplateCell), null);

        public static readonly BindableProperty DescriptionNoFormatProperty =
            BindableProperty.Create(nameof(DescriptionNoFormat), typeof(string), typeof(TablonListTemplateCell), null);

        public static readonly BindableProperty AdditionalDateTimeProperty =
            BindableProperty.Create(nameof(AdditionalDateTime), typeof(string), typeof(TablonListTemplateCell), null);

        /// <summary>
        /// The value is used on all four sides, so 8 gives a margin of 8 all round. The image field
        /// is assigned in the constructor, so it already exists whenever this property is set.
        /// </summary>
        public static readonly BindableProperty PaddingImageProperty =
            BindableProperty.Create(nameof(PaddingImage), typeof(double), typeof(TablonListTemplateCell), 0d,
                propertyChanged: (b, o, n) => ((TablonListTemplateCell)b).image.Margin = new Thickness((double)n));

        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(TablonListTemplateCell), null);

        public static readonly BindableProperty DescriptionHtmlTranslationFormatProperty =
            BindableProperty.Create(nameof(DescriptionHtmlTranslationFormat), typeof(string), typeof(TablonListTemplateCell), null);

        /// <summary>
        /// Kept as a field because UpdateImage and the PaddingImage callback change it after
        /// construction; the labels are reached only through their bindings.
        /// </summary>
        private readonly CachedImage image;

        public TablonListTemplateCell()
        {
            // A fixed height of 120 with AspectFill makes images of any shape fill the same band,
            // cropping what overflows.
            image = new CachedImage { Aspect = Aspect.AspectFill, HeightRequest = 120 };
            var title = new Label { FontAttributes = FontAttributes.Bold, LineBreakMode = LineBreakMode.TailTruncation };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            // One line with tail truncation keeps even a long description to a single line ending
            // in an ellipsis.
            var description = new Label { MaxLines = 1, LineBreakMode = LineBreakMode.TailTruncation };
            description.SetBinding(Label.TextProperty, new Binding(nameof(DescriptionNoFormat), source: this));
            var date = new Label { FontSize = 10 };
            date.SetBinding(Label.TextProperty, new Binding(nameof(AdditionalDateTime), source: this));

            var tap = new TapGestureRecognizer();
            // Bound rather than copied, so a TapCommand set after construction still reaches the
            // recognizer. No CommandParameter is set, so the command receives null, and with no
            // command a tap does nothing.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(TapCommand), source: this));
            GestureRecognizers.Add(tap);

            // The order of the children is the display order, top to bottom, with 2 units between
            // them.
            Content = new StackLayout { Spacing = 2, Children = { image, title, description, date } };
        }

        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public string ZoomImage
        {
            get { return (string)GetValue(ZoomImageProperty); }
            set { SetValue(ZoomImageProperty, value); }
        }

        public bool ImageIsFile
        {
            get { return (bool)GetValue(ImageIsFileProperty); }
            set { SetValue(ImageIsFileProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string DescriptionNoFormat
        {
            get { return (string)GetValue(DescriptionNoFormatProperty); }
            set { SetValue(DescriptionNoFormatProperty, value); }
        }

        public string AdditionalDateTime
        {
            get { return (string)GetValue(AdditionalDateTimeProperty); }
            set { SetValue(AdditionalDateTimeProperty, value); }
        }

        public double PaddingImage
        {
            get { return (double)GetValue(PaddingImageProperty); }
            set { SetValue(PaddingImageProperty, value); }
        }

        public ICommand TapCommand
        {
            get { return (ICommand)GetValue(TapCommandProperty); }
            set { SetValue(TapCommandProperty, value); }
        }

        /// <summary>
        /// How a translated description comes encoded (e.g. "Base64").
        /// </summary>
        public string DescriptionHtmlTranslationFormat
        {
            get { return (string)GetValue(DescriptionHtmlTranslationFormatProperty); }
            set { SetValue(DescriptionHtmlTranslationFormatProperty, value); }
        }

        /// <summary>
        /// A null or empty Image clears the picture. Otherwise a file source is made when
        /// ImageIsFile is true, and in any other case the string goes through its implicit
        /// conversion to ImageSource.
        /// </summary>
        private void UpdateImage()
        {
            image.Source = string.IsNullOrEmpty(Image) ? null
                : ImageIsFile ? ImageSource.FromFile(Image) : (ImageSource)Image;
        }
    }
}
