/*
 * Base description of a content field: its path, translatable flag and input type.
 */
namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class Field
    {
        public string Path { get; set; }
        public bool Translatable { get; set; }
        public string InputType { get; set; }
    }
}
