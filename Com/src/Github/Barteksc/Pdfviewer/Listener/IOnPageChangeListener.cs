/*
 * Binds a Java callback interface with a single two-int method, so managed classes can implement
 * it and Java implementations are wrapped by the named invoker type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Github.Barteksc.Pdfviewer.Listener
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.github.barteksc.pdfviewer.listener']/interface[@name='OnPageChangeListener']"
	[Register ("com/github/barteksc/pdfviewer/listener/OnPageChangeListener", "", "Com.Github.Barteksc.Pdfviewer.Listener.IOnPageChangeListenerInvoker")]
	public interface IOnPageChangeListener : IJavaObject, IDisposable, IJavaPeerable {
		/// <summary>
		/// Signature (II)V takes two ints and returns nothing, with p0 and p1 in Java's order.
		/// </summary>
		[Register ("onPageChanged", "(II)V", "GetOnPageChanged_IIHandler:Com.Github.Barteksc.Pdfviewer.Listener.IOnPageChangeListenerInvoker, Components.Droid")]
		unsafe void OnPageChanged (int p0, int p1);
	}
}
