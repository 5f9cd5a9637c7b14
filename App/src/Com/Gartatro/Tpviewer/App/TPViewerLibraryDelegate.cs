/*
 * Wraps a Java class through JNI so managed code can call its instance methods and Java can call
 * managed overrides of them. Each Java method has a public virtual method that converts its
 * arguments to JNI values and calls the Java method by a "name.signature" id through the shared
 * _members table. It also has a static n_ callback and a Get…Handler, named in the method's
 * Register attribute, that builds the delegate once; the callback finds the managed wrapper for
 * the Java object and calls the virtual method. String arguments become JNI local references that
 * are deleted in finally blocks, and object arguments pass their handle and are kept alive until
 * the call returns.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;
using System;

namespace Com.Gartatro.Tpviewer.App {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.gartatro.tpviewer.app']/class[@name='TPViewerLibraryDelegate']"
	[global::Android.Runtime.Register ("com/gartatro/tpviewer/app/TPViewerLibraryDelegate", DoNotGenerateAcw=true)]
	public partial class TPViewerLibraryDelegate : global::Com.Gartatro.Tpviewer.App.TPViewerAppDelegate {
		/// <summary>
		/// One table for the whole class, bound to the Java class name. Every property and method
		/// call below resolves its Java class and method ids through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/gartatro/tpviewer/app/TPViewerLibraryDelegate", typeof (TPViewerLibraryDelegate));

		/// <summary>
		/// The 'new' modifier hides the base class's class_ref, so code in this class gets this
		/// Java class's handle rather than the parent's.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Returning this class's table makes base-class code that asks for JniPeerMembers
			// resolve against this Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
		protected override IntPtr ThresholdClass {
			// This comes from the same _members table as ThresholdType below, so the Java class
			// handle and the managed type always describe the same class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this to wrap a Java object that already exists; transfer says whether
		/// this wrapper takes over the given reference.
		/// </summary>
		protected TPViewerLibraryDelegate (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe TPViewerLibraryDelegate () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached, for example through the
			// wrapping constructor path, so no second Java object is created.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// The runtime type of this is passed, not typeof(TPViewerLibraryDelegate), so a
			// managed subclass is created as itself.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The handle must be set before FinishCreateInstance runs the Java no-argument
			// constructor "()V" on the object. TransferLocalRef hands the local reference to this
			// wrapper.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Cached after the first request so every registration reuses one delegate. Holding it in
		/// a static field also keeps it from being collected while native code can still call it.
		/// </summary>
		static Delegate? cb_cleanAllStoredData;
#pragma warning disable 0169
		/// <summary>
		/// The cast fixes the native shape: env and object pointers, no arguments, void return.
		/// </summary>
		static Delegate GetCleanAllStoredDataHandler ()
		{
			if (cb_cleanAllStoredData == null)
				cb_cleanAllStoredData = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_CleanAllStoredData);
			return cb_cleanAllStoredData;
		}

		static void n_CleanAllStoredData (IntPtr jnienv, IntPtr native__this)
		{
			// This finds the existing managed wrapper for the Java object without taking ownership
			// of the reference. The call below is virtual, so a managed override runs instead of
			// calling straight back into Java.
			var __this = global::Java.Lang.Object.GetObject<TPViewerLibraryDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.CleanAllStoredData ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("cleanAllStoredData", "()V", "GetCleanAllStoredDataHandler")]
		public virtual unsafe void CleanAllStoredData ()
		{
			// The id joins the Java method name and its JNI signature; _members uses it to look up
			// the method id. The args pointer is null because the method takes no arguments.
			const string __id = "cleanAllStoredData.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_prepareReadingBundle_Ljava_lang_String_Lcom_gartatro_tpviewer_app_TabletPlanetActionCallback_;
#pragma warning disable 0169
		static Delegate GetPrepareReadingBundle_Ljava_lang_String_Lcom_gartatro_tpviewer_app_TabletPlanetActionCallback_Handler ()
		{
			if (cb_prepareReadingBundle_Ljava_lang_String_Lcom_gartatro_tpviewer_app_TabletPlanetActionCallback_ == null)
				cb_prepareReadingBundle_Ljava_lang_String_Lcom_gartatro_tpviewer_app_TabletPlanetActionCallback_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_PrepareReadingBundle_Ljava_lang_String_Lcom_gartatro_tpviewer_app_TabletPlanetActionCallback_);
			return cb_prepareReadingBundle_Ljava_lang_String_Lcom_gartatro_tpviewer_app_TabletPlanetActionCallback_;
		}

		/// <summary>
		/// A Java null for either argument arrives here as a C# null. The ! below only silences the
		/// nullable check, so an override can still receive null.
		/// </summary>
		static void n_PrepareReadingBundle_Ljava_lang_String_Lcom_gartatro_tpviewer_app_TabletPlanetActionCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<TPViewerLibraryDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Gartatro.Tpviewer.App.TabletPlanetActionCallback? p1 = global::Java.Lang.Object.GetObject<global::Com.Gartatro.Tpviewer.App.TabletPlanetActionCallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.PrepareReadingBundle (p0!, p1);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("prepareReadingBundle", "(Ljava/lang/String;Lcom/gartatro/tpviewer/app/TabletPlanetActionCallback;)V", "GetPrepareReadingBundle_Ljava_lang_String_Lcom_gartatro_tpviewer_app_TabletPlanetActionCallback_Handler")]
		public virtual unsafe void PrepareReadingBundle (string? p0, global::Com.Gartatro.Tpviewer.App.TabletPlanetActionCallback? p1)
		{
			// NewString creates a JNI local reference before the try, and the finally deletes it
			// after the call. This stops repeated calls from adding up local references.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			const string __id = "prepareReadingBundle.(Ljava/lang/String;Lcom/gartatro/tpviewer/app/TabletPlanetActionCallback;)V";
			try {
				// The arguments stay on the stack and must be in the order of the Java signature:
				// the String first, then the callback.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				// A null callback is passed as IntPtr.Zero, so Java receives null.
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				// After its Handle is read, nothing else in this method refers to p1. KeepAlive
				// keeps the wrapper and its handle valid until the Java call has returned.
				global::System.GC.KeepAlive (p1);
			}
		}

		static Delegate? cb_presentCurrentReadingBundle_Landroid_app_Activity_;
#pragma warning disable 0169
		static Delegate GetPresentCurrentReadingBundle_Landroid_app_Activity_Handler ()
		{
			if (cb_presentCurrentReadingBundle_Landroid_app_Activity_ == null)
				cb_presentCurrentReadingBundle_Landroid_app_Activity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PresentCurrentReadingBundle_Landroid_app_Activity_);
			return cb_presentCurrentReadingBundle_Landroid_app_Activity_;
		}

		static void n_PresentCurrentReadingBundle_Landroid_app_Activity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<TPViewerLibraryDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Activity wrapper is looked up, or created, without taking ownership of the
			// reference Java passed in.
			global::Android.App.Activity? p0 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PresentCurrentReadingBundle (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("presentCurrentReadingBundle", "(Landroid/app/Activity;)V", "GetPresentCurrentReadingBundle_Landroid_app_Activity_Handler")]
		public virtual unsafe void PresentCurrentReadingBundle (global::Android.App.Activity? p0)
		{
			const string __id = "presentCurrentReadingBundle.(Landroid/app/Activity;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Only the handle crosses to Java; a null Activity becomes a Java null.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// This keeps the Activity wrapper reachable until the Java call has returned.
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_presentEnterpriseKiosk_Landroid_app_Activity_;
#pragma warning disable 0169
		static Delegate GetPresentEnterpriseKiosk_Landroid_app_Activity_Handler ()
		{
			if (cb_presentEnterpriseKiosk_Landroid_app_Activity_ == null)
				cb_presentEnterpriseKiosk_Landroid_app_Activity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_PresentEnterpriseKiosk_Landroid_app_Activity_);
			return cb_presentEnterpriseKiosk_Landroid_app_Activity_;
		}

		static void n_PresentEnterpriseKiosk_Landroid_app_Activity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<TPViewerLibraryDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same lookup as in the other Activity callback: the reference stays owned by Java.
			global::Android.App.Activity? p0 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PresentEnterpriseKiosk (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("presentEnterpriseKiosk", "(Landroid/app/Activity;)V", "GetPresentEnterpriseKiosk_Landroid_app_Activity_Handler")]
		public virtual unsafe void PresentEnterpriseKiosk (global::Android.App.Activity? p0)
		{
			const string __id = "presentEnterpriseKiosk.(Landroid/app/Activity;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null Activity is passed as IntPtr.Zero.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_reorganizeStoredData;
#pragma warning disable 0169
		static Delegate GetReorganizeStoredDataHandler ()
		{
			if (cb_reorganizeStoredData == null)
				cb_reorganizeStoredData = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ReorganizeStoredData);
			return cb_reorganizeStoredData;
		}

		static void n_ReorganizeStoredData (IntPtr jnienv, IntPtr native__this)
		{
			// Same dispatch as the other no-argument callback: find the wrapper, then make the
			// virtual call.
			var __this = global::Java.Lang.Object.GetObject<TPViewerLibraryDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ReorganizeStoredData ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("reorganizeStoredData", "()V", "GetReorganizeStoredDataHandler")]
		public virtual unsafe void ReorganizeStoredData ()
		{
			const string __id = "reorganizeStoredData.()V";
			// No arguments, so no local references need cleaning up.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_setAppKey_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetAppKey_Ljava_lang_String_Handler ()
		{
			// Unlike the void callbacks, this uses the _Z delegate shape, so the managed bool is
			// returned to Java.
			if (cb_setAppKey_Ljava_lang_String_ == null)
				cb_setAppKey_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_SetAppKey_Ljava_lang_String_);
			return cb_setAppKey_Ljava_lang_String_;
		}

		static bool n_SetAppKey_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<TPViewerLibraryDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The override's result is passed straight back as the Java boolean.
			bool __ret = __this.SetAppKey (p0!);
			return __ret;
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setAppKey", "(Ljava/lang/String;)Z", "GetSetAppKey_Ljava_lang_String_Handler")]
		public virtual unsafe bool SetAppKey (string? p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			const string __id = "setAppKey.(Ljava/lang/String;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				// The return happens inside the try, so the finally still deletes the string's
				// local reference before the value reaches the caller.
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate? cb_setEnvironmentValueForKey_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetEnvironmentValueForKey_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_setEnvironmentValueForKey_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_setEnvironmentValueForKey_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_SetEnvironmentValueForKey_Ljava_lang_String_Ljava_lang_String_);
			return cb_setEnvironmentValueForKey_Ljava_lang_String_Ljava_lang_String_;
		}

		static void n_SetEnvironmentValueForKey_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			var __this = global::Java.Lang.Object.GetObject<TPViewerLibraryDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			// The two strings are converted independently; p0 stays first, matching the signature
			// order.
			__this.SetEnvironmentValueForKey (p0!, p1!);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setEnvironmentValueForKey", "(Ljava/lang/String;Ljava/lang/String;)V", "GetSetEnvironmentValueForKey_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void SetEnvironmentValueForKey (string? p0, string? p1)
		{
			// Both strings become local references, and each is deleted in the finally below.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			const string __id = "setEnvironmentValueForKey.(Ljava/lang/String;Ljava/lang/String;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				// Argument order matches the signature: p0 at index 0, then p1.
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		static Delegate? cb_setHostActivity_Ljava_lang_Class_;
#pragma warning disable 0169
		static Delegate GetSetHostActivity_Ljava_lang_Class_Handler ()
		{
			if (cb_setHostActivity_Ljava_lang_Class_ == null)
				cb_setHostActivity_Ljava_lang_Class_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetHostActivity_Ljava_lang_Class_);
			return cb_setHostActivity_Ljava_lang_Class_;
		}

		static void n_SetHostActivity_Ljava_lang_Class_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<TPViewerLibraryDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The argument is a Java Class object, not an Activity instance, so it is wrapped as
			// Java.Lang.Class.
			global::Java.Lang.Class? p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetHostActivity (p0);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setHostActivity", "(Ljava/lang/Class;)V", "GetSetHostActivity_Ljava_lang_Class_Handler")]
		public virtual unsafe void SetHostActivity (global::Java.Lang.Class? p0)
		{
			const string __id = "setHostActivity.(Ljava/lang/Class;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The Class handle is passed as is; null becomes IntPtr.Zero.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// This keeps the Class wrapper reachable until the Java call has returned.
				global::System.GC.KeepAlive (p0);
			}
		}

		static Delegate? cb_setLanguageCode_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetLanguageCode_Ljava_lang_String_Handler ()
		{
			if (cb_setLanguageCode_Ljava_lang_String_ == null)
				cb_setLanguageCode_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetLanguageCode_Ljava_lang_String_);
			return cb_setLanguageCode_Ljava_lang_String_;
		}

		static void n_SetLanguageCode_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<TPViewerLibraryDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The string is copied from the JNI reference without taking ownership of it.
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetLanguageCode (p0!);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setLanguageCode", "(Ljava/lang/String;)V", "GetSetLanguageCode_Ljava_lang_String_Handler")]
		public virtual unsafe void SetLanguageCode (string? p0)
		{
			// The local reference is made before the try so the finally can always delete it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			const string __id = "setLanguageCode.(Ljava/lang/String;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate? cb_setPassword_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetPassword_Ljava_lang_String_Handler ()
		{
			if (cb_setPassword_Ljava_lang_String_ == null)
				cb_setPassword_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPassword_Ljava_lang_String_);
			return cb_setPassword_Ljava_lang_String_;
		}

		static void n_SetPassword_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<TPViewerLibraryDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// As with the other single-string callbacks, a Java null arrives as a C# null despite
			// the !.
			__this.SetPassword (p0!);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setPassword", "(Ljava/lang/String;)V", "GetSetPassword_Ljava_lang_String_Handler")]
		public virtual unsafe void SetPassword (string? p0)
		{
			// The local reference is deleted in the finally even if the Java call throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			const string __id = "setPassword.(Ljava/lang/String;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static Delegate? cb_setUser_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetUser_Ljava_lang_String_Handler ()
		{
			if (cb_setUser_Ljava_lang_String_ == null)
				cb_setUser_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetUser_Ljava_lang_String_);
			return cb_setUser_Ljava_lang_String_;
		}

		static void n_SetUser_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var __this = global::Java.Lang.Object.GetObject<TPViewerLibraryDelegate> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			// The string is copied from the JNI reference, and the virtual call lets a managed
			// override handle it.
			__this.SetUser (p0!);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setUser", "(Ljava/lang/String;)V", "GetSetUser_Ljava_lang_String_Handler")]
		public virtual unsafe void SetUser (string? p0)
		{
			// This follows the same create, call, then delete order for the local reference as the
			// other string setters.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			const string __id = "setUser.(Ljava/lang/String;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

	}
}
