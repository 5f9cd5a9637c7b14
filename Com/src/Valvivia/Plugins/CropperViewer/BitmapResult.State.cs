/*
 * Exposes the Java getState() of BitmapResult as the State property in both directions. Managed
 * reads call the Java method through JNI. When Java calls getState on an overriding managed
 * subclass, the call comes back through n_GetState.
 */
using System;
using Android.Runtime;

namespace Com.Valvivia.Plugins.CropperViewer
{
    public partial class BitmapResult
    {
        static Delegate? cb_getState;
#pragma warning disable 0169
        /// <summary>
        /// The delegate is built on the first request and kept in cb_getState, so later
        /// registrations reuse it.
        /// </summary>
        static Delegate GetGetStateHandler() => cb_getState ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetState));

        static IntPtr n_GetState(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<BitmapResult>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // ToLocalJniHandle hands Java a new local reference to the managed State value's Java
            // object.
            return JNIEnv.ToLocalJniHandle(__this.State);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='BitmapResult']/method[@name='getState' and count(parameter)=0]"
        public virtual CropState? State
        {
            [Register("getState", "()Lcom/valvivia/plugins/CropperViewer/CropState;", "GetGetStateHandler")]
            get { return global::Java.Lang.Object.GetObject<CropState>(_members.InstanceMethods.InvokeVirtualObjectMethod("getState.()Lcom/valvivia/plugins/CropperViewer/CropState;", this, null).Handle, JniHandleOwnership.TransferLocalRef); }
        }

    }
}
