/*
 * Wraps a field structure in a typed element so that each kind of form field is its own class; the
 * subclasses add nothing beyond their constructors, except that the radio buttons element exposes
 * its options. Text, date, multimedia and checkbox elements hold a StructureField, the three
 * selector kinds a StructureFieldSelector, and the two group kinds a StructureFieldGroup, all
 * constrained to StructureFieldBase. A single kind and its repeatable kind share a structure type
 * and differ only by class.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// The form elements FormsFactory builds, one per kind of field structure (text, date,
    /// multimedia, checkbox, selectors and groups, single or repeatable).
    /// </summary>
    public abstract class FormElement<TStructure> : IFormElement where TStructure : StructureFieldBase
    {
        /// <summary>
        /// The structure may be null; Name then reads as null rather than throwing.
        /// </summary>
        protected FormElement(TStructure structure)
        {
            Structure = structure;
        }

        public TStructure Structure { get; }

        /// <summary>
        /// Read from the structure on each access, not stored, so it follows whatever the structure
        /// holds.
        /// </summary>
        public string Name => Structure?.Name;
    }

    public class TextFormElement : FormElement<StructureField>
    {
        public TextFormElement(StructureField structure) : base(structure) { }
    }

    public class TextRepeatableFormElement : FormElement<StructureField>
    {
        public TextRepeatableFormElement(StructureField structure) : base(structure) { }
    }

    public class DateFormElement : FormElement<StructureField>
    {
        public DateFormElement(StructureField structure) : base(structure) { }
    }

    public class DateRepeatableFormElement : FormElement<StructureField>
    {
        public DateRepeatableFormElement(StructureField structure) : base(structure) { }
    }

    public class MultimediaFormElement : FormElement<StructureField>
    {
        public MultimediaFormElement(StructureField structure) : base(structure) { }
    }

    public class MultimediaRepeatableFormElement : FormElement<StructureField>
    {
        public MultimediaRepeatableFormElement(StructureField structure) : base(structure) { }
    }

    public class CheckboxFormElement : FormElement<StructureField>
    {
        public CheckboxFormElement(StructureField structure) : base(structure) { }
    }

    public class SelectorFormElement : FormElement<StructureFieldSelector>
    {
        public SelectorFormElement(StructureFieldSelector structure) : base(structure) { }
    }

    public class SelectorMultipleFormElement : FormElement<StructureFieldSelector>
    {
        public SelectorMultipleFormElement(StructureFieldSelector structure) : base(structure) { }
    }

    public class SelectorRadioButtonsFormElement : FormElement<StructureFieldSelector>
    {
        /// <summary>
        /// Options, like Name, reads as null when the structure is null.
        /// </summary>
        public SelectorRadioButtonsFormElement(StructureFieldSelector structure) : base(structure) { }

        /// <summary>
        /// The options to choose from: the key is sent, the value is shown.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> Options => Structure?.Options;
    }

    public class GroupFormElement : FormElement<StructureFieldGroup>
    {
        public GroupFormElement(StructureFieldGroup structure) : base(structure) { }
    }

    public class GroupRepeatableFormElement : FormElement<StructureFieldGroup>
    {
        public GroupRepeatableFormElement(StructureFieldGroup structure) : base(structure) { }
    }
}
