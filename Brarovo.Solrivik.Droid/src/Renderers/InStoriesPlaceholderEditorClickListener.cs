/*
 * Click listener for the native editor that tells the InStoriesPlaceholderEditor its cursor has
 * moved.
 */
using Android.Views;
using Brarovo.Solrivik.Comun.Controls;
using System;

namespace Brarovo.Solrivik.Droid.Renderers
{
    class InStoriesPlaceholderEditorClickListener: Java.Lang.Object, View.IOnClickListener
    {
        /// <summary>
        /// Held weakly so the native listener does not keep the shared editor alive; clicks after
        /// it is collected do nothing.
        /// </summary>
        readonly WeakReference<InStoriesPlaceholderEditor> weakPlaceholderEditor;
        public InStoriesPlaceholderEditorClickListener(InStoriesPlaceholderEditor placeholderEditor)
        {
            weakPlaceholderEditor = new WeakReference<InStoriesPlaceholderEditor>(placeholderEditor);
        }
        public void OnClick(View v)
        {
            if (weakPlaceholderEditor != null && weakPlaceholderEditor.TryGetTarget(out InStoriesPlaceholderEditor placeholderEditor))
            {
                placeholderEditor.CursorChanged();
            }
        }
    }
}
