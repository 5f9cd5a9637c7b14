/*
 * Mirrors a Java enum as a sealed managed class, with four static properties that return its
 * constants. Each property reads the Java static field by name and signature on every access and
 * wraps the reference it gets back. ValueOf and Values forward to the enum's static Java methods.
 * ValueOf turns the managed string into a Java string local reference and releases it whether or
 * not the call succeeds.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Valvivia.Plugins.CropperViewer
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropState']"
	[global::Android.Runtime.Register ("com/valvivia/plugins/CropperViewer/CropState", DoNotGenerateAcw=true)]
	public sealed class CropState : global::Java.Lang.Enum {
		/// <summary>
		/// Shared JNI lookup for the Java enum class, which caches the field and method IDs used by
		/// every member below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/valvivia/plugins/CropperViewer/CropState", typeof (CropState));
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
		/// Internal, so instances come only from wrapping Java references and outside code can
		/// never create one with new.
		/// </summary>
		internal CropState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropState']/field[@name='ERROR']"
		[Register ("ERROR")]
		public static global::Com.Valvivia.Plugins.CropperViewer.CropState Error {
			get {
				const string __id = "ERROR.Lcom/valvivia/plugins/CropperViewer/CropState;";
				// Reads the static field through the cached field ID on each access, and the value
				// is not stored on the managed side.
				var __rm = _members.StaticFields.GetObjectValue (__id);
				// Takes ownership of the local reference. A Java enum constant field is never
				// null, which is why the ! is used.
				return global::Java.Lang.Object.GetObject<global::Com.Valvivia.Plugins.CropperViewer.CropState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropState']/field[@name='FAILURE_GESTURE_IN_PROCESS']"
		[Register ("FAILURE_GESTURE_IN_PROCESS")]
		public static global::Com.Valvivia.Plugins.CropperViewer.CropState FailureGestureInProcess {
			get {
				const string __id = "FAILURE_GESTURE_IN_PROCESS.Lcom/valvivia/plugins/CropperViewer/CropState;";
				// Same field read as Error, with only the field name in the key changed.
				var __rm = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Valvivia.Plugins.CropperViewer.CropState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropState']/field[@name='STARTED']"
		[Register ("STARTED")]
		public static global::Com.Valvivia.Plugins.CropperViewer.CropState Started {
			get {
				const string __id = "STARTED.Lcom/valvivia/plugins/CropperViewer/CropState;";
				// Same field read as Error, keyed by the STARTED field.
				var __rm = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Valvivia.Plugins.CropperViewer.CropState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropState']/field[@name='SUCCESS']"
		[Register ("SUCCESS")]
		public static global::Com.Valvivia.Plugins.CropperViewer.CropState Success {
			get {
				const string __id = "SUCCESS.Lcom/valvivia/plugins/CropperViewer/CropState;";
				// Same field read as Error, keyed by the SUCCESS field.
				var __rm = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Com.Valvivia.Plugins.CropperViewer.CropState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropState']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/valvivia/plugins/CropperViewer/CropState;", "")]
		public static unsafe global::Com.Valvivia.Plugins.CropperViewer.CropState ValueOf (string name)
		{
			// Creates a Java string local reference for the name. An unknown name makes Java's
			// valueOf throw IllegalArgumentException, which reaches the caller as a managed
			// exception.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				// A single argument slot on the stack, which lives only for the duration of this
				// call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				// A static call resolved by name and signature. For example, ValueOf("SUCCESS")
				// returns the same Java constant that the Success property reads.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/valvivia/plugins/CropperViewer/CropState;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Valvivia.Plugins.CropperViewer.CropState> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Runs after the call whether it returned or threw, so the string's local
				// reference is always released.
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropState']/method[@name='values' and count(parameter)=0]"
		[Register ("values", "()[Lcom/valvivia/plugins/CropperViewer/CropState;", "")]
		public static unsafe global::Com.Valvivia.Plugins.CropperViewer.CropState[] Values ()
		{
			const string __id = "values.()[Lcom/valvivia/plugins/CropperViewer/CropState;";
			// Java's values() returns a new array on each call.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			// Converts the Java array into a managed array with one wrapper per constant, and
			// takes ownership of the Java array's local reference.
			return (global::Com.Valvivia.Plugins.CropperViewer.CropState[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Valvivia.Plugins.CropperViewer.CropState));
		}
	}
}
