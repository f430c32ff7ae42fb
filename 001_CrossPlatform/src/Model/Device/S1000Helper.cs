/*
 * Maps S1000 panel and expansion-card nodes to pin positions, works out which slot owns a node and
 * which configuration belongs to a slot, and scores an Ethernet connectivity check. Static tables
 * of NodeTypeInfo rows pair a node type and logical id with a pin. Each Assign...Pin method scans
 * one table and returns the first pin whose type and logical id both match, or -1. FindNodeOwner
 * and FindConfiguration walk the same device dictionary in opposite directions: one turns a node
 * into its Extension slot owner, and the other turns that owner back into the card's
 * DeviceConfiguration. EthernetTestResult keeps one TestStatus per check, and a run needs
 * ResetTest first, then the Apply calls, then FinalizeTest to count and close steps that never got
 * a result.
 */
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using System;
using Mobile.Common;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Configuration;
using LORVEVIK.Embedded.Messaging.S1000.Status;
using static LORVEVIK.Embedded.Messaging.S1000.Status.StatusPairLists;
using LORVEVIK.Embedded.Common.S1000;
using Mobile.Common.Services.Sockets;

namespace BLEApp.CrossPlatform.Model.Device
{
    /// <summary>
    /// One row of a pin table: a node type and logical id, the pin they sit on, and the device that
    /// owns them.
    /// </summary>
    public class NodeTypeInfo
    {
        public DeviceNodeType NodeType { get; set; }
        public int LogicalId { get; set; }
        public int PinId { get; set; }
        public S1000DeviceType Owner { get; set; }

        /// <summary>
        /// Arguments go in the order type, owner, logical id, pin. The tables pass the logical id
        /// before the pin, so swapping the last two integers quietly remaps a node.
        /// </summary>
        public NodeTypeInfo(DeviceNodeType type, S1000DeviceType deviceType, int logicalId, int pinId)
        {
            NodeType = type;
            Owner = deviceType;
            LogicalId = logicalId;
            PinId = pinId;
        }
    }


    /// <summary>
    /// Static lookup helpers. The tables are public, mutable lists, so any change made to them at
    /// runtime affects every later lookup. In the main-panel table several node types carry logical
    /// id 65535 or -1, and a lookup for those types must pass exactly that number to get a pin. The
    /// IO82 table puts inputs 1-4 on pins 1-4, outputs 1-2 on pins 5-6 and inputs 8 down to 5 on
    /// pins 7-10.
    /// </summary>
    public class S1000Helper
    {
        //Controller is the parent of these devices and all of them are on the main panel
        public static List<NodeTypeInfo> MainPanelNodesInfo = new List<NodeTypeInfo>(new NodeTypeInfo[]
        {
            //Output 1 and 2
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.MainController, 1, 1),
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.MainController, 2, 2),

            new NodeTypeInfo(DeviceNodeType.PowerInputVoltage, S1000DeviceType.MainController, 65535, 3),
            new NodeTypeInfo(DeviceNodeType.SensorExternal, S1000DeviceType.MainController, 65535, 4),
            new NodeTypeInfo(DeviceNodeType.PowerBatterySupply, S1000DeviceType.MainController, 65535, 5),

            //Serial Port 1
            new NodeTypeInfo(DeviceNodeType.PortSerial1, S1000DeviceType.MainController, 1, 6),

            //Serial Port 3
            new NodeTypeInfo(DeviceNodeType.PortSerial2, S1000DeviceType.MainController, 3, 7),

            //Output 3,4,5
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.MainController, 3, 8),
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.MainController, 4, 9),
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.MainController, 5, 10),

            //Inputs 8,7,6,5,4,3,2,1
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.MainController, 8, 11),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.MainController, 7, 12),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.MainController, 6, 13),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.MainController, 5, 14),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.MainController, 4, 15),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.MainController, 3, 16),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.MainController, 2, 17),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.MainController, 1, 18),

            new NodeTypeInfo(DeviceNodeType.Tamper, S1000DeviceType.MainController, 65535, 19),
            new NodeTypeInfo(DeviceNodeType.PortEthernet, S1000DeviceType.MainController, 65535, 20),
            new NodeTypeInfo(DeviceNodeType.Module, S1000DeviceType.MainController, 65535, 21),

            new NodeTypeInfo(DeviceNodeType.Expansion2, S1000DeviceType.MainController, -1, 22),
            new NodeTypeInfo(DeviceNodeType.Card, S1000DeviceType.MainController, 65535, 23),
            
            new NodeTypeInfo(DeviceNodeType.Expansion3, S1000DeviceType.MainController, -1, 24),
            new NodeTypeInfo(DeviceNodeType.SensorOnBoard, S1000DeviceType.MainController, 65535, 25),

            new NodeTypeInfo(DeviceNodeType.Expansion1, S1000DeviceType.MainController, -1, 26),
        });


        //NodeType.Expansion1 parent is one of 8 slots inside the panel
        public static List<NodeTypeInfo> IO82ExtensionCardNodesInfo = new List<NodeTypeInfo>(new NodeTypeInfo[]
        {
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.Extension1, 1, 1),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.Extension1, 2, 2),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.Extension1, 3, 3),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.Extension1, 4, 4),
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.Extension1, 1, 5),
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.Extension1, 2, 6),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.Extension1, 8, 7),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.Extension1, 7, 8),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.Extension1, 6, 9),
            new NodeTypeInfo(DeviceNodeType.Input, S1000DeviceType.Extension1, 5, 10)
        });


        /// <summary>
        /// Six-output card table, where each output's pin equals its logical id, so output 4 is pin
        /// 4.
        /// </summary>
        public static List<NodeTypeInfo> Output6ExtensionCardNodesInfo = new List<NodeTypeInfo>(new NodeTypeInfo[]
        {
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.Extension1, 1, 1),
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.Extension1, 2, 2),
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.Extension1, 3, 3),
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.Extension1, 4, 4),
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.Extension1, 5, 5),
            new NodeTypeInfo(DeviceNodeType.Output, S1000DeviceType.Extension1, 6, 6)
        });



        //NodeType.GSMCard parent is one of 1or2 slots (GSM and/or Application) inside the panel
        public static List<NodeTypeInfo> GSMExtensionCardNodesInfo = new List<NodeTypeInfo>(new NodeTypeInfo[]
        {
            new NodeTypeInfo(DeviceNodeType.GPRSCard, S1000DeviceType.All, 1, 1),
            new NodeTypeInfo(DeviceNodeType.GPRSCard, S1000DeviceType.All, 2, 2)
        });

        /// <summary>
        /// Linear scan of the main-panel table; the first row that matches both node type and
        /// logical id wins, and Owner is not compared. For example, (Input, 3) passes inputs 8
        /// through 4 and returns pin 16, while (Output, 6) matches no row and returns -1.
        /// </summary>
        public static int AssignCardPin(DeviceNodeType nodeType, int logicalId)
        {
            foreach (NodeTypeInfo info in MainPanelNodesInfo)
            {
                if (info.NodeType == nodeType)
                {
                    if (info.LogicalId == logicalId)
                    {
                        return info.PinId;
                    }
                }
            }

            //no a match
            return -1;
        }

        /// <summary>
        /// Same scan over the IO82 card table, where the second argument is the node's logical id
        /// on the card. For example, (Input, 8) returns pin 7, (Output, 2) returns pin 6 and
        /// (Output, 3) returns -1.
        /// </summary>
        public static int AssignIO82ExtensionCardPin(DeviceNodeType nodeType, int onParentDeviceIc)
        {
            foreach (NodeTypeInfo info in IO82ExtensionCardNodesInfo)
            {
                if (info.NodeType == nodeType)
                {
                    if (info.LogicalId == onParentDeviceIc)
                    {
                        return info.PinId;
                    }
                }
            }

            //no a match
            return -1;
        }

        /// <summary>
        /// Same scan over the six-output table. Any type other than Output, or an id outside 1-6,
        /// gives -1.
        /// </summary>
        public static int AssignOutput6ExtensionCardPin(DeviceNodeType nodeType, int onParentDeviceIc)
        {
            foreach (NodeTypeInfo info in Output6ExtensionCardNodesInfo)
            {
                if (info.NodeType == nodeType)
                {
                    if (info.LogicalId == onParentDeviceIc)
                    {
                        return info.PinId;
                    }
                }
            }

            //no a match
            return -1;
        }

        /// <summary>
        /// Same scan over the GSM card table, whose two GPRSCard rows map ids 1 and 2 to pins 1 and
        /// 2. Any other type or id gives -1.
        /// </summary>
        public static int AssignGSMExtensionCardPin(DeviceNodeType nodeType, int onParentDeviceId)
        {
            foreach (NodeTypeInfo info in GSMExtensionCardNodesInfo)
            {
                if (info.NodeType == nodeType)
                {
                    if (info.LogicalId == onParentDeviceId)
                    {
                        return info.PinId;
                    }
                }
            }

            //no a match
            return -1;
        }



        /// <summary>
        /// Finds the expansion card a node belongs to, then turns that card's
        /// ExpansionCardOnParentId into a slot owner: 1, 2 and 3 become Extension1-3, and any other
        /// value becomes MainController. Inputs and outputs must match a card through
        /// ParentDeviceId == card LogicalId. GPRSCard and DualCard take the first card of the right
        /// type. Other node types, or no match, fall through to MainController.
        /// </summary>
        public static S1000DeviceType FindNodeOwner(DeviceNodeType nodeType, MessageDataConfigurationBase configBase, Dictionary<int, DeviceConfiguration> devices)
        {
            // Only the case that runs reads this enumerator. When several cards qualify, the
            // dictionary's enumeration order decides which one wins.
            Dictionary<int, DeviceConfiguration>.Enumerator row = devices.GetEnumerator();
            switch (nodeType)
            {
                case DeviceNodeType.Input:
                    {
                        // configBase is expected to be an InputConfiguration here. If it is not,
                        // the as-cast yields null, and reading ParentDeviceId throws as soon as an
                        // input/output card is met.
                        InputConfiguration inputConfig = configBase as InputConfiguration;

                        while (row.MoveNext())
                        {
                            KeyValuePair<int, DeviceConfiguration> item = row.Current;
                            DeviceConfiguration config = item.Value;
                            // Only input/output cards can own inputs.
                            if (config.Device.IsExpansionCard() && config.ExpansionCardType == ExpansionType.InputOutputCard)
                            {
                                // Example: an input whose ParentDeviceId is 12, matched to a card
                                // with LogicalId 12 at on-parent id 2, returns Extension2.
                                if (inputConfig.ParentDeviceId == config.LogicalId)
                                {
                                    switch (config.ExpansionCardOnParentId)
                                    {
                                        case 1: { return S1000DeviceType.Extension1; }
                                        case 2: { return S1000DeviceType.Extension2; }
                                        case 3: { return S1000DeviceType.Extension3; }
                                        default: { return S1000DeviceType.MainController; }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case DeviceNodeType.Output:
                    {
                        // As with inputs, a configBase of another type gives null and throws once
                        // a qualifying card is reached.
                        OutputConfiguration outputConfig = configBase as OutputConfiguration;

                        while (row.MoveNext())
                        {
                            KeyValuePair<int, DeviceConfiguration> item = row.Current;
                            DeviceConfiguration config = item.Value;
                            // Outputs can also sit on the six-output card, so both card types are
                            // accepted.
                            if (config.Device.IsExpansionCard() && (config.ExpansionCardType == ExpansionType.InputOutputCard || config.ExpansionCardType == ExpansionType.SixOutputCard))
                            {
                                if (outputConfig.ParentDeviceId == config.LogicalId)
                                {
                                    switch (config.ExpansionCardOnParentId)
                                    {
                                        case 1: { return S1000DeviceType.Extension1; }
                                        case 2: { return S1000DeviceType.Extension2; }
                                        case 3: { return S1000DeviceType.Extension3; }
                                        default: { return S1000DeviceType.MainController; }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case DeviceNodeType.GPRSCard:
                    {
                        while (row.MoveNext())
                        {
                            KeyValuePair<int, DeviceConfiguration> item = row.Current;
                            DeviceConfiguration config = item.Value;
                            // There is no parent check here; the first cellular card found decides
                            // the owner of any GPRS node.
                            if (config.Device.IsExpansionCard() && config.ExpansionCardType == ExpansionType.Cellular4GCard)
                            {
                                switch (config.ExpansionCardOnParentId)
                                {
                                    case 1: { return S1000DeviceType.Extension1; }
                                    case 2: { return S1000DeviceType.Extension2; }
                                    case 3: { return S1000DeviceType.Extension3; }
                                    default: { return S1000DeviceType.MainController; }
                                }
                            }
                        }
                    }
                    break;
                case DeviceNodeType.DualCard:
                    {
                        while (row.MoveNext())
                        {
                            KeyValuePair<int, DeviceConfiguration> item = row.Current;
                            DeviceConfiguration config = item.Value;
                            // The first dual Ethernet card found decides the owner, again without
                            // a parent check.
                            if (config.Device.IsExpansionCard() && config.ExpansionCardType == ExpansionType.DualEthernetCard)
                            {
                                switch (config.ExpansionCardOnParentId)
                                {
                                    case 1: { return S1000DeviceType.Extension1; }
                                    case 2: { return S1000DeviceType.Extension2; }
                                    case 3: { return S1000DeviceType.Extension3; }
                                    default: { return S1000DeviceType.MainController; }
                                }
                            }
                        }
                    }
                    break;
            }

            // Reached for unhandled node types and when no card matches, so a node whose card is
            // absent is reported as main-panel.
            return S1000DeviceType.MainController;
        }

        /// <summary>
        /// Reverse of FindNodeOwner. It maps Extension1-3 to slots 1-3 and returns the first
        /// configuration in that slot that is an expansion card of one of the five listed types, or
        /// null. Any other device type leaves slotNumber at 0, so the search looks for a device
        /// reporting on-parent id 0.
        /// </summary>
        public static DeviceConfiguration FindConfiguration(S1000DeviceType deviceType, Dictionary<int, DeviceConfiguration> devices)
        {
            int slotNumber = 0;
            switch (deviceType)
            {
                case S1000DeviceType.Extension1:
                {
                    slotNumber = 1;
                }
                break;

                case S1000DeviceType.Extension2:
                {
                    slotNumber = 2;
                }
                break;

                case S1000DeviceType.Extension3:
                {
                    slotNumber = 3;
                }
                break;
            }

            // Walks every device because the dictionary key is not the slot; the slot is read from
            // each configuration.
            Dictionary<int, DeviceConfiguration>.Enumerator itr = devices.GetEnumerator();
            while (itr.MoveNext())
            {
                DeviceConfiguration config = itr.Current.Value;

                // A device in the slot that is not an acceptable card is only logged. The loop
                // goes on, so a later entry in the same slot can still match.
                if (config.ExpansionCardOnParentId == slotNumber)
                {
                    if (config.Device.IsExpansionCard())
                    {
                        if (config.ExpansionCardType == ExpansionType.InputOutputCard || config.ExpansionCardType == ExpansionType.SixOutputCard ||
                            config.ExpansionCardType == ExpansionType.Cellular4GCard || config.ExpansionCardType == ExpansionType.DualEthernetCard ||
                            config.ExpansionCardType == ExpansionType.Sounder)
                        {
                            return config;
                        }
                        else
                        {
                            NetLogger.LogMessage(string.Format("Device in target Expansion Slot({0}) found, IsExpansionCard() == true, but expansionCardType is unexpected: {1}",
                                slotNumber, config.ExpansionCardType));
                        }
                    }
                    else
                    {
                        NetLogger.LogMessage(string.Format("Device in target Expansion Slot({0}) found, but IsExpansionCard() == false", slotNumber));
                    }
                }
            }


            // Callers must handle the null that comes back when no card fits.
            NetLogger.LogMessage(string.Format("Configuration for deviceType: {0} is not found in the list:", deviceType));
            return null;
        }
    }


    /// <summary>
    /// Plain holder that gathers one card's device types, expansion type, configuration and slot.
    /// </summary>
    public class S1000ExptensionCard
    {
        public S1000ExptensionCard()
        {
        }

        public S1000DeviceType s1000DeviceType { get; set; }
        public DeviceType DeviceType { get; set; }
        public ExpansionType ExpansionCardType { get; set; }
        public DeviceConfiguration Configuration { get; set; }
        /// <summary>
        /// -1 marks a card that has no slot assigned yet.
        /// </summary>
        public int AssignedSlot { get; set; } = -1;
    }



    /// <summary>
    /// Keeps one TestStatus per step of an Ethernet and Brirelia connection check, filled from
    /// three sources: domain status, Ethernet port status and log lines. The setters are private,
    /// so only the Apply methods, ResetTest and FinalizeTest change results. Each Apply call
    /// overwrites only the steps it touches.
    /// </summary>
    public class EthernetTestResult
    {
        public TestStatus MacAddressValid { get; private set; }
        public TestStatus EthernetEnabled { get; private set; }
        public TestStatus EthernetPluggedIn { get; private set; }
        public TestStatus S1000IPAddressValid { get; private set; }
        public TestStatus GatewayAvailable { get; private set; }
        public TestStatus DNSAvailable { get; private set; }
        public TestStatus BrireliaAddressConfigured { get; private set; }
        public TestStatus BrireliaAddressResolved { get; private set; }
        public TestStatus BrireliaAddressValid { get; private set; }
        public TestStatus BrireliaPortValid { get; private set; }
        public TestStatus BrireliaConnectedOK { get; private set; }


        /// <summary>
        /// Holds the MAC text that failed the format check and is empty otherwise. ResetTest clears
        /// it, and so does a null port status.
        /// </summary>
        public string FailedMACAddress { get; private set; }

        /// <summary>
        /// Only the first ARC connection is read. Online passes all five Brirelia steps at once.
        /// Offline fails ConnectedOK and sets AddressConfigured from the configured flag, leaving
        /// Resolved, Valid and Port as they were so that a log line can decide them. A null status
        /// or an empty list fails both Configured and ConnectedOK.
        /// </summary>
        public void ApplyDomainStatus(ControllerDomainStatus status)
        {
            if(status != null && status.ArcConnections != null && status.ArcConnections.Count > 0)
            {
                BrireliaConnectedOK = status.ArcConnections[0].Online ? TestStatus.Passed : TestStatus.Failed;
                if(BrireliaConnectedOK == TestStatus.Passed)
                {
                    BrireliaAddressConfigured = TestStatus.Passed;
                    BrireliaAddressResolved = TestStatus.Passed;
                    BrireliaAddressValid = TestStatus.Passed;
                    BrireliaPortValid = TestStatus.Passed;
                }
                else
                {
                    BrireliaAddressConfigured = status.ArcConnections[0].ConfiguredToConnectToBRIRELIA ? TestStatus.Passed : TestStatus.Failed;
                }
            }
            else
            {
                BrireliaAddressConfigured = TestStatus.Failed;
                BrireliaConnectedOK = TestStatus.Failed;
            }
        }

        /// <summary>
        /// Reads a pipe-separated log line whose first field starts with arc#1:. For example,
        /// "ARC#1:|terminate|x|Reason#2" becomes ["arc#1:","terminate","x","reason#2"]; the text
        /// after the seven characters of reason# is "2", so all three address steps fail. Returns
        /// true only when the line set a status.
        /// </summary>
        public bool ApplyPuttyLogMessage(string logMsg)
        {
            bool result = false;
            int reason;
            // Lowercasing first lets the prefix, the keywords and reason# match whatever case the
            // line used.
            string[] splitLogMsg = logMsg.ToLower().Split('|');
            if (splitLogMsg.Length > 1 && splitLogMsg[0].StartsWith("arc#1:", StringComparison.Ordinal))
            {
                // A start entry passes resolution, address and port together.
                if(splitLogMsg[1] == "start")
                {
                    BrireliaAddressResolved = TestStatus.Passed;
                    BrireliaAddressValid = TestStatus.Passed;
                    BrireliaPortValid = TestStatus.Passed;
                    result = true;

                }
                else if (splitLogMsg[1] == "terminate" && splitLogMsg.Length > 3 &&splitLogMsg[3].StartsWith("reason#"))
                {
                    // A non-numeric suffix makes Convert.ToInt16 throw FormatException, and one
                    // beyond the short range throws OverflowException. Codes outside 0-5 change
                    // nothing and leave the result false.
                    reason = Convert.ToInt16(splitLogMsg[3].Substring(7));
                    switch (reason)
                    {
                        // Code 0 passes resolution, address and port.
                        case 0: //PuttyConnectionTerminationReasons.None
                            BrireliaAddressResolved = TestStatus.Passed;
                            BrireliaAddressValid = TestStatus.Passed;
                            BrireliaPortValid = TestStatus.Passed;
                            result = true;
                            break;

                        // Code 1 still shows that the name resolved. Address and port go back to
                        // in progress, so FinalizeTest counts and fails them unless a later line
                        // settles them.
                        case 1: //PuttyConnectionTerminationReasons.IpTemporarilyUnreachable
                            BrireliaAddressResolved = TestStatus.Passed;
                            BrireliaAddressValid = TestStatus.TestInProgress;
                            BrireliaPortValid = TestStatus.TestInProgress;
                            result = true;
                            break;

                        // Code 2 fails resolution, address and port.
                        case 2: //PuttyConnectionTerminationReasons.DnsNameError
                            BrireliaAddressResolved = TestStatus.Failed;
                            BrireliaAddressValid = TestStatus.Failed;
                            BrireliaPortValid = TestStatus.Failed;
                            result = true;
                            break;

                        // Code 3 fails resolution and address but leaves BrireliaPortValid at
                        // whatever it held before.
                        case 3: //PuttyConnectionTerminationReasons.ConnectionTimeout
                            BrireliaAddressResolved = TestStatus.Failed;
                            BrireliaAddressValid = TestStatus.Failed;
                            result = true; ;
                            break;

                        // Codes 4 and 5 both fail all three address steps.
                        case 4: //PuttyConnectionTerminationReasons.ConnectionRejected
                            BrireliaAddressResolved = TestStatus.Failed;
                            BrireliaAddressValid = TestStatus.Failed;
                            BrireliaPortValid = TestStatus.Failed;
                            result = true;
                            break;

                        case 5: //PuttyConnectionTerminationReasons.ConnectionClosed
                            BrireliaAddressResolved = TestStatus.Failed;
                            BrireliaAddressValid = TestStatus.Failed;
                            BrireliaPortValid = TestStatus.Failed;
                            result = true;
                            break;
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Derives six steps from one port status snapshot, and a null status fails all six. DNS
        /// passes when any one of the three server fields is non-empty.
        /// </summary>
        public void ApplyEthernetStatus(EthernetPortStatus status)
        {
            if (status != null)
            {
                // The pattern needs six hex pairs joined by colons or hyphens, so
                // 00:1A:2B:3C:4D:5E passes. Separators may be mixed, and because the pattern is
                // anchored, surrounding spaces fail it.
                MacAddressValid = Regex.IsMatch(status.MACAddress, _MacAddrRegExp) ? TestStatus.Passed : TestStatus.Failed;
                EthernetEnabled = status.EthernetEnabled ? TestStatus.Passed : TestStatus.Failed;
                EthernetPluggedIn = status.EthernetCableStatus ? TestStatus.Passed : TestStatus.Failed;
                S1000IPAddressValid = status.IPAddress.IsEmpty() == false ? TestStatus.Passed : TestStatus.Failed;
                GatewayAvailable = status.DefaultGateway.IsEmpty() == false ? TestStatus.Passed : TestStatus.Failed;
                DNSAvailable = (status.DomainNameServer1.IsEmpty() == false ||
                         status.DomainNameServer2.IsEmpty() == false ||
                         status.DomainNameServer3.IsEmpty() == false) ? TestStatus.Passed : TestStatus.Failed;


                // The rejected value is kept so it can be reported alongside the failed step.
                if (MacAddressValid == TestStatus.Failed)
                {
                    FailedMACAddress = status.MACAddress;
                }
                else
                {
                    FailedMACAddress = string.Empty;
                }
            }
            else
            {
                MacAddressValid = TestStatus.Failed;
                EthernetEnabled = TestStatus.Failed;
                EthernetPluggedIn = TestStatus.Failed;
                S1000IPAddressValid = TestStatus.Failed;
                GatewayAvailable = TestStatus.Failed;
                DNSAvailable = TestStatus.Failed;

                FailedMACAddress = string.Empty;
            }
        }

      
        /// <summary>
        /// Counts the steps still TestInProgress, meaning no source ever settled them, then turns
        /// each of them to Failed. Steps already Failed are not counted. For example, after
        /// ResetTest and a single ApplyEthernetStatus call, the five Brirelia steps are still in
        /// progress, so the method returns 5 and marks them Failed.
        /// </summary>
        public int FinalizeTest()
        {
            int failCount = 0;
            var steps = new TestStatus[]
            {
                BrireliaAddressConfigured,
                BrireliaAddressResolved,
                BrireliaAddressValid,
                BrireliaPortValid,
                BrireliaConnectedOK,

                MacAddressValid,
                EthernetEnabled,
                EthernetPluggedIn,
                S1000IPAddressValid,
                GatewayAvailable,
                DNSAvailable
            };

            // The count has to come before the conversions below; afterwards no step is
            // TestInProgress, and the count would always be 0.
            foreach (var step in steps)
            {
                if (step == TestStatus.TestInProgress)
                {
                    ++failCount;
                }
            }

            if (BrireliaAddressConfigured == TestStatus.TestInProgress)
            {
                BrireliaAddressConfigured = TestStatus.Failed;
            }
            if (BrireliaAddressResolved == TestStatus.TestInProgress)
            {
                BrireliaAddressResolved = TestStatus.Failed;
            }

            if (BrireliaAddressValid == TestStatus.TestInProgress)
            {
                BrireliaAddressValid = TestStatus.Failed;
            }
            if (BrireliaPortValid == TestStatus.TestInProgress)
            {
                BrireliaPortValid = TestStatus.Failed;
            }
            if (BrireliaConnectedOK == TestStatus.TestInProgress)
            {
                BrireliaConnectedOK = TestStatus.Failed;
            }
            if (MacAddressValid == TestStatus.TestInProgress)
            {
                MacAddressValid = TestStatus.Failed;
            }
            if (EthernetEnabled == TestStatus.TestInProgress)
            {
                EthernetEnabled = TestStatus.Failed;
            }
            if (EthernetPluggedIn == TestStatus.TestInProgress)
            {
                EthernetPluggedIn = TestStatus.Failed;
            }
            if (S1000IPAddressValid == TestStatus.TestInProgress)
            {
                S1000IPAddressValid = TestStatus.Failed;
            }
            if (GatewayAvailable == TestStatus.TestInProgress)
            {
                GatewayAvailable = TestStatus.Failed;
            }
            if (DNSAvailable == TestStatus.TestInProgress)
            {
                DNSAvailable = TestStatus.Failed;
            }
            return failCount;
        }
        /// <summary>
        /// Puts every step back to TestInProgress so FinalizeTest can tell which steps no source
        /// reported. It must run before each new set of Apply calls.
        /// </summary>
        public void ResetTest()
        {
            MacAddressValid = TestStatus.TestInProgress;
            EthernetEnabled = TestStatus.TestInProgress;
            EthernetPluggedIn = TestStatus.TestInProgress ;
            S1000IPAddressValid = TestStatus.TestInProgress;
            GatewayAvailable = TestStatus.TestInProgress;
            DNSAvailable = TestStatus.TestInProgress;

            BrireliaAddressConfigured = TestStatus.TestInProgress;
            BrireliaAddressResolved = TestStatus.TestInProgress;
            BrireliaAddressValid = TestStatus.TestInProgress;
            BrireliaPortValid = TestStatus.TestInProgress;
            BrireliaConnectedOK = TestStatus.TestInProgress;
            FailedMACAddress = string.Empty;
        }

        /// <summary>
        /// MAC format used by ApplyEthernetStatus, anchored at both ends so that nothing may come
        /// before or after the six pairs.
        /// </summary>
        private string _MacAddrRegExp = "^([0-9A-Fa-f]{2}[:-]){5}[0-9A-Fa-f]{2}$";
    }
}
