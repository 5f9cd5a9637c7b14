/*
 * Holds a title and intro text as bindable properties. The constructor assigns both through their
 * setters, so each raises a change notification under its named constant.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model
{
    public class TitleItem : ObservableObject
    {
        #region Propiedades 
        private string title;
        /// <summary>
        /// The <see cref="Title" /> property's name.
        /// </summary>
        public const string TitlePropertyName = "Title";

        private string introText;
        /// <summary>
        /// The <see cref="IntroText" /> property's name.
        /// </summary>
        public const string IntroTextPropertyName = "IntroText";

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value, TitlePropertyName);
        }

        public string IntroText
        {
            get => introText;

            set => SetProperty(ref introText, value, IntroTextPropertyName);
        }
        #endregion

        #region Consructor
        public TitleItem(string title, string introText)
        {
            LoadTitleItemProperties(title, introText);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Goes through the public setters rather than the fields, so SetProperty sees each value
        /// and raises notifications with the TitlePropertyName and IntroTextPropertyName constants.
        /// </summary>
        private void LoadTitleItemProperties(string title, string introText)
        {
            Title = title;
            IntroText = introText;
        }

        #endregion
    }
}
