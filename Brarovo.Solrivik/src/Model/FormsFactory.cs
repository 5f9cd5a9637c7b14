/*
 * Turns a form-structure description into the form element object that renders it. The input is
 * tried in turn as a plain field, then a selector, then a group. Within each kind, a type string
 * or flags pick the element class, with a repeatable variant where one exists. Input that matches
 * no case gives null, so callers must handle a null result.
 */
using System;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public static class FormsFactory
    {
        public static IFormElement ConvertToFormElement(StructureFieldBase structure)
        {
            IFormElement formElement = null;

            var structureField = structure as StructureField;
            if (structureField != null)
            {
                // Type is matched case-sensitively against exact upper-case strings, so "text" or
                // an unlisted type leaves formElement null.
                switch (structureField.Type)
                {
                    case "TEXT":
                        // The cast to IFormElement gives both branches of the conditional a shared
                        // type; with Repeatable true this builds TextRepeatableFormElement.
                        formElement = structureField.Repeatable ? (IFormElement)new TextRepeatableFormElement(structureField) : new TextFormElement(structureField);
                        break;
                    case "DATE":
                        formElement = structureField.Repeatable ? (IFormElement)new DateRepeatableFormElement(structureField) : new DateFormElement(structureField);
                        break;
                    case "MULTIMEDIA":
                        formElement = structureField.Repeatable ? (IFormElement)new MultimediaRepeatableFormElement(structureField) : new MultimediaFormElement(structureField);
                        break;
                    case "CHECKBOX":
                        // Checkbox fields ignore Repeatable and always get a single element.
                        formElement = new CheckboxFormElement(structureField);
                        break;
                }
            }
            else
            {
                
                var structureSelector = structure as StructureFieldSelector;
                if (structureSelector != null)
                {
                    // Multiple is checked before IsRadioButton, so a selector with both flags set
                    // becomes a multiple-selection element.
                    if (structureSelector.Multiple)
                        formElement = new SelectorMultipleFormElement(structureSelector);
                    else if (structureSelector.IsRadioButton)
                        formElement = new SelectorRadioButtonsFormElement(structureSelector);
                    else
                        formElement = new SelectorFormElement(structureSelector);
                }
                else
                {
                    var structureGroup = structure as StructureFieldGroup;
                    if (structureGroup != null)
                    {
                        formElement = structureGroup.Repeatable ? (IFormElement)new GroupRepeatableFormElement(structureGroup) : new GroupFormElement(structureGroup);
                    }
                }
            }
            // This is null when structure is null or matches none of the handled kinds or types.
            return formElement;
        }
    }
}
