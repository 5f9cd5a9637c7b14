/*
 * Finds the page that hosts a view by walking up its Parent chain.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Extensions
{
    public static class ViewExtensions
    {
        /// <summary>
        /// Starts from the element's parent, so a Page passed in is not returned itself. A null
        /// element, or a chain with no Page, yields null.
        /// </summary>
        public static Page GetParentPage(this VisualElement element)
        {
            if (element != null)
            {
                var parent = element.Parent;

                while (parent != null)
                {
                    if (parent is Page)
                    {
                        return parent as Page;
                    }

                    parent = parent.Parent;
                }
            }

            return null;
        }
    }
}
