/*
 * Copies a service Content into a bindable item holding a title, rich text and a ShowRichText
 * flag, each raising change notifications. OnContentTitleClick is a settable command that the
 * constructor leaves unassigned.
 */
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class ContentItem : ObservableObject
    {
        #region propiedades
        private string titleRev1;

        private string richText;

        private bool showRichText;

        //Command para el arrastre de la cabecera 
        public ICommand OnContentTitleClick { get; set; }
        public string TitleRev1
        {
            get => titleRev1;
            set => SetProperty(ref titleRev1, value);
        }


        public string RichText
        {
            get => richText;
            set => SetProperty(ref richText, value);
        }


        public bool ShowRichText
        {
            get => showRichText;
            set => SetProperty(ref showRichText, value);
        }
        #endregion

        #region constructors
        public ContentItem(Content content)
        {
            this.LoadContentItemProperties(content);
        }
        #endregion
        #region private methods
        private void LoadContentItemProperties(Content content)
        {
            // With null content every property keeps its default: null strings and ShowRichText
            // false.
            if (content != null)
            {
                // Propiedades básicas
                this.TitleRev1 = content.TitleRev1;
                this.RichText = content.RichText;
                // Always starts false whatever the source holds, so the flag only turns true when
                // something outside the constructor sets it.
                this.ShowRichText = false;
            }
        }
        #endregion
    }
}
