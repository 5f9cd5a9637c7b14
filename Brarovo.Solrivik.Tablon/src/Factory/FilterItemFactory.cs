/*
 * Builds filter items in two ways. One maps service fields by their type string; the other wraps a
 * plain description with options or text in a synthetic filterable Field. The type mapping mirrors
 * the one used for characteristic items, and unsupported types yield null.
 */
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Service.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Tablon.Factory
{
    public static class FilterItemFactory
    {
        /// <summary>
        /// Returns null for a null field or an unrecognised type; type matching is case-sensitive.
        /// </summary>
        public static FilterItemBase Create(Field field)
        {
            if (field != null)
            {
                if (field.Type.Equals("NUMBER"))
                {
                    return new FilterNumberItem(field);
                }
                else if (field.Type.Equals("CHECK"))
                {
                    return new FilterCheckItem(field);
                }
                else if (field.Type.Equals("TEXT") || field.Type.Equals("RICH_TEXT") || field.Type.Equals("TEXT_BOX"))
                {
                    return new FilterTextItem(field);
                }
                else if (field.Type.Equals("COMBO") || field.Type.Equals("MULTIPLE"))
                {
                    return new FilterComboItem(field);
                }
            }
            return null;
        }

        public static IList<FilterItemBase> Create(IList<Field> fields)
        {
            if (fields == null)
            {
                return null;
            }

            // Only filterable fields are kept, in input order; a filterable field of an
            // unsupported type still produces a null entry.
            return new List<FilterItemBase>(fields.Where(f => f.IsFilterable).Select(f => Create(f)));
        }
        /// <summary>
        /// Wraps the options in a COMBO field marked filterable. Each OptionItem's Key becomes the
        /// Option key and its Value becomes the default name text. initialValueKey is passed to
        /// FilterComboItem unchanged.
        /// </summary>
        public static FilterItemBase CreateFilterComboItem(String description, IList<OptionItem> options, string initialValueKey = "")
        {
            return new FilterComboItem(
                new Field()
                {
                    IsFilterable = true,
                    Name = new TranslatedText()
                    {
                        DefaultText = description
                    },
                    Type = "COMBO",
                    Options = new List<Option>(options.Select(o =>
                        new Option()
                        {
                            Key = o.Key,
                            Name = new TranslatedText()
                            {
                                DefaultText = o.Value
                            }
                        }))
                }, initialValueKey);
        }

        /// <summary>
        /// Same approach for a free-text filter: a filterable TEXT field named by description, with
        /// text passed to FilterTextItem.
        /// </summary>
        public static FilterItemBase CreateFilterTextItem(String description, String text)
        {
            return new FilterTextItem(
                new Field()
                {
                    IsFilterable = true,
                    Name = new TranslatedText()
                    {
                        DefaultText = description
                    },
                    Type = "TEXT"
                }, text);
        }
    }
}
