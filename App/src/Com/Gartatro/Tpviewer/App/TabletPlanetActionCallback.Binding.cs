using Android.Runtime;
using System;

namespace Com.Gartatro.Tpviewer.App {
    [Register("com/gartatro/tpviewer/app/TabletPlanetActionCallback")]
    abstract public partial class TabletPlanetActionCallback : global::Java.Lang.Object {

    }
}
