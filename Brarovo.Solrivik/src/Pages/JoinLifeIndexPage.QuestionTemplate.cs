/*
 * Builds the item template for a list of question-and-answer entries, where each item is a
 * vertical stack with a bold uppercase question above an HTML answer. Every binding resolves
 * against the item's own binding context. Tapping the question runs that item's command, and the
 * answer shows only while the item's expansion flag is true.
 */
using Akavache;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JoinLifeIndexPage : JoinLifeIndexPageXaml
    {
        private static DataTemplate CreateQuestionTemplate()
        {
            // The factory runs for each item the list creates, so no two items share labels or tap
            // recognizers.
            return new DataTemplate(() =>
            {
                var questionLabel = new InetLabelBold
                {
                    Margin = new Thickness(20, 0, 20, 5),
                    TextColor = Color.Black,
                    TextTransform = TextTransform.Uppercase
                };
                questionLabel.SetBinding(Label.TextProperty, "Question");
                // Fonts come from resource keys, so the label picks up a change to those resources
                // at runtime.
                questionLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorMdCn");
                questionLabel.SetDynamicResource(Label.FontSizeProperty, "16HelveticaSize");

                var questionTap = new TapGestureRecognizer();
                // The recognizer takes its binding context from the label, so the command comes
                // from the tapped item.
                questionTap.SetBinding(TapGestureRecognizer.CommandProperty, "QuestionTappedCommand");
                questionLabel.GestureRecognizers.Add(questionTap);

                var answerLabel = new HtmlLabelContent
                {
                    Margin = new Thickness(20, 0, 20, 20),
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Transparent
                };
                answerLabel.SetBinding(VisualElement.IsVisibleProperty, "IsAnswerExpanded");
                answerLabel.SetValue(HtmlLabelContent.LineSpacingProperty, 1f);
                answerLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
                answerLabel.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");
                answerLabel.SetValue(HtmlLabelContent.HtmlOptionsAndroidProperty, HtmlOptionsForAndroidType.ModeCompact);
                answerLabel.SetBinding(Label.TextProperty, "Answer");

                // Adding the question first keeps it above the answer.
                var container = new StackLayout();
                container.Children.Add(questionLabel);
                container.Children.Add(answerLabel);
                return container;
            });
        }
    }
}
