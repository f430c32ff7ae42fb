/*
 * Mirrors a Java build-configuration class as managed constants for the application id, build
 * type, debug flag, flavor and version values, each tagged with the Java field name it matches.
 * Because they are const, the C# compiler copies their values into calling code rather than
 * reading them from Java at run time. The class also carries the same JNI peer members as the
 * other bound classes, so it can be constructed or wrapped.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Jalvemex.Terminalio.Service {
	[global::Android.Runtime.RegisterAttribute ("com/jalvemex/terminalio/service/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {

		[global::Android.Runtime.RegisterAttribute ("APPLICATION_ID")]
		public const string ApplicationId = (string) "com.jalvemex.terminalio.service";

		[global::Android.Runtime.RegisterAttribute ("BUILD_TYPE")]
		public const string BuildType = (string) "release";

		[global::Android.Runtime.RegisterAttribute ("DEBUG")]
		public const bool Debug = (bool) false;

		[global::Android.Runtime.RegisterAttribute ("FLAVOR")]
		public const string Flavor = (string) "";

		[global::Android.Runtime.RegisterAttribute ("VERSION_CODE")]
		public const int VersionCode = (int) 5;

		[global::Android.Runtime.RegisterAttribute ("VERSION_NAME")]
		public const string VersionName = (string) "3.2";

		/// <summary>
		/// This is the JNI class handle and method cache used by class_ref, the Threshold
		/// properties and the public constructor.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/jalvemex/terminalio/service/BuildConfig", typeof (BuildConfig));

		internal new static IntPtr class_ref {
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
		/// The runtime uses this constructor to wrap an existing Java object, and transfer decides
		/// who owns the reference.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Follows the same order as TIOService's constructor: it returns early if a Java object is
		/// already attached, and otherwise it creates the Java instance, takes ownership of its
		/// local reference, and then runs the Java constructor.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public BuildConfig ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

	}
}
