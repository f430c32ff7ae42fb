/*
 * Lets C# code use a Java connection interface through JNI. The abstract class carries the
 * interface's integer constants as C# constants. The invoker wraps a Java object handle, and each
 * of its members looks up a Java method ID on first use, against the object's own class, then
 * calls it through JNIEnv. The static Get...Handler and n_ methods work in the other direction:
 * they hand Java a delegate that finds the managed ITIOConnection behind a JNI handle and forwards
 * the call to it.
 */
using System;
using Android.Runtime;

namespace Com.Jalvemex.Terminalio {
  [global::Android.Runtime.Register ("com/jalvemex/terminalio/TIOConnection", DoNotGenerateAcw=true)]
  public abstract class TIOConnection : global::Java.Lang.Object {
    /// <summary>
    /// Because this constructor is internal, code outside this assembly cannot subclass or create
    /// the type; it serves only as a holder for the constants below.
    /// </summary>
    internal TIOConnection ()
    {}

    /// <summary>
    /// C# compiles this value straight into the calling code, so no JNI call happens when it is
    /// read; it must be kept equal to the Java field named in the attribute.
    /// </summary>
    [Register ("MAX_TX_DATA_SIZE")]
    public const int MaxTxDataSize = 20;

    /// <summary>
    /// ConnectionState returns a plain int, which callers compare against these four codes: 0
    /// disconnected, 1 connecting, 2 connected, 3 disconnecting.
    /// </summary>
    [Register ("STATE_CONNECTED")]
    public const int StateConnected = 2;

    [Register ("STATE_CONNECTING")]
    public const int StateConnecting = 1;

    [Register ("STATE_DISCONNECTED")]
    public const int StateDisconnected = 0;

    [Register ("STATE_DISCONNECTING")]
    public const int StateDisconnecting = 3;
  }

  [Obsolete ("Use the 'TIOConnection' type. This type will be removed in a future release.")]
  [global::Android.Runtime.Register ("com/jalvemex/terminalio/TIOConnection", DoNotGenerateAcw=true)]
  public abstract class TIOConnectionConsts : global::Com.Jalvemex.Terminalio.TIOConnection {
    /// <summary>
    /// The private constructor means no instance or subclass can exist, so the only use of this
    /// type is reading the constants it inherits.
    /// </summary>
    private TIOConnectionConsts ()
    {}
  }

  [global::Android.Runtime.Register ("com/jalvemex/terminalio/TIOConnection", DoNotGenerateAcw=true)]
  internal class ITIOConnectionInvoker : global::Java.Lang.Object, global::Com.Jalvemex.Terminalio.ITIOConnection {
    /// <summary>
    /// Global reference to the wrapped object's runtime class, set in the constructor and released
    /// in Dispose. Method IDs are resolved against it, so they come from the implementing class.
    /// </summary>
    IntPtr class_ref;
    /// <summary>
    /// Class of the Java interface itself, taken from the shared peer members; Validate uses it for
    /// the type check.
    /// </summary>
    static IntPtr java_class_ref {
      get {
        return _members.JniPeerType.PeerReference.Handle;
      }
    }

    /// <summary>
    /// One static instance is shared by all invokers; the Java type name here must match the one in
    /// the Register attributes.
    /// </summary>
    internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/jalvemex/terminalio/TIOConnection", typeof (ITIOConnectionInvoker));

    public override global::Java.Interop.JniPeerMembers JniPeerMembers {
      get { return _members; }
    }

    protected override IntPtr ThresholdClass {
      get { return class_ref; }
    }

    protected override global::System.Type ThresholdType {
      get { return _members.ManagedPeerType; }
    }

    /// <summary>
    /// Returns an existing managed peer for the handle, or creates one; transfer says whether the
    /// handle's reference is now owned by the wrapper.
    /// </summary>
    public static global::Com.Jalvemex.Terminalio.ITIOConnection GetObject (IntPtr handle, JniHandleOwnership transfer)
    {
      return global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.ITIOConnection> (handle, transfer);
    }

    static IntPtr Validate (IntPtr handle)
    {
      // Rejects handles whose object does not implement the Java interface, and names both classes
      // in the exception text.
      if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
        throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
              JNIEnv.GetClassNameFromInstance (handle), "com.jalvemex.terminalio.TIOConnection"));
      return handle;
    }

    protected override void Dispose (bool disposing)
    {
      // After the reference is deleted, the field is set to zero so a second Dispose does not
      // delete it again. The base is disposed last, so the object handle is still valid while this
      // runs.
      if (class_ref != IntPtr.Zero)
        JNIEnv.DeleteGlobalRef (class_ref);
      class_ref = IntPtr.Zero;
      base.Dispose (disposing);
    }

    /// <summary>
    /// Validate runs as part of the base-constructor argument, so a wrong handle throws before any
    /// wrapper state is set up.
    /// </summary>
    public ITIOConnectionInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
    {
      // GetObjectClass returns a local reference, which is valid only during the current native
      // frame. It is promoted to a global reference so the cached class outlives this call, and
      // the local one is then freed.
      IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
      class_ref = JNIEnv.NewGlobalRef (local_ref);
      JNIEnv.DeleteLocalRef (local_ref);
    }

    /// <summary>
    /// The static field caches the delegate handed to Java; the instance field below caches the
    /// method ID for this object's class.
    /// </summary>
    static Delegate cb_getConnectionState;
    IntPtr id_getConnectionState;
    public int ConnectionState {
      get {
        // A zero value means the ID has not yet been looked up. The first call resolves it by name
        // and JNI signature ("()I" means no arguments and an int result), and later calls reuse
        // it.
        if (id_getConnectionState == IntPtr.Zero)
          id_getConnectionState = JNIEnv.GetMethodID (class_ref, "getConnectionState", "()I");
        return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getConnectionState);
      }
    }

    static Delegate cb_getLocalMtuSize;
    IntPtr id_getLocalMtuSize;
    public int LocalMtuSize {
      get {
        if (id_getLocalMtuSize == IntPtr.Zero)
          id_getLocalMtuSize = JNIEnv.GetMethodID (class_ref, "getLocalMtuSize", "()I");
        return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getLocalMtuSize);
      }
    }

    static Delegate cb_getPeripheral;
    IntPtr id_getPeripheral;
    public global::Com.Jalvemex.Terminalio.ITIOPeripheral Peripheral {
      get {
        if (id_getPeripheral == IntPtr.Zero)
          id_getPeripheral = JNIEnv.GetMethodID (class_ref, "getPeripheral", "()Lcom/jalvemex/terminalio/TIOPeripheral;");
        // The Java call returns a local reference, and TransferLocalRef passes ownership of it to
        // the resulting wrapper.
        return global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.ITIOPeripheral> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getPeripheral), JniHandleOwnership.TransferLocalRef);
      }
    }

    static Delegate cb_getRemoteMtuSize;
    IntPtr id_getRemoteMtuSize;
    public int RemoteMtuSize {
      get {
        if (id_getRemoteMtuSize == IntPtr.Zero)
          id_getRemoteMtuSize = JNIEnv.GetMethodID (class_ref, "getRemoteMtuSize", "()I");
        return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getRemoteMtuSize);
      }
    }

    static Delegate cb_cancel;
    IntPtr id_cancel;
    public void Cancel ()
    {
      if (id_cancel == IntPtr.Zero)
        id_cancel = JNIEnv.GetMethodID (class_ref, "cancel", "()V");
      JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_cancel);
    }

    static Delegate cb_disconnect;
    IntPtr id_disconnect;
    public void Disconnect ()
    {
      if (id_disconnect == IntPtr.Zero)
        id_disconnect = JNIEnv.GetMethodID (class_ref, "disconnect", "()V");
      JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_disconnect);
    }

    static Delegate cb_readRemoteRssi_I;
    IntPtr id_readRemoteRssi_I;
    public unsafe void ReadRemoteRssi (int p0)
    {
      if (id_readRemoteRssi_I == IntPtr.Zero)
        id_readRemoteRssi_I = JNIEnv.GetMethodID (class_ref, "readRemoteRssi", "(I)V");
      // A one-slot argument buffer on the stack holds the int, with no heap allocation for the
      // call.
      JValue* __args = stackalloc JValue [1];
      __args [0] = new JValue (p0);
      JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_readRemoteRssi_I, __args);
    }

    static Delegate cb_setListener_Lcom_jalvemex_terminalio_TIOConnectionCallback_;
    IntPtr id_setListener_Lcom_jalvemex_terminalio_TIOConnectionCallback_;
    public unsafe void SetListener (global::Com.Jalvemex.Terminalio.ITIOConnectionCallback p0)
    {
      if (id_setListener_Lcom_jalvemex_terminalio_TIOConnectionCallback_ == IntPtr.Zero)
        id_setListener_Lcom_jalvemex_terminalio_TIOConnectionCallback_ = JNIEnv.GetMethodID (class_ref, "setListener", "(Lcom/jalvemex/terminalio/TIOConnectionCallback;)V");
      JValue* __args = stackalloc JValue [1];
      // A null listener is passed as a zero handle, which Java receives as null.
      __args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
      JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setListener_Lcom_jalvemex_terminalio_TIOConnectionCallback_, __args);
    }

    static Delegate cb_transmit_arrayB;
    IntPtr id_transmit_arrayB;
    public unsafe void Transmit (byte[] p0)
    {
      if (id_transmit_arrayB == IntPtr.Zero)
        id_transmit_arrayB = JNIEnv.GetMethodID (class_ref, "transmit", "([B)V");
      // The bytes are copied into a new Java array, because Java cannot read the managed array
      // directly.
      IntPtr native_p0 = JNIEnv.NewArray (p0);
      JValue* __args = stackalloc JValue [1];
      __args [0] = new JValue (native_p0);
      JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_transmit_arrayB, __args);
      // Once the Java method returns, its array contents are copied back into p0, so changes made
      // in Java are visible to the caller. The local reference is then freed. Both steps happen
      // only when p0 is non-null.
      if (p0 != null) {
        JNIEnv.CopyArray (native_p0, p0);
        JNIEnv.DeleteLocalRef (native_p0);
      }
    }

    /// <summary>
    /// Builds the delegate the first time it is asked for and keeps it in a static field, so later
    /// requests return the same delegate.
    /// </summary>
    static Delegate GetGetConnectionStateHandler ()
    {
      if (cb_getConnectionState == null)
        cb_getConnectionState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetConnectionState);
      return cb_getConnectionState;
    }

    /// <summary>
    /// Entry point for a call arriving from Java. DoNotTransfer leaves the reference owned by the
    /// Java caller, so only a managed peer is looked up.
    /// </summary>
    static int n_GetConnectionState (IntPtr jnienv, IntPtr native__this)
    {
      global::Com.Jalvemex.Terminalio.ITIOConnection __this = global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.ITIOConnection> (jnienv, native__this,  JniHandleOwnership.DoNotTransfer);
      return __this.ConnectionState;
    }

    static Delegate GetGetLocalMtuSizeHandler ()
    {
      if (cb_getLocalMtuSize == null)
        cb_getLocalMtuSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLocalMtuSize);
      return cb_getLocalMtuSize;
    }

    static int n_GetLocalMtuSize (IntPtr jnienv, IntPtr native__this)
    {
      global::Com.Jalvemex.Terminalio.ITIOConnection __this = global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.ITIOConnection> (jnienv, native__this,  JniHandleOwnership.DoNotTransfer);
      return __this.LocalMtuSize;
    }

    static Delegate GetGetPeripheralHandler ()
    {
      if (cb_getPeripheral == null)
        cb_getPeripheral = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPeripheral);
      return cb_getPeripheral;
    }

    static IntPtr n_GetPeripheral (IntPtr jnienv, IntPtr native__this)
    {
      global::Com.Jalvemex.Terminalio.ITIOConnection __this = global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.ITIOConnection> (jnienv, native__this,  JniHandleOwnership.DoNotTransfer);
      // The managed result is turned into a local JNI reference, which is the form Java expects as
      // a return value.
      return JNIEnv.ToLocalJniHandle (__this.Peripheral);
    }

    static Delegate GetGetRemoteMtuSizeHandler ()
    {
      if (cb_getRemoteMtuSize == null)
        cb_getRemoteMtuSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetRemoteMtuSize);
      return cb_getRemoteMtuSize;
    }

    static int n_GetRemoteMtuSize (IntPtr jnienv, IntPtr native__this)
    {
      global::Com.Jalvemex.Terminalio.ITIOConnection __this = global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.ITIOConnection> (jnienv, native__this,  JniHandleOwnership.DoNotTransfer);
      return __this.RemoteMtuSize;
    }

    static Delegate GetCancelHandler ()
    {
      if (cb_cancel == null)
        cb_cancel = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Cancel);
      return cb_cancel;
    }

    static void n_Cancel (IntPtr jnienv, IntPtr native__this)
    {
      global::Com.Jalvemex.Terminalio.ITIOConnection __this = global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.ITIOConnection> (jnienv, native__this,  JniHandleOwnership.DoNotTransfer);
      __this.Cancel ();
    }

    static Delegate GetDisconnectHandler ()
    {
      if (cb_disconnect == null)
        cb_disconnect = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Disconnect);
      return cb_disconnect;
    }

    static void n_Disconnect (IntPtr jnienv, IntPtr native__this)
    {
      global::Com.Jalvemex.Terminalio.ITIOConnection __this = global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.ITIOConnection> (jnienv, native__this,  JniHandleOwnership.DoNotTransfer);
      __this.Disconnect ();
    }

    static Delegate GetReadRemoteRssi_IHandler ()
    {
      if (cb_readRemoteRssi_I == null)
        cb_readRemoteRssi_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_ReadRemoteRssi_I);
      return cb_readRemoteRssi_I;
    }

    static void n_ReadRemoteRssi_I (IntPtr jnienv, IntPtr native__this, int p0)
    {
      global::Com.Jalvemex.Terminalio.ITIOConnection __this = global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.ITIOConnection> (jnienv, native__this,  JniHandleOwnership.DoNotTransfer);
      __this.ReadRemoteRssi (p0);
    }

    static Delegate GetSetListener_Lcom_jalvemex_terminalio_TIOConnectionCallback_Handler ()
    {
      if (cb_setListener_Lcom_jalvemex_terminalio_TIOConnectionCallback_ == null)
        cb_setListener_Lcom_jalvemex_terminalio_TIOConnectionCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetListener_Lcom_jalvemex_terminalio_TIOConnectionCallback_);
      return cb_setListener_Lcom_jalvemex_terminalio_TIOConnectionCallback_;
    }

    static void n_SetListener_Lcom_jalvemex_terminalio_TIOConnectionCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
    {
      global::Com.Jalvemex.Terminalio.ITIOConnection __this = global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.ITIOConnection> (jnienv, native__this,  JniHandleOwnership.DoNotTransfer);
      // The listener handle is wrapped without taking ownership, in the same way as the handle for
      // this object.
      global::Com.Jalvemex.Terminalio.ITIOConnectionCallback p0 = global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.ITIOConnectionCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
      __this.SetListener (p0);
    }

    static Delegate GetTransmit_arrayBHandler ()
    {
      if (cb_transmit_arrayB == null)
        cb_transmit_arrayB = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Transmit_arrayB);
      return cb_transmit_arrayB;
    }

    static void n_Transmit_arrayB (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
    {
      global::Com.Jalvemex.Terminalio.ITIOConnection __this = global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.ITIOConnection> (jnienv, native__this,  JniHandleOwnership.DoNotTransfer);
      byte[] p0 = (byte[]) JNIEnv.GetArray (native_p0, Android.Runtime.JniHandleOwnership.DoNotTransfer, typeof (byte));
      __this.Transmit (p0);
      if (p0 != null)
        JNIEnv.CopyArray (p0, native_p0);
    }

  }
}
