/*
 * Represents a Java peripheral object in managed code. It exposes the address, name,
 * advertisement, connection state and current connection, plus a tag object that callers can both
 * read and set. Connect takes an ITIOConnectionCallback and returns an ITIOConnection.
 * SetShallBeSaved writes a boolean flag on the Java side, and ShallBeSaved reads it back. Each
 * member is bound by a Register attribute to its Java method name and JNI signature.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Jalvemex.Terminalio {
	[global::Android.Runtime.RegisterAttribute ("com/jalvemex/terminalio/TIOPeripheral", "", "Com.Jalvemex.Terminalio.ITIOPeripheralInvoker")]
	public interface ITIOPeripheral : global::Android.Runtime.IJavaObject, IDisposable {

		string Address {
			[global::Android.Runtime.Register ("getAddress", "()Ljava/lang/String;", "GetGetAddressHandler:Com.Jalvemex.Terminalio.ITIOPeripheralInvoker, TerminalIOAndroidLib")] get;
		}

		/// <summary>
		/// Unlike the other reference-typed members, Advertisement is typed as the class
		/// TIOAdvertisement rather than an interface, so its value is wrapped as that concrete
		/// managed type.
		/// </summary>
		global::Com.Jalvemex.Terminalio.TIOAdvertisement Advertisement {
			[global::Android.Runtime.Register ("getAdvertisement", "()Lcom/jalvemex/terminalio/TIOAdvertisement;", "GetGetAdvertisementHandler:Com.Jalvemex.Terminalio.ITIOPeripheralInvoker, TerminalIOAndroidLib")] get;
		}

		global::Com.Jalvemex.Terminalio.ITIOConnection Connection {
			[global::Android.Runtime.Register ("getConnection", "()Lcom/jalvemex/terminalio/TIOConnection;", "GetGetConnectionHandler:Com.Jalvemex.Terminalio.ITIOPeripheralInvoker, TerminalIOAndroidLib")] get;
		}

		int ConnectionState {
			[global::Android.Runtime.Register ("getConnectionState", "()I", "GetGetConnectionStateHandler:Com.Jalvemex.Terminalio.ITIOPeripheralInvoker, TerminalIOAndroidLib")] get;
		}

		string Name {
			[global::Android.Runtime.Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler:Com.Jalvemex.Terminalio.ITIOPeripheralInvoker, TerminalIOAndroidLib")] get;
		}

		/// <summary>
		/// Tag holds any Java object, so a managed value must be a Java.Lang.Object to be stored
		/// through the setter.
		/// </summary>
		global::Java.Lang.Object Tag {
			[global::Android.Runtime.Register ("getTag", "()Ljava/lang/Object;", "GetGetTagHandler:Com.Jalvemex.Terminalio.ITIOPeripheralInvoker, TerminalIOAndroidLib")] get;
			[global::Android.Runtime.Register ("setTag", "(Ljava/lang/Object;)V", "GetSetTag_Ljava_lang_Object_Handler:Com.Jalvemex.Terminalio.ITIOPeripheralInvoker, TerminalIOAndroidLib")] set;
		}

		/// <summary>
		/// The JNI signature takes a TIOConnectionCallback and returns a TIOConnection, so the
		/// listener type used by ITIOConnection.SetListener is also supplied when connecting.
		/// </summary>
		[global::Android.Runtime.Register ("connect", "(Lcom/jalvemex/terminalio/TIOConnectionCallback;)Lcom/jalvemex/terminalio/TIOConnection;", "GetConnect_Lcom_jalvemex_terminalio_TIOConnectionCallback_Handler:Com.Jalvemex.Terminalio.ITIOPeripheralInvoker, TerminalIOAndroidLib")]
		global::Com.Jalvemex.Terminalio.ITIOConnection Connect (global::Com.Jalvemex.Terminalio.ITIOConnectionCallback p0);

		/// <summary>
		/// The signature "(Z)V" takes a Java boolean, and ShallBeSaved below reads the flag back
		/// with "()Z".
		/// </summary>
		[global::Android.Runtime.Register ("setShallBeSaved", "(Z)V", "GetSetShallBeSaved_ZHandler:Com.Jalvemex.Terminalio.ITIOPeripheralInvoker, TerminalIOAndroidLib")]
		void SetShallBeSaved (bool p0);

		[global::Android.Runtime.Register ("shallBeSaved", "()Z", "GetShallBeSavedHandler:Com.Jalvemex.Terminalio.ITIOPeripheralInvoker, TerminalIOAndroidLib")]
		bool ShallBeSaved ();

	}
}
