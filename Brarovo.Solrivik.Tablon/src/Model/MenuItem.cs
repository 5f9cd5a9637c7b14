/*
 * A plain menu entry: a title, an icon, disclosure text, a route with its parameters, and flags
 * for showing the icon, separator and disclosure.
 */
using System;

namespace Brarovo.Solrivik.Tablon.Model
{
    public class MenuItem
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public string Disclosure { get; set; }
        public string Route { get; set; }
        public Boolean HasIcon { get; set; }
        public Boolean HasSeparator { get; set; }
        public Boolean HasDisclosure { get; set; }
        public String[] Parameters { get; set; }
    }
}
