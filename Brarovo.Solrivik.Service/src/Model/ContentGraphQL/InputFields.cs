/*
 * Plain input-field classes with no JSON attributes, so they serialize under their C# names, and
 * CheckBoxField and MediaField each add a value to the shared Field base.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class CheckBoxField : Field
    {
        public IEnumerable<bool> Value { get; set; }
    }

    public class Field
    {
        public string Path { get; set; }

        public bool Translatable { get; set; }

        public string InputType { get; set; }
    }

    public class MediaField : Field
    {
        public MediaInfo MediaInfo { get; set; }
    }

    public class MediaInfo
    {
        public string Id { get; set; }
    }
}
