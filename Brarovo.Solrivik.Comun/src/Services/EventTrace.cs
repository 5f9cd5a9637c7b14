/*
 * Holds a fixed event name and property dictionary supplied by the caller, and returns both
 * unchanged through the IEventTrace members.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Services
{
    public class EventTrace : IEventTrace
    {
        private readonly string name;
        /// <summary>
        /// Stores the caller's dictionary reference, so later changes the caller makes to it show
        /// up here.
        /// </summary>
        private readonly IDictionary<string, string> properties;


        public EventTrace(string name, IDictionary<string, string> properties)
            : base()
        {
            this.name = name;
            this.properties = properties;
        }


        public string Name
        {
            get { return name; }
        }


        public IDictionary<string, string> Properties
        {
            get { return properties; }
        }
    }
}
