/*
 * Builds the popup for editing one idea field and runs its save. The view tree is built in code,
 * with bindings to IdeaFieldItem, Goals and DescriptionChars on the BindingContext. The editor,
 * its separator and the character count show only for non-goal fields, and the goals frame only
 * for goal fields. Saving disables the button and reads the field type to build the value. It
 * rejects empty or placeholder-like text, sends the value through the service and stores it on the
 * field before closing.
 */
using Rg.Plugins.Popup.Pages;
using Brarovo.Solrivik.Comun.Localization;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Extensions;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Converter;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCEditIdeaFieldPopupPage : PopupPage, IClosable
    {
        #region Layout
        /// <summary>
        /// Holds the page itself so the editor's Placeholder binding can take the page as its
        /// source and read BindingContext.Placeholder.
        /// </summary>
        private BCEditIdeaFieldPopupPage thisBCEditIdeaFieldPopupPage;
        private Frame FrameContainer;
        private ImageButton CloseButton;
        private InetLabel Question;
        private InetPlaceholderEditor Placeholder;
        private Frame GoalsFrame;
        /// <summary>
        /// Its bound text is read during saving. A count of 100 gives "100/500", which contains
        /// "100", so the save stops at the dialog.
        /// </summary>
        private Label NumberCharsLabel;
        private InetButton SaveButton;

        /// <summary>
        /// Build the popup layout
        /// </summary>
        private void InitializeComponent()
        {
            var inverseBooleanConverter = new InverseBooleanConverter();
            var upperCaseConverter = new UpperCaseConverter();

            Resources = new ResourceDictionary
            {
                { "NullOrEmptyBooleanConverter", new NullOrEmptyBooleanConverter() },
                { "UpperCaseConverter", upperCaseConverter },
                { "InverseBooleanConverter", inverseBooleanConverter }
            };

            thisBCEditIdeaFieldPopupPage = this;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = GetStaticResource<Color>("TransparentBoostTheChange");
            Padding = new Thickness(0, -12, 0, 0);
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Bottom,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 0.7,
                DurationIn = 700,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn
            };

            // Header: icon, title and close button
            var icon = new InetIcon
            {
                HeightRequest = 24,
                WidthRequest = 24,
                ThemeIsApplied = false,
                Margin = new Thickness(16, 17, 8, 5)
            };
            icon.SetBinding(Image.SourceProperty, "IdeaFieldItem.Icon");

            var title = new InetLabel
            {
                TextColor = GetStaticResource<Color>("ColorWhiteBoostTheChange"),
                Margin = new Thickness(0, 19, 16, 8),
                LineHeight = 1.12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            title.SetBinding(Label.TextProperty, "IdeaFieldItem.Title");
            title.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            title.SetDynamicResource(Label.FontSizeProperty, "16HelveticaSize");

            CloseButton = new ImageButton
            {
                Margin = new Thickness(0, 13, 16, 12),
                BackgroundColor = GetStaticResource<Color>("ColorBlackBoostTheChange"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 17,
                WidthRequest = 17,
                Source = "ic_close_bc_white"
            };
            CloseButton.Clicked += OnClose;

            var header = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            header.Children.Add(icon);
            header.Children.Add(title);
            header.Children.Add(CloseButton);

            var headerSeparator = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(16, 0),
                BackgroundColor = GetStaticResource<Color>("ColorWhiteBoostTheChange")
            };

            Question = new InetLabel
            {
                TextColor = GetStaticResource<Color>("ColorWhiteBoostTheChange"),
                Margin = new Thickness(16, 11, 16, 0),
                LineHeight = 1.39,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Question.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            Question.SetDynamicResource(Label.FontSizeProperty, "14HelveticaSize");

            // Editor for the field value
            Placeholder = new InetPlaceholderEditor
            {
                BackgroundColor = GetStaticResource<Color>("ColorBlackBoostTheChange"),
                TextColor = GetStaticResource<Color>("ColorWhiteBoostTheChange"),
                PlaceholderColor = GetStaticResource<Color>("ColorPlaceHolderBoost"),
                MaxLength = 500,
                VerticalOptions = LayoutOptions.End
            };
            Placeholder.SetBinding(VisualElement.IsVisibleProperty, new Binding("IdeaFieldItem.IsGoalsField", converter: inverseBooleanConverter));
            Placeholder.SetValue(PlaceholderEditor.CornerRadiusProperty, 0);
            Placeholder.SetBinding(Editor.PlaceholderProperty, new Binding("BindingContext.Placeholder", source: thisBCEditIdeaFieldPopupPage));
            Placeholder.SetDynamicResource(Editor.FontFamilyProperty, "NeueHelveticaforZenritorLt");
            Placeholder.SetDynamicResource(Editor.FontSizeProperty, "11HelveticaSize");
            Placeholder.TextChanged += PlaceholderEditor_TextChanged;

            var editorGrid = new Grid
            {
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(13, 18, 13, 3)
                       : Device.RuntimePlatform == Device.Android ? new Thickness(16, 18, 16, 10)
                       : new Thickness(0)
            };
            editorGrid.Children.Add(Placeholder);

            // Goals list
            var goalsList = new BindableStackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            goalsList.SetBinding(BindableStackLayout.ItemsSourceProperty, "Goals");
            goalsList.SetValue(BindableStackLayout.ItemTemplateProperty, new DataTemplate(LoadGoalItemTemplate));

            var goalsScroll = new ScrollView
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Padding = new Thickness(1, 5, 1, 1),
                Content = goalsList
            };

            GoalsFrame = new Frame
            {
                BorderColor = GetStaticResource<Color>("ColorWhiteBoostTheChange"),
                BackgroundColor = GetStaticResource<Color>("ColorBlackBoostTheChange"),
                HeightRequest = 308,
                Margin = new Thickness(15, -8, 15, 16),
                Padding = new Thickness(0, 1),
                CornerRadius = 0,
                HasShadow = false,
                Content = goalsScroll
            };
            GoalsFrame.SetBinding(VisualElement.IsVisibleProperty, "IdeaFieldItem.IsGoalsField");

            var editorSeparator = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(16, 0, 16, 0),
                BackgroundColor = GetStaticResource<Color>("ColorWhiteBoostTheChange")
            };
            editorSeparator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IdeaFieldItem.IsGoalsField", converter: inverseBooleanConverter));

            NumberCharsLabel = new Label
            {
                TextColor = GetStaticResource<Color>("ColorPlaceHolderBoost"),
                Margin = new Thickness(20, 8, 15, 42),
                LineHeight = 0.96,
                HorizontalTextAlignment = TextAlignment.End
            };
            NumberCharsLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IdeaFieldItem.IsGoalsField", converter: inverseBooleanConverter));
            NumberCharsLabel.SetDynamicResource(Label.FontSizeProperty, "12MonumentGroteskSize");
            NumberCharsLabel.SetDynamicResource(Label.FontFamilyProperty, "NeueHelveticaforZenritorMedium");
            NumberCharsLabel.SetBinding(Label.TextProperty, "DescriptionChars");

            // Save button
            SaveButton = new InetButton
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                BorderColor = GetStaticResource<Color>("ColorWhiteBoostTheChange"),
                TextColor = GetStaticResource<Color>("ColorWhiteBoostTheChange"),
                BackgroundColor = GetStaticResource<Color>("ColorBlackBoostTheChange"),
                CornerRadius = 1
            };
            SaveButton.SetBinding(Button.TextProperty, new Binding(".", converter: upperCaseConverter, converterParameter: ((IMarkupExtension)new TranslateExtension { Text = "save" }).ProvideValue(null)));
            SaveButton.SetDynamicResource(Button.FontFamilyProperty, "NeueHelveticaforZenritorRoman");
            SaveButton.SetDynamicResource(Button.FontSizeProperty, "11HelveticaSize");
            SaveButton.Clicked += OnSaveField;

            var buttonGrid = new Grid
            {
                HeightRequest = 33
            };
            buttonGrid.Children.Add(SaveButton);

            var content = new StackLayout
            {
                IsClippedToBounds = true,
                Spacing = 0,
                Orientation = StackOrientation.Vertical
            };
            content.Children.Add(header);
            content.Children.Add(headerSeparator);
            content.Children.Add(Question);
            content.Children.Add(editorGrid);
            content.Children.Add(GoalsFrame);
            content.Children.Add(editorSeparator);
            content.Children.Add(NumberCharsLabel);
            content.Children.Add(buttonGrid);

            FrameContainer = new Frame
            {
                CornerRadius = 1,
                WidthRequest = 343,
                BorderColor = GetStaticResource<Color>("ColorWhiteBoostTheChange"),
                BackgroundColor = GetStaticResource<Color>("ColorBlackBoostTheChange"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0),
                HasShadow = false,
                Content = content
            };

            Content = FrameContainer;
        }

        /// <summary>
        /// Get a resource defined at application level
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        private static T GetStaticResource<T>(string key)
        {
            // Throws if the key is absent from the application resources, or if the stored value
            // is not a T; every colour key used in the layout must exist before the page is built.
            return (T)Application.Current.Resources[key];
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Constructor
        /// </summary>
        public BCEditIdeaFieldPopupPage()
        {
            InitializeComponent();

            // Background taps never dismiss the popup, so it leaves only through Close.
            CloseWhenBackgroundIsClicked = false;
        }
        #endregion

        #region Closable
        /// <summary>
        /// Close the popup only if it is the last one in the stack
        /// </summary>
        public void Close()
        {
            // The stack lookup and removal are wrapped so that any failure here is only logged.
            try
            {
                // Last() throws on an empty popup stack; the catch below turns that into a logged
                // error instead of a crash.
                bool isTheLastPopup = PopupNavigation.Instance.PopupStack.Last() is BCEditIdeaFieldPopupPage;

                // This compares only the type of the topmost popup, not whether it is this
                // instance, and then removes this instance.
                if (isTheLastPopup)
                {
                    // The removal animates everywhere except iOS. The task is not awaited, so
                    // Close returns before the popup is gone.
                    PopupNavigation.Instance.RemovePageAsync(this, Xamarin.Forms.Device.RuntimePlatform.Equals(Xamarin.Forms.Device.iOS) == false).ConfigureAwait(false);
                }
                else
                {
                    // When another popup type is on top, the stack is left untouched.
                    core.Debug.Warning($"Have not been able to Pop page from Bottomsheet Stack.");
                }
            }
            catch (Exception e)
            {
                core.Debug.Error($"Error ubicated: ForYouBTCUserCategoryFieldListPopupPage.Close", e);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Close the edit field popup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClose(object sender, EventArgs e)
        {
            // Logs the action first, then closes. NavigateBack is recorded while the removal may
            // still be running, because Close does not wait for it.
            core.Action.Activate("deleteeditideafield", "Close popup btn");
            Close();
            core.Analytic.NavigateBack();
        }

        /// <summary>
        /// Save new field value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void OnSaveField(object sender, EventArgs e)
        {
            // Every early return below re-enables the button, as does the success path.
            SaveButton.IsEnabled = false;

            core.Action.Click("deleteeditideafield", "Save btn");
            core.Analytic.PopPage("BCEditIdeaFieldPopupPage");
            // Stays false unless the service call reports success.
            bool success = false;

            // The type is read first because it decides both how the value is built and which
            // service call is made.
            _currentEditFieldType = IdeaFieldItem.EditField.FieldType;
            // File fields send "name[content]" built from the FormFile; other fields use the
            // editor text, which may be null.
            _currentEditFieldValue = _currentEditFieldType.Equals(FieldModelType.File) ? $"{((FormFile)IdeaFieldItem.EditField.Value).FileName}[{((FormFile)IdeaFieldItem.EditField.Value).Content}]" : Placeholder.Text;
            
            // The null check keeps IsUrl from running on an editor with no text.
            if (_currentEditFieldValue != null && _currentEditFieldValue.IsUrl())
            {
                _currentEditFieldValue = _currentEditFieldValue.NormalizeUrl();
            }

            //close loading before throw warning dialog when editor is either null or empty, otherwise an infity loop occurs...
            if (_currentEditFieldType.Equals(FieldModelType.File) == false && (Placeholder.Text == null || Placeholder.Text == "" || Placeholder.Text == "www." || NumberCharsLabel.Text.Contains("100")))
            {
                // Loading must be closed before the dialog is shown, otherwise the two keep
                // reopening each other in a loop.
                core.Event.Fire(Event.LOADING_POPUP, new object[] { false });

                // Save stays disabled until the dialog is dismissed, so a second tap cannot start
                // another save.
                await core.Dialog.Message("ideadetail", "CommingSoon").ToTask();

                // The user can edit the text and tap Save again.
                SaveButton.IsEnabled = true;
                return;
            }

           // A failed save leaves the local field as it was and the popup open.
           success = _currentEditFieldType.Equals(FieldModelType.File)? await _ideaDetailService.UploadFileIdeaField(_currentIdeaId, IdeaFieldItem.EditField.FieldId, IdeaFieldItem.isEditingProfile, (FormFile)IdeaFieldItem.EditField.Value)
                                            : await _ideaDetailService.SaveIdeaField(_currentIdeaId, IdeaFieldItem.EditField.FieldId, Placeholder.Text, IdeaFieldItem.isEditingProfile);
            // On failure the loading popup is closed, the dialog is shown, and the field keeps its
            // old value.
            if (!success)
            {
                core.Event.Fire(Event.LOADING_POPUP, new object[] { false });
                await core.Dialog.Message("ideadetail", "CommingSoon").ToTask();
                // The popup stays open, so the same value can be retried.
                SaveButton.IsEnabled = true;
                return;
            }

            // The locally typed value is built from the normalized URL when the text was a URL,
            // while SaveIdeaField is sent the raw editor text.
            IdeaFieldItem.EditField.SetValue(GetValueTypedByFieldModelType(_currentEditFieldType, _currentEditFieldValue));

            // The button is re-enabled before Close, which removes the popup only if it is
            // topmost.
            SaveButton.IsEnabled = true;
            Close();
        }

        #endregion
    }
}
