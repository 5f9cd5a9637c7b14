/*
 * Exposes an existing Java Activity class to managed code. A static peer-member table resolves the
 * Java class and caches its member IDs. The constructors either adopt a Java object that already
 * exists or create a new one through JNI. DoNotGenerateAcw means no Java wrapper is built for this
 * type, so the Java class must already be present.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Valvivia.Plugins.CarouselViewer
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.valvivia.plugins.CarouselViewer']/class[@name='CarouselImageViewerActivity']"
	[global::Android.Runtime.Register ("com/valvivia/plugins/CarouselViewer/CarouselImageViewerActivity", DoNotGenerateAcw=true)]
	public class CarouselImageViewerActivity : global::Android.App.Activity {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/valvivia/plugins/CarouselViewer/CarouselImageViewerActivity", typeof (CarouselImageViewerActivity));
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Called when a Java instance already exists; it only wraps the handle, and transfer
		/// decides whether the wrapper takes ownership of the reference.
		/// </summary>
		protected CarouselImageViewerActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.valvivia.plugins.CarouselViewer']/class[@name='CarouselImageViewerActivity']/constructor[@name='CarouselImageViewerActivity' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe CarouselImageViewerActivity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java instance already backs this object, so a second Java
			// object is not created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Calls the Java no-argument constructor for the runtime type and takes ownership of
			// the new local reference. The runtime then finishes linking the Java object to this
			// managed peer.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}
