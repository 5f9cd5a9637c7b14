/*
 * Describes a page becoming visible as an event with a constant name and one "Type" property
 * holding the page's runtime class name.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    public class PageAppearingEventTrace : IEventTrace
    {
        public string Name
        {
            get { return "PAGE APPEARING"; }
        }


        public IDictionary<string, string> Properties { get; }


        public PageAppearingEventTrace(Page page)
            : base()
        {
            // A null page still yields the "Type" key, but with a null value.
            Properties = new Dictionary<string, string>
            {
                { "Type", page?.GetType().Name }
            };
        }
    }
}
