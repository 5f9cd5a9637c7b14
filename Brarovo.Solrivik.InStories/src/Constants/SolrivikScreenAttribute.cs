using System;

namespace Brarovo.Solrivik.InStories.Constants
{
    /// <summary>
    /// Gives a page the screen name analytics records for it, in place of its class name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class SolrivikScreenAttribute : Attribute
    {
        public string ScreenName { get; }

        public SolrivikScreenAttribute(string screenName)
        {
            ScreenName = screenName;
        }
    }
}
