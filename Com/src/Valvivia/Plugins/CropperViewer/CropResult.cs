/*
 * Wraps a Java object whose two getters return a CropInfo and a CropState. Managed reads of the
 * properties call the Java getters through JNI. Each getter also has a static n_ callback and a
 * delegate built on first request, so Java can call into a managed subclass that overrides the
 * property. The callback delegates are cached in static fields and reused after that.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Valvivia.Plugins.CropperViewer
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropResult']"
	[global::Android.Runtime.Register ("com/valvivia/plugins/CropperViewer/CropResult", DoNotGenerateAcw=true)]
	public class CropResult : global::Java.Lang.Object {
		/// <summary>
		/// Holds the JNI class lookup and the method-ID cache shared by all instances, and every
		/// accessor below goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/valvivia/plugins/CropperViewer/CropResult", typeof (CropResult));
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

		protected CropResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate? cb_getCropInfo;
#pragma warning disable 0169
		static Delegate GetGetCropInfoHandler ()
		{
			// Built only on the first request and then returned from the cache for every later
			// registration.
			if (cb_getCropInfo == null)
				cb_getCropInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCropInfo);
			return cb_getCropInfo;
		}

		static IntPtr n_GetCropInfo (IntPtr jnienv, IntPtr native__this)
		{
			// Finds the managed peer for the Java this without taking ownership of that handle. It
			// then returns a new local reference to the property value, which JNI passes back to
			// the Java caller.
			global::Com.Valvivia.Plugins.CropperViewer.CropResult __this = global::Java.Lang.Object.GetObject<global::Com.Valvivia.Plugins.CropperViewer.CropResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.CropInfo);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropResult']/method[@name='getCropInfo' and count(parameter)=0]"
		public virtual unsafe global::Com.Valvivia.Plugins.CropperViewer.CropInfo? CropInfo {
			[Register ("getCropInfo", "()Lcom/valvivia/plugins/CropperViewer/CropInfo;", "GetGetCropInfoHandler")]
			get {
				const string __id = "getCropInfo.()Lcom/valvivia/plugins/CropperViewer/CropInfo;";
				// The call dispatches virtually on the Java side, so an override in a Java
				// subclass runs. GetObject takes ownership of the returned local reference, and a
				// null Java result gives null here.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Valvivia.Plugins.CropperViewer.CropInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getState;
#pragma warning disable 0169
		static Delegate GetGetStateHandler ()
		{
			if (cb_getState == null)
				cb_getState = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetState);
			return cb_getState;
		}

		static IntPtr n_GetState (IntPtr jnienv, IntPtr native__this)
		{
			// Works the same way as n_GetCropInfo, but reads State instead of CropInfo.
			global::Com.Valvivia.Plugins.CropperViewer.CropResult __this = global::Java.Lang.Object.GetObject<global::Com.Valvivia.Plugins.CropperViewer.CropResult> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.State);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropResult']/method[@name='getState' and count(parameter)=0]"
		public virtual unsafe global::Com.Valvivia.Plugins.CropperViewer.CropState State {
			[Register ("getState", "()Lcom/valvivia/plugins/CropperViewer/CropState;", "GetGetStateHandler")]
			get {
				const string __id = "getState.()Lcom/valvivia/plugins/CropperViewer/CropState;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Unlike CropInfo, this result is typed as non-nullable and asserted with !.
				return global::Java.Lang.Object.GetObject<global::Com.Valvivia.Plugins.CropperViewer.CropState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}
	}
}
