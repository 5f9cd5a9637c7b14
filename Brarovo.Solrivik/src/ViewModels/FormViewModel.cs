/*
 * Loads a form structure by id as soon as it is constructed, turning each structure field into a
 * form element the page renders. Later, SendAsync turns the page's field values into a content
 * input sent as the form's answer. Loading is started from the constructor without being awaited,
 * so Form and FormElements arrive later through property change notifications. SendAsync does
 * nothing until Form is loaded or while the view model is busy. The outcome shows as the form's
 * confirmation or as a generic error popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Model.Forms;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Service.Services;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// A dynamic form (route /form/{id}): its structure as form elements, and the answer sent as a new content.
    /// </summary>
    public class FormViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved once per instance from the Xamarin.Forms DependencyService.
        /// </summary>
        readonly IFormsService formsService = DependencyService.Get<IFormsService>();
        readonly string structureId;

        Form form;
        IEnumerable<IFormElement> formElements;

        public FormViewModel(string structureId) : base(null)
        {
            this.structureId = structureId;
            // Not awaited. LoadAsync logs its own errors, so the constructor returns at once and
            // never throws for them.
            LoadAsync().ConfigureAwait(false);
        }

        public Form Form
        {
            get => form;
            set => SetProperty(ref form, value);
        }

        public IEnumerable<IFormElement> FormElements
        {
            get => formElements;
            set => SetProperty(ref formElements, value);
        }

        async Task LoadAsync()
        {
            IsBusy = true;
            try
            {
                Form = await formsService.GetFormAsync(new FormRequest(structureId), SiteHeadersGlobals.InetValue);
                // When the service returns no form, the title and elements stay null and SendAsync
                // keeps returning early.
                Title = Form?.Name;
                // Fields that the factory cannot convert come back null and are dropped, so
                // FormElements holds only elements the page can render.
                FormElements = Form?.StructureFields?.Select(FormsFactory.ConvertToFormElement).Where(e => e != null).ToList();
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sends the values of the fields (already validated by the page) and shows the form's confirmation.
        /// </summary>
        public async Task SendAsync(IEnumerable<(StructureFieldBase Structure, IFormElementView View)> fields)
        {
            // IsBusy covers both the initial load and a send in progress, so a second tap while
            // one is running sends nothing.
            if (Form == null || IsBusy)
                return;

            IsBusy = true;
            try
            {
                // For example, a locale of "en-US" becomes "en_US", which is used both as the
                // content's default language and as its version's language.
                var language = LocalizeService.GetLocale().Replace('-', '_');
                // Each (structure, view) pair becomes one content field, in the order the page
                // passes them.
                var contentInput = new ContentInput
                {
                    StructureId = Form.Id,
                    DefaultLanguage = language,
                    Version = new ContentVersionInput
                    {
                        Title = Form.Name,
                        Language = language,
                        ContentFields = fields.Select(f => ToContentField(f.Structure, f.View.GetValues())).ToList()
                    }
                };
                // The answer carries no media parts, only field values.
                var formResponse = new FormResponse(contentInput, null);

                var sent = await formsService.SendFormResponseAsync(new AddResponseToFormRequest(formResponse.ContentInput, formResponse.MediaParts), SiteHeadersGlobals.InetValue);
                // A false result means the service reported a failure without throwing; it gets
                // the same generic error popup as an exception.
                if (sent)
                    await PopupUtils.ShowMessage(Navigation, Form.Name, Form.Confirmation, TypePopupEnum.INFO);
                else
                    await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.generic_error_message, TypePopupEnum.ERROR);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.generic_error_message, TypePopupEnum.ERROR);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Selector fields send their chosen values as SelectedOptions, wrapped as the only entry
        /// of an array, while null values stay null. Every other field sends its values with the
        /// type taken from StructureField, or a null type when the structure is some other subtype.
        /// </summary>
        static ContentFieldInputBase ToContentField(StructureFieldBase structure, IEnumerable<string> values)
        {
            if (structure is StructureFieldSelector)
                return new ContentFieldInput { Path = structure.Path, SelectedOptions = values != null ? new[] { values } : null };

            return new ContentFieldInput { Path = structure.Path, Type = (structure as StructureField)?.Type, Values = values };
        }
    }
}
