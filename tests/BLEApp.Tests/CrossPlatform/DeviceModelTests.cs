/*
 * Checks the device models without a controller. It covers how nodes take events and status, how
 * the network test is filled from port and domain status, how firmware files are read from
 * built-in resources, and how card descriptors load into node sets.
 */
using System.Linq;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.Resources;
using BLEApp.Tests.Common;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Events;
using LORVEVIK.Embedded.Messaging.S1000.Status;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Environment.Data;
using Xunit;
using static LORVEVIK.Embedded.Messaging.S1000.Status.StatusPairLists;

namespace BLEApp.Tests.CrossPlatform
{
    [Collection(AppCoreCollection.Name)]
    public class DeviceModelTests
    {
        /// <summary>
        /// The fixture is taken only so that these tests run in the collection shared with the
        /// app's singletons.
        /// </summary>
        public DeviceModelTests(AppCoreFixture fixture)
        {
        }

        [Fact]
        public void EventsAndStatusesChangeOnlyTheNodesTheyNameAndFillTheNetworkTest()
        {
            // A node returns its first constructor argument when it takes an event and -1 when it
            // ignores one. Output 4 with logical id 2 returns 4 for id 2 and -1 for id 3, so the
            // status stays On from the first event.
            var output = new DeviceNodeImpl(4, DeviceNodeType.Output, 2);
            Assert.Equal(4, output.OnDeviceEventReceived(new OutputChangedEvent { LogicalId = 2, Active = true }));
            Assert.Equal(-1, output.OnDeviceEventReceived(new OutputChangedEvent { LogicalId = 3, Active = false }));
            Assert.Equal(OutputNodeStatus.On, output.OutputStatus);

            var input = new DeviceNodeImpl(1, DeviceNodeType.Input, 5);
            // An input event with IsolatedAlarms set to Alarm marks the input isolated and records
            // InputChanged as the node's event subtype.
            Assert.Equal(1, input.OnDeviceEventReceived(new InputChangedEvent { LogicalId = 5, AreaLogicalId = 2, IsolatedAlarms = InputAlarmType.Alarm }));
            Assert.True(input.inputIsolated);
            Assert.Equal(DeviceEventSubtype.InputChanged, input.EventSubtype);

            // every node hears every event: an access event keeps the controller's own id, a sensor or door event leaves the other nodes as they are
            var controller = new DeviceNodeImpl(0, DeviceNodeType.Controller, 1);
            controller.OnDeviceEventReceived(new AccessGrantedEvent { AreaLogicalId = 3 });
            Assert.Equal(1, controller.LogicalId);
            var cpu = new DeviceNodeImpl(2, DeviceNodeType.SensorOnCPU, 0) { Temperature = 41000 };
            Assert.Equal(-1, cpu.OnDeviceEventReceived(new TemperatureChangedEvent { Location = TemperatureLocationType.OnBoard, TemperatureValue = 23000 }));
            Assert.Equal(41000, cpu.Temperature);
            var door = new DeviceNodeImpl(3, DeviceNodeType.Door, 1);
            door.OnDeviceEventReceived(new DoorOpenEvent { LogicalId = 2, Restored = false });
            Assert.False(door.DoorOpen);

            var domain = new ControllerDomainStatus();
            // The default list is cleared so that slots 1 to 3 are exactly these three entries. A
            // node of type Expansion2 takes slot 2, the I/O card, and returns its id 7.
            domain.Expansions.Clear();
            domain.Expansions.Add(new ExpansionPair { SlotNumber = 1, Type = ExpansionType.Unassigned });
            domain.Expansions.Add(new ExpansionPair { SlotNumber = 2, Type = ExpansionType.InputOutputCard });
            domain.Expansions.Add(new ExpansionPair { SlotNumber = 3, Type = ExpansionType.PstnCard });
            var slot2 = new DeviceNodeImpl(7, DeviceNodeType.Expansion2, 0);
            Assert.Equal(7, slot2.OnDeviceStatusReceived(domain));
            Assert.Equal(ExpansionType.InputOutputCard, slot2.expansionSlot);

            var test = new EthernetTestResult();
            // An Ethernet status with only an IP address set passes the address check and fails
            // the gateway check.
            test.ApplyEthernetStatus(new EthernetPortStatus { IPAddress = LORVEVIK.Embedded.Messaging.S1000.Utils.IPAddress.Parse("192.0.2.10") });
            Assert.Equal(TestStatus.Passed, test.S1000IPAddressValid);
            Assert.Equal(TestStatus.Failed, test.GatewayAvailable);
            // The first ARC connection is offline but configured to connect, so the connection
            // check fails while the address check passes.
            domain.ArcConnections[0].Online = false;
            domain.ArcConnections[0].ConfiguredToConnectToBRIRELIA = true;
            test.ApplyDomainStatus(domain);
            Assert.Equal(TestStatus.Failed, test.BrireliaConnectedOK);
            Assert.Equal(TestStatus.Passed, test.BrireliaAddressConfigured);
        }

        [Fact]
        public void BuiltInFirmwareFilesAreReadAndAFileWithoutMarkerIsInvalid()
        {
            // Each built-in binary is read for its hardware type and version. The F4 and H7 files
            // give different types and versions, while a zeroed buffer of 0x400 bytes reads as
            // Invalid.
            var f4 = new FirmwareInfo("f4", FirmwareResourceDataProvider.GetCurrentBinary(S1000CPUTypeIdentifier.CPU_TYPE_F4));
            Assert.Equal(FirmwareInfo.ApplicationHardware.S1000Controller_F4, f4._hardwareType);
            Assert.Equal("1.2.1", f4.GetVersion);

            var h7 = new FirmwareInfo("h7", FirmwareResourceDataProvider.GetCurrentBinary(S1000CPUTypeIdentifier.CPU_TYPE_H7));
            Assert.Equal(FirmwareInfo.ApplicationHardware.S1000Controller_H7, h7._hardwareType);
            Assert.Equal("1.2.11", h7.GetVersion);
            // The build date is checked only against a lower bound, which a date read from the
            // file passes and a default DateTime does not.
            Assert.True(h7.GetBuildDate > new System.DateTime(2000, 1, 1));

            var plain = new FirmwareInfo("plain", new byte[0x400]);
            Assert.Equal(FirmwareInfo.ApplicationHardware.Invalid, plain._hardwareType);
            Assert.False(string.IsNullOrEmpty(FirmwareResourceDataProvider.GetCurrentReleaseNotes()));
        }

        [Fact]
        public void CardDescriptorsLoadIntoTheNodesEachCardHas()
        {
            var reader = ResourceReader.Instance;

            // Each loaded descriptor must hold as many nodes as S1000Helper lists for that board
            // or card, and the six-output card must have exactly six Output nodes.
            Assert.Equal(S1000Helper.MainPanelNodesInfo.Count, reader.DevicePinNodes.Count);
            Assert.Equal(S1000Helper.IO82ExtensionCardNodesInfo.Count, reader.ExpansionIO82CardPinNodes.Count);
            Assert.Equal(S1000Helper.Output6ExtensionCardNodesInfo.Count, reader.Expansion6OutputCardPinNodes.Count);
            Assert.Equal(S1000Helper.GSMExtensionCardNodesInfo.Count, reader.ExpansionGSMCardPinNodes.Count);
            Assert.Equal(6, reader.Expansion6OutputCardPinNodes.Values.Count(node => node.NodeType == DeviceNodeType.Output));
        }
    }
}
