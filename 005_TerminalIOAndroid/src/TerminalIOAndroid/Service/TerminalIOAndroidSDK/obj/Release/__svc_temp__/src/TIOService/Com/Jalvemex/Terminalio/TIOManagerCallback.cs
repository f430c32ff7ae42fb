/*
 * Declares the managed form of the Java TIOManagerCallback type. It has one method for a newly
 * found peripheral and one for an update to a peripheral, and each passes an ITIOPeripheral. The
 * runtime routes incoming Java calls through the handler getters named on
 * ITIOManagerCallbackInvoker.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Jalvemex.Terminalio {
	[global::Android.Runtime.RegisterAttribute ("com/jalvemex/terminalio/TIOManagerCallback", "", "Com.Jalvemex.Terminalio.ITIOManagerCallbackInvoker")]
	public interface ITIOManagerCallback : global::Android.Runtime.IJavaObject, IDisposable {

		[global::Android.Runtime.Register ("onPeripheralFound", "(Lcom/jalvemex/terminalio/TIOPeripheral;)V", "GetOnPeripheralFound_Lcom_jalvemex_terminalio_TIOPeripheral_Handler:Com.Jalvemex.Terminalio.ITIOManagerCallbackInvoker, TerminalIOAndroidLib")]
		void OnPeripheralFound (global::Com.Jalvemex.Terminalio.ITIOPeripheral p0);

		[global::Android.Runtime.Register ("onPeripheralUpdate", "(Lcom/jalvemex/terminalio/TIOPeripheral;)V", "GetOnPeripheralUpdate_Lcom_jalvemex_terminalio_TIOPeripheral_Handler:Com.Jalvemex.Terminalio.ITIOManagerCallbackInvoker, TerminalIOAndroidLib")]
		void OnPeripheralUpdate (global::Com.Jalvemex.Terminalio.ITIOPeripheral p0);
	}
}
