/*
 * Binds a Java callback interface so managed classes can implement it, and wraps Java
 * implementations through the invoker class named in the Register attribute.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Github.Barteksc.Pdfviewer.Listener
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.github.barteksc.pdfviewer.listener']/interface[@name='OnLoadCompleteListener']"
	[Register ("com/github/barteksc/pdfviewer/listener/OnLoadCompleteListener", "", "Com.Github.Barteksc.Pdfviewer.Listener.IOnLoadCompleteListenerInvoker")]
	public interface IOnLoadCompleteListener : IJavaObject, IDisposable, IJavaPeerable {
		/// <summary>
		/// JNI signature (I)V means one int argument and no return value.
		/// </summary>
		[Register ("loadComplete", "(I)V", "GetLoadComplete_IHandler:Com.Github.Barteksc.Pdfviewer.Listener.IOnLoadCompleteListenerInvoker, Components.Droid")]
		unsafe void LoadComplete (int p0);
	}
}
