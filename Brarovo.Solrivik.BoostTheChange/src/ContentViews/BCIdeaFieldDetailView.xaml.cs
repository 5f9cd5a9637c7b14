/*
 * Defines a Grid-based view whose XAML-compiled layout is built in its constructor. It exposes
 * five string bindable properties so a page can set or bind the icon, title, question, answer and
 * translated answer on it. The properties only hold values, and the class runs no logic of its own
 * when they change.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCIdeaFieldDetailView : Grid
    {
        /// <summary>
        /// Created with no default value and no change callback, so this property starts as null
        /// and uses the default one-way binding mode; the four properties below are made the same
        /// way.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create(
            propertyName: "Icon",
            returnType: typeof(string),
            declaringType: typeof(BCIdeaFieldDetailView));

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            propertyName: "Title",
            returnType: typeof(string),
            declaringType: typeof(BCIdeaFieldDetailView));

        public static readonly BindableProperty QuestionProperty = BindableProperty.Create(
            propertyName: "Question",
            returnType: typeof(string),
            declaringType: typeof(BCIdeaFieldDetailView));

        public static readonly BindableProperty AnswerProperty = BindableProperty.Create(
            propertyName: "Answer",
            returnType: typeof(string),
            declaringType: typeof(BCIdeaFieldDetailView));

        public static readonly BindableProperty TranslatedAnswerProperty = BindableProperty.Create(
            propertyName: "TranslatedAnswer",
            returnType: typeof(string),
            declaringType: typeof(BCIdeaFieldDetailView));

        public string Icon
        {
            // Reads from the bindable-property store, so a value pushed in by a binding and one
            // set through this setter are the same stored value.
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Question
        {
            get { return (string)GetValue(QuestionProperty); }
            set { SetValue(QuestionProperty, value); }
        }

        public string Answer
        {
            get { return (string)GetValue(AnswerProperty); }
            set { SetValue(AnswerProperty, value); }
        }

        public string TranslatedAnswer
        {
            get { return (string)GetValue(TranslatedAnswerProperty); }
            set { SetValue(TranslatedAnswerProperty, value); }
        }

        public BCIdeaFieldDetailView()
        {
            // Must run first so the elements declared in the XAML exist before any other code
            // reaches them.
            InitializeComponent();
        }
    }
}
