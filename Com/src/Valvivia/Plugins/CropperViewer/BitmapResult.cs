/*
 * Wraps the Java class com/valvivia/plugins/CropperViewer/BitmapResult as a managed peer of
 * Java.Lang.Object. The class resolves its Java class once through _members, and it has a
 * constructor that wraps an existing Java object. Its Bitmap getter calls Java getBitmap() through
 * JNI. When Java calls getBitmap on an overriding managed subclass, n_GetBitmap routes that call
 * back to the managed getter. The other BitmapResult declaration adds State in the same way,
 * sharing _members.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Valvivia.Plugins.CropperViewer
{
    [Register("com/valvivia/plugins/CropperViewer/BitmapResult", DoNotGenerateAcw = true)]
    public partial class BitmapResult : global::Java.Lang.Object
    {
        /// <summary>
        /// _members caches the Java class and the method IDs it looks up by name plus JNI
        /// signature. Every member of BitmapResult goes through it, including State.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/valvivia/plugins/CropperViewer/BitmapResult", typeof(BitmapResult));

        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// The runtime uses this constructor to wrap a Java object that already exists. transfer
        /// decides whether the new peer takes over the given reference or leaves it with the
        /// caller.
        /// </summary>
        protected BitmapResult(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        static Delegate? cb_getBitmap;
#pragma warning disable 0169
        static Delegate GetGetBitmapHandler() => cb_getBitmap ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetBitmap));

        /// <summary>
        /// This is the entry point from Java. It finds the managed peer without taking the caller's
        /// reference (DoNotTransfer) and reads the virtual Bitmap property, so a managed override
        /// supplies the value.
        /// </summary>
        static IntPtr n_GetBitmap(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<BitmapResult>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle(__this.Bitmap);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='BitmapResult']/method[@name='getBitmap' and count(parameter)=0]"
        public virtual global::Android.Graphics.Bitmap? Bitmap
        {
            // Register ties the getter to Java getBitmap with the signature
            // ()Landroid/graphics/Bitmap; and names GetGetBitmapHandler as the factory for its
            // native callback.
            [Register("getBitmap", "()Landroid/graphics/Bitmap;", "GetGetBitmapHandler")]
            get { return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap>(_members.InstanceMethods.InvokeVirtualObjectMethod("getBitmap.()Landroid/graphics/Bitmap;", this, null).Handle, JniHandleOwnership.TransferLocalRef); }
        }
    }
}
