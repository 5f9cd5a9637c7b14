/*
 * Builds the view for an in-app toast notification. Render inflates the ToastLayout resource,
 * fills in its title and description, then picks the icon and background by notification type. The
 * four built-in types use a fixed drawable and a fixed opaque color. ResultadoCero hands both
 * choices to callbacks given to the constructor, along with the caller's context object.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Brarovo.Solrivik.Droid.Services.Toast
{
    /// <summary>
    /// The default toast layout renderer that will be used for rendering notification
    /// </summary>
    public class DefaultToastLayoutRenderer : IToastLayoutCustomRenderer
    {
        /// <summary>
        /// Called only for ResultadoCero, with the render context and the icon view; it must be
        /// supplied if that type is rendered, or Render throws a NullReferenceException.
        /// </summary>
        private readonly Action<object, ImageView> _imageSetterForCustomType;
        /// <summary>
        /// Also used only for ResultadoCero; it maps the context to the layout's background color.
        /// </summary>
        private readonly Func<object, Color> _backgroundColorForCustomTypeResolver;

        /// <summary>
        /// Constructor for <see cref="DefaultToastLayoutRenderer"/>
        /// </summary>
        public DefaultToastLayoutRenderer(Action<object, ImageView> imageSetterForCustomType = null,
            Func<object, Color> backgroundColorForCustomTypeResolver = null)
        {
            _imageSetterForCustomType = imageSetterForCustomType;
            _backgroundColorForCustomTypeResolver = backgroundColorForCustomTypeResolver;
        }

        /// <inheritdoc />
        public virtual View Render(Activity activity, global::ToastNotificationType type, string title, string description, object context)
        {
            // Inflated with no parent view, so the caller decides where to attach the returned
            // layout.
            var layout = activity.LayoutInflater.Inflate(Resource.Layout.ToastLayout, null);

            var txtTitle = layout.FindViewById<TextView>(Resource.Id.toastTitle);
            var txtDescription = layout.FindViewById<TextView>(Resource.Id.toastDescription);
            var toastIcon = layout.FindViewById<ImageView>(Resource.Id.toastIcon);

            txtTitle.Text = title;
            txtDescription.Text = description;

            switch (type)
            {
                case global::ToastNotificationType.Info:
                    // Info, Warning, Success and Error all share this drawable and differ only in
                    // background color.
                    toastIcon.SetImageResource(Resource.Drawable.baseline_check_circle_24);
                    layout.SetBackgroundColor(new Color(red: 42, green: 112, blue: 153, alpha: 255));
                    break;

                case global::ToastNotificationType.Warning:
                    toastIcon.SetImageResource(Resource.Drawable.baseline_check_circle_24);
                    layout.SetBackgroundColor(new Color(red: 69, green: 145, blue: 34, alpha: 255));
                    break;

                case global::ToastNotificationType.Success:
                    toastIcon.SetImageResource(Resource.Drawable.baseline_check_circle_24);
                    layout.SetBackgroundColor(new Color(red: 180, green: 125, blue: 1, alpha: 255));
                    break;

                case global::ToastNotificationType.Error:
                    toastIcon.SetImageResource(Resource.Drawable.baseline_check_circle_24);
                    layout.SetBackgroundColor(new Color(red: 206, green: 24, blue: 24, alpha: 255));
                    break;

                case global::ToastNotificationType.ResultadoCero:
                    _imageSetterForCustomType(context, toastIcon);
                    layout.SetBackgroundColor(_backgroundColorForCustomTypeResolver(context));
                    break;

                default:
                    // Any type without a case fails here rather than returning an unstyled layout.
                    throw new ArgumentOutOfRangeException(nameof(type));
            }

            return layout;
        }
    }
}
