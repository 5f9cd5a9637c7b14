/*
 * Declares a static Calendar class whose only member, Init, has an empty body, so calling it runs
 * no code and changes no state.
 */
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Brarovo.Solrivik.Comun.Controls;
using Java.Lang;
using Java.Util;
using System;
using Uri = Android.Net.Uri;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public static class Calendar
    {
        public static void Init()
        {
        }
    }
}
