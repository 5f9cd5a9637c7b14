/*
 * Wraps the Java class CropInfo, which carries x, y, width and height values plus padding
 * settings, as a managed peer. Each property reads or writes the Java instance field through JNI
 * on every access, so nothing is cached on the managed side. The two constructors create the Java
 * object and attach it to the new peer. The static methods CropCompleteBitmap and CropFromRect
 * call Java static methods and wrap the CropInfo they return. Rotate90, Rotate90XTimes and
 * ScaleInfo call Java instance methods that return a CropInfo, and each has a native callback so
 * Java calls on a managed override reach the C# method.
 */
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Valvivia.Plugins.CropperViewer
{
    /// <summary>
    /// DoNotGenerateAcw means no Java wrapper class is produced for this type, because it binds an
    /// existing Java class under this JNI name.
    /// </summary>
    [Register("com/valvivia/plugins/CropperViewer/CropInfo", DoNotGenerateAcw = true)]
    public class CropInfo : global::Java.Lang.Object
    {
        /// <summary>
        /// _members resolves the Java class by its JNI name and caches field and method IDs keyed
        /// by strings such as "x.I". Every property and method below depends on those strings
        /// matching the Java class exactly.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/valvivia/plugins/CropperViewer/CropInfo", typeof(CropInfo));

        // Metadata.xml XPath field reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/field[@name='addPadding']"
        [Register("addPadding")]
        public bool AddPadding
        {
            get
            {
                // The ID is the field name followed by its JNI type code, where Z stands for
                // boolean. A name or type that does not match fails when the field is looked up at
                // runtime.
                const string __id = "addPadding.Z";
                return _members.InstanceFields.GetBooleanValue(__id, this);
            }
            set
            {
                const string __id = "addPadding.Z";
                // A primitive value holds no handle that must be kept alive, so nothing needs to
                // run after the write.
                try
                {
                    _members.InstanceFields.SetValue(__id, this, value);
                }
                finally
                {
                }
            }
        }


        // Metadata.xml XPath field reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/field[@name='height']"
        [Register("height")]
        public int Height
        {
            get
            {
                const string __id = "height.I";
                return _members.InstanceFields.GetInt32Value(__id, this);
            }
            set
            {
                const string __id = "height.I";
                try
                {
                    // The write goes straight into the Java object. Other holders of the same Java
                    // CropInfo see the new height right away.
                    _members.InstanceFields.SetValue(__id, this, value);
                }
                finally
                {
                }
            }
        }


        // Metadata.xml XPath field reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/field[@name='horizontalPadding']"
        [Register("horizontalPadding")]
        public int HorizontalPadding
        {
            get
            {
                const string __id = "horizontalPadding.I";
                return _members.InstanceFields.GetInt32Value(__id, this);
            }
            set
            {
                const string __id = "horizontalPadding.I";
                try
                {
                    // Like the other int fields, this is stored as given, with no range check on
                    // the managed side.
                    _members.InstanceFields.SetValue(__id, this, value);
                }
                finally
                {
                }
            }
        }


        // Metadata.xml XPath field reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/field[@name='paddingColor']"
        [Register("paddingColor")]
        public int PaddingColor
        {
            get
            {
                // The colour is a plain Java int, passed through unchanged, with no conversion to
                // or from Android.Graphics.Color.
                const string __id = "paddingColor.I";
                return _members.InstanceFields.GetInt32Value(__id, this);
            }
            set
            {
                const string __id = "paddingColor.I";
                try
                {
                    _members.InstanceFields.SetValue(__id, this, value);
                }
                finally
                {
                }
            }
        }


        // Metadata.xml XPath field reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/field[@name='verticalPadding']"
        [Register("verticalPadding")]
        public int VerticalPadding
        {
            get
            {
                const string __id = "verticalPadding.I";
                return _members.InstanceFields.GetInt32Value(__id, this);
            }
            set
            {
                const string __id = "verticalPadding.I";
                try
                {
                    _members.InstanceFields.SetValue(__id, this, value);
                }
                finally
                {
                }
            }
        }


        // Metadata.xml XPath field reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/field[@name='width']"
        [Register("width")]
        public int Width
        {
            get
            {
                // width uses the same I-typed field lookup as height. The two are independent
                // fields, so setting one does not touch the other.
                const string __id = "width.I";
                return _members.InstanceFields.GetInt32Value(__id, this);
            }
            set
            {
                const string __id = "width.I";
                try
                {
                    _members.InstanceFields.SetValue(__id, this, value);
                }
                finally
                {
                }
            }
        }


        // Metadata.xml XPath field reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/field[@name='x']"
        [Register("x")]
        public int X
        {
            get
            {
                // x and y are read separately, each with its own JNI field access, so reading both
                // costs two calls into Java.
                const string __id = "x.I";
                return _members.InstanceFields.GetInt32Value(__id, this);
            }
            set
            {
                const string __id = "x.I";
                try
                {
                    _members.InstanceFields.SetValue(__id, this, value);
                }
                finally
                {
                }
            }
        }


        // Metadata.xml XPath field reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/field[@name='y']"
        [Register("y")]
        public int Y
        {
            get
            {
                const string __id = "y.I";
                return _members.InstanceFields.GetInt32Value(__id, this);
            }
            set
            {
                const string __id = "y.I";
                try
                {
                    _members.InstanceFields.SetValue(__id, this, value);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// This is the handle of the Java class reference held by _members, for code that needs the
        /// jclass itself.
        /// </summary>
        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Gives the Java.Lang.Object base the same cached lookups, so inherited operations resolve
        /// against the CropInfo Java class.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType let the runtime tell whether an instance is exactly
        /// CropInfo or a managed subclass of it.
        /// </summary>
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
        /// Wraps a Java object that already exists instead of creating one. transfer says whether
        /// this peer takes ownership of the reference.
        /// </summary>
        protected CropInfo(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/constructor[@name='CropInfo' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
        [Register(".ctor", "(IIII)V", "")]
        public unsafe CropInfo(int x, int y, int width, int height) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // If a Java object is already attached to this peer, the constructor returns early so
            // that a second Java instance is not created.
            if (Handle != IntPtr.Zero)
                return;

            // The four arguments live on the stack only for the calls below. Their order must
            // match (IIII)V: x, y, width, height.
            JniArgumentValue* __args = stackalloc JniArgumentValue[4];
            __args[0] = new JniArgumentValue(x);
            __args[1] = new JniArgumentValue(y);
            __args[2] = new JniArgumentValue(width);
            __args[3] = new JniArgumentValue(height);
            // StartCreateInstance returns a local reference to a new Java object for GetType(),
            // which can be a managed subclass. SetHandle attaches that object to this peer and
            // takes over the reference, and FinishCreateInstance then completes construction with
            // the same arguments. The peer gets its handle before construction finishes.
            var __r = _members.InstanceMethods.StartCreateInstance("(IIII)V", GetType(), __args);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("(IIII)V", this, __args);
        }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/constructor[@name='CropInfo' and count(parameter)=8 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='boolean'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='int']]"
        [Register(".ctor", "(IIIIZIII)V", "")]
        public unsafe CropInfo(int x, int y, int width, int height, bool addPadding, int horizontalPadding, int verticalPadding, int paddingColor) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // This is the same early return as in the four-argument constructor, for a peer that
            // already has its Java object.
            if (Handle != IntPtr.Zero)
                return;

            // The slots must follow (IIIIZIII)V. The boolean addPadding sits at index 4, between
            // the four position and size ints and the three padding ints. Because seven of the
            // values are int, swapping two of them passes wrong values without any error. For
            // example, new CropInfo(10, 20, 100, 50, true, 8, 4, c) fills slots 0 to 7 in exactly
            // that order.
            JniArgumentValue* __args = stackalloc JniArgumentValue[8];
            __args[0] = new JniArgumentValue(x);
            __args[1] = new JniArgumentValue(y);
            __args[2] = new JniArgumentValue(width);
            __args[3] = new JniArgumentValue(height);
            __args[4] = new JniArgumentValue(addPadding);
            __args[5] = new JniArgumentValue(horizontalPadding);
            __args[6] = new JniArgumentValue(verticalPadding);
            __args[7] = new JniArgumentValue(paddingColor);
            var __r = _members.InstanceMethods.StartCreateInstance("(IIIIZIII)V", GetType(), __args);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance("(IIIIZIII)V", this, __args);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/method[@name='cropCompleteBitmap' and count(parameter)=5 and parameter[1][@type='android.graphics.Bitmap'] and parameter[2][@type='boolean'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
        [global::Android.Runtime.Register("cropCompleteBitmap", "(Landroid/graphics/Bitmap;ZIII)Lcom/valvivia/plugins/CropperViewer/CropInfo;", "")]
        public unsafe static global::Com.Valvivia.Plugins.CropperViewer.CropInfo? CropCompleteBitmap(global::Android.Graphics.Bitmap? bitmap, bool paddingToMakeSquare, int horizontalPadding, int verticalPadding, int paddingColor)
        {
            // The call is static, so no CropInfo instance is needed; _members.StaticMethods looks
            // up cropCompleteBitmap on the Java class.
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[5];
                // A null bitmap is sent as a null JNI reference (IntPtr.Zero). Otherwise the cast
                // to Java.Lang.Object reads the peer's Handle.
                __args[0] = new JniArgumentValue((bitmap == null) ? IntPtr.Zero : ((global::Java.Lang.Object)bitmap).Handle);
                __args[1] = new JniArgumentValue(paddingToMakeSquare);
                __args[2] = new JniArgumentValue(horizontalPadding);
                __args[3] = new JniArgumentValue(verticalPadding);
                __args[4] = new JniArgumentValue(paddingColor);
                // The key joins the method name with its full JNI signature, which includes the
                // CropInfo return type. It must stay exactly in step with the Java method.
                var __rm = _members.StaticMethods.InvokeObjectMethod("cropCompleteBitmap.(Landroid/graphics/Bitmap;ZIII)Lcom/valvivia/plugins/CropperViewer/CropInfo;", __args);
                // GetObject takes ownership of the returned local reference. A null Java result
                // comes back as null, which is why the return type is nullable.
                return global::Java.Lang.Object.GetObject<global::Com.Valvivia.Plugins.CropperViewer.CropInfo>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // KeepAlive keeps the managed bitmap reachable until the Java call has returned,
                // so its handle cannot be released while Java still uses it.
                GC.KeepAlive(bitmap);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/method[@name='cropFromRect' and count(parameter)=5 and parameter[1][@type='android.graphics.Rect'] and parameter[2][@type='boolean'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
        [global::Android.Runtime.Register("cropFromRect", "(Landroid/graphics/Rect;ZIII)Lcom/valvivia/plugins/CropperViewer/CropInfo;", "")]
        public unsafe static global::Com.Valvivia.Plugins.CropperViewer.CropInfo? CropFromRect(global::Android.Graphics.Rect? rect, bool paddingToMakeSquare, int horizontalPadding, int verticalPadding, int paddingColor)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[5];
                // A null rect is sent as IntPtr.Zero, just as a null bitmap is in
                // CropCompleteBitmap.
                __args[0] = new JniArgumentValue((rect == null) ? IntPtr.Zero : ((global::Java.Lang.Object)rect).Handle);
                __args[1] = new JniArgumentValue(paddingToMakeSquare);
                __args[2] = new JniArgumentValue(horizontalPadding);
                __args[3] = new JniArgumentValue(verticalPadding);
                __args[4] = new JniArgumentValue(paddingColor);
                var __rm = _members.StaticMethods.InvokeObjectMethod("cropFromRect.(Landroid/graphics/Rect;ZIII)Lcom/valvivia/plugins/CropperViewer/CropInfo;", __args);
                // The result is wrapped as a CropInfo peer, or null when Java returns null.
                return global::Java.Lang.Object.GetObject<global::Com.Valvivia.Plugins.CropperViewer.CropInfo>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // This keeps rect, and with it its Java handle, alive for the whole call.
                GC.KeepAlive(rect);
            }
        }

        /// <summary>
        /// This field caches the callback delegate for rotate90. It stays null until the runtime
        /// first asks for the handler.
        /// </summary>
        static Delegate? cb_rotate90_I;
#pragma warning disable 0169
        /// <summary>
        /// The delegate is built once and stored in cb_rotate90_I. Its type matches the native
        /// entry (env, this, int) returning an object reference, and Register on Rotate90 names
        /// this method as its factory.
        /// </summary>
        static Delegate GetRotate90_IHandler() => cb_rotate90_I ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PPI_L(n_Rotate90_I));

        /// <summary>
        /// This is the entry point from Java. It finds the managed peer without taking the caller's
        /// reference (DoNotTransfer) and calls the virtual Rotate90, so a managed override runs.
        /// The result goes back to Java as a new local reference.
        /// </summary>
        static IntPtr n_Rotate90_I(IntPtr jnienv, IntPtr native__this, int bitmapWidth)
        {
            var __this = global::Java.Lang.Object.GetObject<CropInfo>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle(__this.Rotate90(bitmapWidth));
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/method[@name='rotate90' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register("rotate90", "(I)Lcom/valvivia/plugins/CropperViewer/CropInfo;", "GetRotate90_IHandler")]
        public virtual unsafe Com.Valvivia.Plugins.CropperViewer.CropInfo? Rotate90(int bitmapWidth)
        {
            // The ID joins the name and the signature
            // (I)Lcom/valvivia/plugins/CropperViewer/CropInfo; and must match the Java method
            // exactly.
            const string __id = "rotate90.(I)Lcom/valvivia/plugins/CropperViewer/CropInfo;";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(bitmapWidth);
                // InvokeVirtualObjectMethod chooses virtual or non-virtual dispatch from the
                // instance's type. That way, base.Rotate90 inside a managed override reaches the
                // Java implementation instead of looping back into the override.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
                // The returned reference is wrapped as a CropInfo peer. Whether it is this object
                // or a different one is decided by the Java method.
                return global::Java.Lang.Object.GetObject<Com.Valvivia.Plugins.CropperViewer.CropInfo>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
            }
        }

        /// <summary>
        /// This cache backs the rotate90XTimes callback. It is filled on first use by
        /// GetRotate90XTimes_IIIHandler.
        /// </summary>
        static Delegate? cb_rotate90XTimes_III;
#pragma warning disable 0169
        static Delegate GetRotate90XTimes_IIIHandler() => cb_rotate90XTimes_III ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PPIII_L(n_Rotate90XTimes_III));

        /// <summary>
        /// This entry point has the same form as n_Rotate90_I but forwards three ints. It calls the
        /// virtual Rotate90XTimes, so an override on a managed subclass receives bitmapWidth,
        /// bitmapHeight and times.
        /// </summary>
        static IntPtr n_Rotate90XTimes_III(IntPtr jnienv, IntPtr native__this, int bitmapWidth, int bitmapHeight, int times)
        {
            var __this = global::Java.Lang.Object.GetObject<CropInfo>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle(__this.Rotate90XTimes(bitmapWidth, bitmapHeight, times));
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/method[@name='rotate90XTimes' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
        [Register("rotate90XTimes", "(III)Lcom/valvivia/plugins/CropperViewer/CropInfo;", "GetRotate90XTimes_IIIHandler")]
        public virtual unsafe Com.Valvivia.Plugins.CropperViewer.CropInfo? Rotate90XTimes(int bitmapWidth, int bitmapHeight, int times)
        {
            const string __id = "rotate90XTimes.(III)Lcom/valvivia/plugins/CropperViewer/CropInfo;";
            try
            {
                // The slots follow (III) in order: bitmapWidth, bitmapHeight, times. Swapping the
                // first two would pass without error but with the dimensions exchanged.
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(bitmapWidth);
                __args[1] = new JniArgumentValue(bitmapHeight);
                __args[2] = new JniArgumentValue(times);
                // Dispatch works as in Rotate90, so an override that calls base still reaches
                // Java.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
                return global::Java.Lang.Object.GetObject<Com.Valvivia.Plugins.CropperViewer.CropInfo>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
            }
        }

        /// <summary>
        /// This cache backs the scaleInfo callback, built through GetScaleInfo_FHandler.
        /// </summary>
        static Delegate? cb_scaleInfo_F;
#pragma warning disable 0169
        static Delegate GetScaleInfo_FHandler() => cb_scaleInfo_F ??= JNINativeWrapper.CreateDelegate(new _JniMarshal_PPF_L(n_ScaleInfo_F));

        /// <summary>
        /// The float arrives as a Java float (F) and is passed unchanged to the virtual ScaleInfo.
        /// </summary>
        static IntPtr n_ScaleInfo_F(IntPtr jnienv, IntPtr native__this, float scale)
        {
            var __this = global::Java.Lang.Object.GetObject<CropInfo>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle(__this.ScaleInfo(scale));
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.valvivia.plugins.CropperViewer']/class[@name='CropInfo']/method[@name='scaleInfo' and count(parameter)=1 and parameter[1][@type='float']]"
        [Register("scaleInfo", "(F)Lcom/valvivia/plugins/CropperViewer/CropInfo;", "GetScaleInfo_FHandler")]
        public virtual unsafe Com.Valvivia.Plugins.CropperViewer.CropInfo? ScaleInfo(float scale)
        {
            const string __id = "scaleInfo.(F)Lcom/valvivia/plugins/CropperViewer/CropInfo;";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // scale is sent as a JNI float, matching the F in the signature, and is not
                // widened to double.
                __args[0] = new JniArgumentValue(scale);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, __args);
                // The CropInfo that Java returns is wrapped as a peer, or null when Java returns
                // null.
                return global::Java.Lang.Object.GetObject<Com.Valvivia.Plugins.CropperViewer.CropInfo>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
            }
        }

    }
}
