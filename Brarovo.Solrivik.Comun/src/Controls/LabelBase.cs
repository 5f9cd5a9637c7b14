/*
 * Makes a label take its text color from the "SecondaryColor" dynamic resource while
 * ThemeIsApplied is true. The property's change callback links or unlinks that resource
 * immediately. OnPropertyChanged makes the same choice again when the renderer changes or the text
 * color is reset.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class LabelBase : Label
    {
        /// <summary>
        /// Defaults to true, so every label is themed unless the flag is turned off.
        /// </summary>
        public static readonly BindableProperty ThemeIsAppliedProperty = BindableProperty.Create(
            propertyName: nameof(ThemeIsApplied),
            returnType: typeof(bool),
            declaringType: typeof(LabelBase),
            defaultValue: true,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (b, o, n) =>
            {
                if (!(b is LabelBase label))
                    return;
                if (!label.ThemeIsApplied)
                    label.RemoveDynamicResource(TextColorProperty);
                else
                    label.SetDynamicResource(TextColorProperty, DEFAULT_DYNAMIC_RESOURCE_KEY);
            });

        private const string DEFAULT_DYNAMIC_RESOURCE_KEY = "SecondaryColor";

        public bool ThemeIsApplied
        {
            get => (bool)GetValue(ThemeIsAppliedProperty);
            set => SetValue(ThemeIsAppliedProperty, value);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Acts only while TextColor is Color.Default, so an explicitly assigned color is never
            // replaced by the theme resource.
            if ((propertyName == "Renderer" || propertyName == TextColorProperty.PropertyName) &&
                TextColor == Color.Default)
                if (ThemeIsApplied)
                    SetDynamicResource(TextColorProperty, DEFAULT_DYNAMIC_RESOURCE_KEY);
                else
                    RemoveDynamicResource(TextColorProperty);
        }
    }
}
