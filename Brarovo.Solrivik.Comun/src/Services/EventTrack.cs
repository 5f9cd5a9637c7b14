/*
 * Holds the category, action and label of one analytics event; the values are set once in the
 * constructor and are read-only from outside.
 */
namespace Brarovo.Solrivik.Comun.Services
{
    public class EventTrack
    {
        public string Category { get; private set; }
        public string Action { get; private set; }
        public string Label { get; private set; }

        public EventTrack(string category, string action, string label)
        {
            Category = category;
            Action = action;
            Label = label;
        }
    }
}
