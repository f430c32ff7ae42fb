namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum AlarmLatchStatus : byte
    {
        NotLatched = 0,
        ConfiguredToBeLatched = 1,
        SuspectAlarmActivation = 2,
    }

    public enum ApplicationTypeEnum : byte
    {
        Undefined = 0,
        Service = 1,
        Manager,
        Access,
    }

    public enum ArcPathType : byte
    {
        Unknown = 0,
        PrimaryPath = 1,
        BackupPath = 2,
    }

    public enum ArcProtocolType
    {
        Websocket = 0,
        ContactId = 1,
        SIA = 2,
        Data = 3,
    }

    /// <summary> ARC table enum.</summary>
    public enum ArcTable : byte
    {
        Unassigned = 0x00,
        First,
        Second,
        Third,
    }

    public enum ArcTransportLayerType : byte
    {
        TCPOverETH          = 0x00,
        UDPOverETH          = 0x01,
        TCPOverGPRS         = 0x02,
        UDPOverGPRS         = 0x03,
        PSTN                = 0x04,
        TCPOverWiFi         = 0x05,
        UDPOverWiFi         = 0x06,
        TCPOverETH2         = 0x07,
        UDPOverETH2         = 0x08,
    } 

    public enum ArcTypeIdentifier : byte { BRIRELIA    = 0x00 } 

    public enum AreaArmPendingState : byte
    {
        None = 0,
        ArmingStarted = 1,
        ArmingStoped = 2,
    }

    public enum AreaFailedToArmReason : byte
    {
        None = 0x00,                // no failure reason
        AreaArmFailed = 0x01,
        FinalSetState = 0x02,
        FinalSetStateCommitFailed = 0x03,
    }

    /// <summary>
    /// Some bit mask uses as area index in messages.
    /// </summary>
    [System.Flags]
    public enum AreaBitMask : byte
    {
        None = 0x00,
        Area1 = 0x01,
        Area2 = 0x02,
        Area3 = 0x04,
        Area4 = 0x08,
        Area5 = 0x10,
        Area6 = 0x20,
        Area7 = 0x40,
        Area8 = 0x80,
    }

    /// <summary> Flags for area.</summary>
    [System.Flags]
    public enum AreaFlags : byte
    {
        None = 0x00,
        ReportEvents = 0x01,
        HighLowEventPriority = 0x02,
        AutoArm = 0x04,
    }
}
