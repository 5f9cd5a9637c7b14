using System;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// Clase para mostrar las celdas de comentarios respuestas y boton de cargar mas respuestas.
    /// </summary>
    public class LocalsCommentsTemplateSelector : DLToolkit.Forms.Controls.FlowTemplateSelector
    {
        /// <summary>
        /// Plantilla para comentarios.
        /// </summary>
        private readonly DataTemplate localsCommentDataTemlpate = new DataTemplate(typeof(LocalsCommentTemplate));
        /// <summary>
        /// Plantilla para respuestas de android.
        /// </summary>
        private readonly DataTemplate localsAnswerDataTemplateForAndroid = new DataTemplate(typeof(LocalsAnswerTemplateForAndroid));
        /// <summary>
        /// Plantilla para respuestas.
        /// </summary>
        private readonly DataTemplate localsAnswerDataTemplate = new DataTemplate(typeof(LocalsAnswerTemplate));
        /// <summary>
        /// Plantilla para boton de cargar mas respuestas.
        /// </summary>
        private readonly DataTemplate localsLoadMoreAnswersTemplate = new DataTemplate(typeof(LocalsLoadMoreAnswersTemplate));

        /// <summary>
        /// Metodo encargado de mostrar la plantilla correcta para cada item.
        /// </summary>
        /// <param name="item">Objeto que contiene la informacion a usar en la plantilla.</param>
        /// <param name="columnIndex">Columna en la que se mostrara el item.</param>
        /// <param name="container">Contenedor que muestra el item.</param>
        /// <returns>plantilla a usar.</returns>
        protected override DataTemplate OnSelectTemplate(Object item, Int32 columnIndex, BindableObject container)
        {
            // Unknown item types fall through and return null, so every row type in the list needs
            // its own branch here.
            DataTemplate result = null;
            if (item is LocalsCommentItem)
            {
                // The template is shared by every comment row, so this value is overwritten on
                // each call. Each new cell picks up the container's current binding context, not
                // one stored per item.
                localsCommentDataTemlpate.SetValue(LocalsCommentTemplate.ParentBindingContextProperty, container.BindingContext);
                result = localsCommentDataTemlpate;
            }
            else if (item is LocalsAnswerItem)
            {
                // Android gets its own answer layout; any other platform uses the general one
                // below.
                if (Device.RuntimePlatform == "Android")
                {
                    localsAnswerDataTemplateForAndroid.SetValue(LocalsAnswerTemplateForAndroid.ParentBindingContextProperty, container.BindingContext);
                    // The cast assumes the container is a View. Width is read when the cell is
                    // chosen, so it is -1 if the container has not been laid out yet, and later
                    // resizes do not update cells already built.
                    localsAnswerDataTemplateForAndroid.SetValue(LocalsAnswerTemplateForAndroid.ParentWidthProperty, ((View)container).Width);
                    result = localsAnswerDataTemplateForAndroid;
                }
                else
                {
                    localsAnswerDataTemplate.SetValue(LocalsAnswerTemplate.ParentBindingContextProperty, container.BindingContext);
                    localsAnswerDataTemplate.SetValue(LocalsAnswerTemplate.ParentWidthProperty, ((View)container).Width);
                    result = localsAnswerDataTemplate;
                }
            }
            else if (item is Comun.Model.LoadMoreAnswersRow)
            {
                // This gives the "see more" row access to the page's LoadMoreAnswersCommand, which
                // a row bound only to its own item could not reach.
                localsLoadMoreAnswersTemplate.SetValue(LocalsLoadMoreAnswersTemplate.ParentBindingContextProperty, container.BindingContext);
                result = localsLoadMoreAnswersTemplate;
            }
            return result;
        }
    }
}
