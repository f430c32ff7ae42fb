/*
 * Binds the Java service class to a managed subclass of Android.App.Service, so managed code can
 * construct it and override OnBind. The shared _members table holds the JNI class reference and
 * the method lookups that both the constructor and OnBind use. DoNotGenerateAcw keeps the build
 * from emitting a Java wrapper, since the Java class already exists. When Java calls onBind, the
 * runtime obtains a delegate to n_OnBind_Landroid_content_Intent_ from
 * GetOnBind_Landroid_content_Intent_Handler. That delegate looks up the managed peer and calls its
 * OnBind.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Jalvemex.Terminalio {
	[Register ("com/jalvemex/terminalio/TIOService", DoNotGenerateAcw=true)]
	public class TIOService : global::Android.App.Service
	{
		/// <summary>
		/// Caches the JNI class and method IDs for the Java class, and every member below that
		/// talks to Java goes through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/jalvemex/terminalio/TIOService", typeof (TIOService));

		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let the base class tell a call on this exact type apart
		/// from one on a managed subclass that may override methods.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap an existing Java object, and transfer says
		/// whether the wrapper takes over the JNI reference.
		/// </summary>
		protected TIOService (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[Register (".ctor", "()V", "")]
		public TIOService ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object is already attached, for example when Java
			// created the instance, so a second one must not be created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing GetType() gives a managed subclass an instance of its own Java class.
				// SetHandle then takes ownership of the local reference before
				// FinishCreateInstance runs the Java constructor.
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// The delegate is built once on the first lookup and reused after that.
		/// </summary>
		static Delegate cb_onBind_Landroid_content_Intent_;
#pragma warning disable 0169
		static Delegate GetOnBind_Landroid_content_Intent_Handler ()
		{
			if (cb_onBind_Landroid_content_Intent_ == null)
				cb_onBind_Landroid_content_Intent_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_OnBind_Landroid_content_Intent_);
			return cb_onBind_Landroid_content_Intent_;
		}

		/// <summary>
		/// Both incoming handles are borrowed (DoNotTransfer), and the returned binder is converted
		/// to a new local reference that Java owns.
		/// </summary>
		static IntPtr n_OnBind_Landroid_content_Intent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_intent)
		{
			global::Com.Jalvemex.Terminalio.TIOService __this = global::Java.Lang.Object.GetObject<global::Com.Jalvemex.Terminalio.TIOService> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Intent intent = global::Java.Lang.Object.GetObject<global::Android.Content.Intent> (native_intent, JniHandleOwnership.DoNotTransfer);
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.OnBind (intent));
			return __ret;
		}
#pragma warning restore 0169

		[Register ("onBind", "(Landroid/content/Intent;)Landroid/os/IBinder;", "GetOnBind_Landroid_content_Intent_Handler")]
		public override unsafe global::Android.OS.IBinder OnBind (global::Android.Content.Intent intent)
		{
			// One JNI argument slot is allocated on the stack, and a null intent is passed as a
			// zero handle.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue ((intent == null) ? IntPtr.Zero : ((global::Java.Lang.Object) intent).Handle);
			// This is a virtual call to the Java onBind, and the resulting local reference is
			// transferred into the returned IBinder wrapper.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("onBind.(Landroid/content/Intent;)Landroid/os/IBinder;", this, __args);
			return global::Java.Lang.Object.GetObject<global::Android.OS.IBinder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

	}
}
