/*
 * Button subclass whose colors follow either theme resources or a fixed black-and-white scheme,
 * chosen by two bindable properties. ThemeIsApplied decides the mode, and IsBlack picks which
 * theme key goes to the background and which to the text and border. Both change callbacks rewrite
 * the same three color properties, so whichever fires last wins. Callbacks run only when a value
 * actually changes, so a button left at the defaults gets no colors from this class.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class ButtonBase : Button
    {
        public static readonly BindableProperty ThemeIsAppliedProperty = BindableProperty.Create(
            "ThemeIsApplied", typeof(bool), typeof(ButtonBase), true, propertyChanged: (b, o, n) =>
            {
                var ctl = b as ButtonBase;
                // Turning the theme back on changes nothing here; theme keys are bound again only
                // when IsBlack next changes.
                if (ctl.ThemeIsApplied == true)
                    return;

                // Dynamic resources are removed first so that a later theme change does not
                // overwrite the fixed colors set below.
                ctl.RemoveDynamicResource(Button.BackgroundColorProperty);
                ctl.RemoveDynamicResource(Button.TextColorProperty);
                ctl.RemoveDynamicResource(Button.BorderColorProperty);

                ctl.BackgroundColor = Color.Black;
                ctl.TextColor = Color.White;
                ctl.BorderColor = Color.White;

            });

        public bool ThemeIsApplied
        {
            get => (bool)GetValue(ThemeIsAppliedProperty);
            set => SetValue(ThemeIsAppliedProperty, value);
        }

        public static readonly BindableProperty IsBlackProperty = BindableProperty.Create(
            "IsBlack", typeof(bool), typeof(ButtonBase), false, propertyChanged: (b, o, n) =>
        {
            var ctl = b as ButtonBase;
            if (ctl.ThemeIsApplied == true)
            {
                // Example: IsBlack true gives a SecondaryColor background with PrimaryColor text
                // and border, and false swaps them.
                ctl.SetDynamicResource(Button.BackgroundColorProperty, (bool) n ? "SecondaryColor" : "PrimaryColor");
                ctl.SetDynamicResource(Button.TextColorProperty, (bool) n ? "PrimaryColor" : "SecondaryColor");
                ctl.SetDynamicResource(Button.BorderColorProperty, (bool) n ? "PrimaryColor" : "SecondaryColor");
            }
            else
            {
                ctl.RemoveDynamicResource(Button.BackgroundColorProperty);
                ctl.RemoveDynamicResource(Button.TextColorProperty);
                ctl.RemoveDynamicResource(Button.BorderColorProperty);

                ctl.BackgroundColor = Color.Black;
                ctl.TextColor = Color.White;
                ctl.BorderColor = Color.White;
            }
        });

        public bool IsBlack
        {
            get => (bool)GetValue(IsBlackProperty);
            set => SetValue(IsBlackProperty, value);
        }

        public static readonly BindableProperty MinHeightProperty = BindableProperty.Create(
            nameof(MinHeight), typeof(int), typeof(ButtonBase), 50);

        public int MinHeight
        {
            get => (int)GetValue(MinHeightProperty);
            set => SetValue(MinHeightProperty, value);
        }

        public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(
            nameof(MaxLines), typeof(int), typeof(ButtonBase), 2);

        public int MaxLines
        {
            get => (int)GetValue(MaxLinesProperty);
            set => SetValue(MaxLinesProperty, value);
        }
    }
}
