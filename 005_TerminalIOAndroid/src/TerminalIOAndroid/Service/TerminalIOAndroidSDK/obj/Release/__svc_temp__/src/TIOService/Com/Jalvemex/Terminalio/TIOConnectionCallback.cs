/*
 * Declares the notifications a connection delivers to managed code: connect success or failure,
 * received and transmitted data, disconnection, local and remote MTU size changes, and RSSI
 * readings. A managed implementation is handed to ITIOPeripheral.Connect or to
 * ITIOConnection.SetListener. The Java side then calls the registered methods, and the runtime
 * uses the handler getters on ITIOConnectionCallbackInvoker to route each call to the managed
 * implementation. Every method receives the ITIOConnection it concerns as its first argument, so
 * an implementation can tell connections apart.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Jalvemex.Terminalio {
	[global::Android.Runtime.RegisterAttribute ("com/jalvemex/terminalio/TIOConnectionCallback", "", "Com.Jalvemex.Terminalio.ITIOConnectionCallbackInvoker")]
	public interface ITIOConnectionCallback : global::Android.Runtime.IJavaObject, IDisposable {

		/// <summary>
		/// The second argument crosses JNI as a java.lang.String and arrives as a managed string.
		/// </summary>
		[global::Android.Runtime.Register ("onConnectFailed", "(Lcom/jalvemex/terminalio/TIOConnection;Ljava/lang/String;)V", "GetOnConnectFailed_Lcom_jalvemex_terminalio_TIOConnection_Ljava_lang_String_Handler:Com.Jalvemex.Terminalio.ITIOConnectionCallbackInvoker, TerminalIOAndroidLib")]
		void OnConnectFailed (global::Com.Jalvemex.Terminalio.ITIOConnection p0, string p1);

		[global::Android.Runtime.Register ("onConnected", "(Lcom/jalvemex/terminalio/TIOConnection;)V", "GetOnConnected_Lcom_jalvemex_terminalio_TIOConnection_Handler:Com.Jalvemex.Terminalio.ITIOConnectionCallbackInvoker, TerminalIOAndroidLib")]
		void OnConnected (global::Com.Jalvemex.Terminalio.ITIOConnection p0);

		/// <summary>
		/// In the signature, "[B" marks a Java byte array, which reaches the implementation as a
		/// managed byte[].
		/// </summary>
		[global::Android.Runtime.Register ("onDataReceived", "(Lcom/jalvemex/terminalio/TIOConnection;[B)V", "GetOnDataReceived_Lcom_jalvemex_terminalio_TIOConnection_arrayBHandler:Com.Jalvemex.Terminalio.ITIOConnectionCallbackInvoker, TerminalIOAndroidLib")]
		void OnDataReceived (global::Com.Jalvemex.Terminalio.ITIOConnection p0, byte[] p1);

		/// <summary>
		/// Both trailing arguments are Java ints, as the "II" in the signature shows.
		/// </summary>
		[global::Android.Runtime.Register ("onDataTransmitted", "(Lcom/jalvemex/terminalio/TIOConnection;II)V", "GetOnDataTransmitted_Lcom_jalvemex_terminalio_TIOConnection_IIHandler:Com.Jalvemex.Terminalio.ITIOConnectionCallbackInvoker, TerminalIOAndroidLib")]
		void OnDataTransmitted (global::Com.Jalvemex.Terminalio.ITIOConnection p0, int p1, int p2);

		[global::Android.Runtime.Register ("onDisconnected", "(Lcom/jalvemex/terminalio/TIOConnection;Ljava/lang/String;)V", "GetOnDisconnected_Lcom_jalvemex_terminalio_TIOConnection_Ljava_lang_String_Handler:Com.Jalvemex.Terminalio.ITIOConnectionCallbackInvoker, TerminalIOAndroidLib")]
		void OnDisconnected (global::Com.Jalvemex.Terminalio.ITIOConnection p0, string p1);

		/// <summary>
		/// Local and remote updates are separate callbacks, matching the separate LocalMtuSize and
		/// RemoteMtuSize properties on ITIOConnection.
		/// </summary>
		[global::Android.Runtime.Register ("onLocalUARTMtuSizeUpdated", "(Lcom/jalvemex/terminalio/TIOConnection;I)V", "GetOnLocalUARTMtuSizeUpdated_Lcom_jalvemex_terminalio_TIOConnection_IHandler:Com.Jalvemex.Terminalio.ITIOConnectionCallbackInvoker, TerminalIOAndroidLib")]
		void OnLocalUARTMtuSizeUpdated (global::Com.Jalvemex.Terminalio.ITIOConnection p0, int p1);

		/// <summary>
		/// This callback has the same argument shape as OnDataTransmitted: the connection followed
		/// by two Java ints.
		/// </summary>
		[global::Android.Runtime.Register ("onReadRemoteRssi", "(Lcom/jalvemex/terminalio/TIOConnection;II)V", "GetOnReadRemoteRssi_Lcom_jalvemex_terminalio_TIOConnection_IIHandler:Com.Jalvemex.Terminalio.ITIOConnectionCallbackInvoker, TerminalIOAndroidLib")]
		void OnReadRemoteRssi (global::Com.Jalvemex.Terminalio.ITIOConnection p0, int p1, int p2);

		[global::Android.Runtime.Register ("onRemoteUARTMtuSizeUpdated", "(Lcom/jalvemex/terminalio/TIOConnection;I)V", "GetOnRemoteUARTMtuSizeUpdated_Lcom_jalvemex_terminalio_TIOConnection_IHandler:Com.Jalvemex.Terminalio.ITIOConnectionCallbackInvoker, TerminalIOAndroidLib")]
		void OnRemoteUARTMtuSizeUpdated (global::Com.Jalvemex.Terminalio.ITIOConnection p0, int p1);

	}
}
