/*
 * Base for the content field inputs listed in Version.ContentFields, giving each a path, a
 * translatable flag and an input type.
 */
namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class Field
    {
        public string Path { get; set; }

        public bool Translatable { get; set; }

        public string InputType { get; set; }
    }
}
