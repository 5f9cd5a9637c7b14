using System;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Comun.Extensions
{
    /// <summary>
    /// Extension para que no se muestren las trazas a los usuarios
    /// </summary>
    public class DebugExtension : IMarkupExtension<bool>
    {
        /// <summary>
        /// estas trazas no se muestran a usuarios
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns>siempre retorna false</returns>
        public bool ProvideValue(IServiceProvider serviceProvider)
        {
            // Always false, so any XAML property bound to this extension is switched off in every
            // build.
            return false;
        }

        /// <summary>
        /// The non-generic interface form is what the XAML loader calls; it returns the same boxed
        /// false.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
