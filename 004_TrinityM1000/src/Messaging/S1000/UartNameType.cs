namespace LORVEVIK.Embedded.Messaging.S1000
{
    /// <summary>
    /// Implicit values: Isolated 1, Expansion1 2, Expansion2 3, Service_Expansion3 4, Bluetooth 5.
    /// Reordering members changes them.
    /// </summary>
    public enum UartNameType : byte {
        NonIsolated = 0,    // Should match/correspond to USART_TYPE_xx_eNUM in the FW
        Isolated,
        Expansion1,         // Currently Dedicated Input Board
        Expansion2,         // Currently Dedicated Output Board
        Service_Expansion3,
        Bluetooth
    }
}
