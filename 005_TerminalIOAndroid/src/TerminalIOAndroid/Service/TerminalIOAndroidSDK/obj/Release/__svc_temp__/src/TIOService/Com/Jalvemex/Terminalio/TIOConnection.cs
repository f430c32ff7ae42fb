/*
 * Exposes a Java connection object to managed code as an interface. Each member's Register
 * attribute binds it to a Java method by name and JNI signature. It also names a handler getter on
 * ITIOConnectionInvoker, which the Android runtime uses to dispatch the call. Through it, callers
 * can read the connection state and the local and remote MTU sizes, reach the peripheral, send
 * bytes with Transmit, call ReadRemoteRssi, and end the link with Cancel or Disconnect. The
 * notification methods for these events are declared in ITIOConnectionCallback, and SetListener
 * attaches an implementation of it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Jalvemex.Terminalio {
	/// <summary>
	/// The third argument names the invoker class that the runtime uses to wrap a Java object
	/// implementing this interface when that object has no managed peer.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/jalvemex/terminalio/TIOConnection", "", "Com.Jalvemex.Terminalio.ITIOConnectionInvoker")]
	public interface ITIOConnection : global::Android.Runtime.IJavaObject, IDisposable {

		int ConnectionState {
			// The signature "()I" means the Java getter takes no arguments and returns a Java int,
			// which arrives as a managed int.
			[global::Android.Runtime.Register ("getConnectionState", "()I", "GetGetConnectionStateHandler:Com.Jalvemex.Terminalio.ITIOConnectionInvoker, TerminalIOAndroidLib")] get;
		}

		int LocalMtuSize {
			[global::Android.Runtime.Register ("getLocalMtuSize", "()I", "GetGetLocalMtuSizeHandler:Com.Jalvemex.Terminalio.ITIOConnectionInvoker, TerminalIOAndroidLib")] get;
		}

		global::Com.Jalvemex.Terminalio.ITIOPeripheral Peripheral {
			[global::Android.Runtime.Register ("getPeripheral", "()Lcom/jalvemex/terminalio/TIOPeripheral;", "GetGetPeripheralHandler:Com.Jalvemex.Terminalio.ITIOConnectionInvoker, TerminalIOAndroidLib")] get;
		}

		int RemoteMtuSize {
			[global::Android.Runtime.Register ("getRemoteMtuSize", "()I", "GetGetRemoteMtuSizeHandler:Com.Jalvemex.Terminalio.ITIOConnectionInvoker, TerminalIOAndroidLib")] get;
		}

		[global::Android.Runtime.Register ("cancel", "()V", "GetCancelHandler:Com.Jalvemex.Terminalio.ITIOConnectionInvoker, TerminalIOAndroidLib")]
		void Cancel ();

		[global::Android.Runtime.Register ("disconnect", "()V", "GetDisconnectHandler:Com.Jalvemex.Terminalio.ITIOConnectionInvoker, TerminalIOAndroidLib")]
		void Disconnect ();

		[global::Android.Runtime.Register ("readRemoteRssi", "(I)V", "GetReadRemoteRssi_IHandler:Com.Jalvemex.Terminalio.ITIOConnectionInvoker, TerminalIOAndroidLib")]
		void ReadRemoteRssi (int p0);

		/// <summary>
		/// The signature requires a Java TIOConnectionCallback, so the managed listener must be
		/// backed by a Java object that implements that interface.
		/// </summary>
		[global::Android.Runtime.Register ("setListener", "(Lcom/jalvemex/terminalio/TIOConnectionCallback;)V", "GetSetListener_Lcom_jalvemex_terminalio_TIOConnectionCallback_Handler:Com.Jalvemex.Terminalio.ITIOConnectionInvoker, TerminalIOAndroidLib")]
		void SetListener (global::Com.Jalvemex.Terminalio.ITIOConnectionCallback p0);

		/// <summary>
		/// In the signature "([B)V", the argument is a Java byte array, so the managed byte[] is
		/// marshalled across JNI and nothing is returned.
		/// </summary>
		[global::Android.Runtime.Register ("transmit", "([B)V", "GetTransmit_arrayBHandler:Com.Jalvemex.Terminalio.ITIOConnectionInvoker, TerminalIOAndroidLib")]
		void Transmit (byte[] p0);

	}
}
