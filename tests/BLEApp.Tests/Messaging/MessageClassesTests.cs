/*
 * Round-trip tests for S1000 event and status messages. Each message is built by reflection with
 * distinct values, then sent two ways: packed into an `S1000MessageCollection` frame and parsed
 * back, and through `MessageDataBase.Serialize`/`Deserialize` on its own. The results are compared
 * by runtime type, position and a text snapshot of every public member. A second test checks that
 * negative temperature readings survive framing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LORVEVIK.Embedded.Common.S1000;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Events;
using LORVEVIK.Embedded.Messaging.S1000.Status;
using LORVEVIK.Embedded.Messaging.S1000.Utils;
using Xunit;

namespace BLEApp.Tests.Messaging
{
    public class MessageClassesTests
    {
        /// <summary>
        /// Every type listed here must have a parameterless constructor, because `Filled` creates
        /// each one with `Activator.CreateInstance`.
        /// </summary>
        private static readonly Type[] FilledClasses =
        {
            typeof(AccessGrantedEgressEvent), typeof(AccessDeniedEgressEvent), typeof(AccessGrantedEvent), typeof(AccessDeniedEvent),
            typeof(AccessGrantedDuressEvent), typeof(AccessGrantedAntipassbackEvent), typeof(AccessNotTakenEvent), typeof(AccessTakenEvent),
            typeof(AccessDeniedCardNotProgrammedEvent), typeof(AccessDeniedCardBlockedEvent), typeof(AccessDeniedCardExpiredEvent),
            typeof(AccessDeniedReaderLockedEvent), typeof(AccessDeniedAntipassbackEvent), typeof(AccessDeniedCardAccessRightsSuspendedEvent),
            typeof(AccessDeniedInvalidUserLoginEvent),
            typeof(InputChangedEvent), typeof(AnalogInputChangedEvent), typeof(OutputChangedEvent), typeof(PulseCountInputChangedEvent),
            typeof(CommunicationPathFailedEvent), typeof(ConfigurationDeleteEvent),
            typeof(DoorAjarEvent), typeof(DoorForcedEvent), typeof(DoorOpenEvent), typeof(DoorStateChangedEvent),
            typeof(DoorContactTroubleEvent), typeof(DoorStrikeTroubleEvent), typeof(DoorIsolateEvent),
            typeof(DeviceBatteryChargerFailEvent), typeof(DeviceBatteryFailEvent), typeof(DeviceBatteryFullyChargedEvent),
            typeof(DeviceBatteryLevelEvent), typeof(DevicePowerFailEvent),
            typeof(AreaDuressEvent), typeof(AreaConfirmedAlarmEvent), typeof(AreaModeChangeEvent), typeof(ArmFailEvent),
            typeof(FloorSelectEvent), typeof(InputSelfTestFailedEvent), typeof(KeypadTooManyInvalidLogonAttemptsEvent),
            typeof(DeviceLockoutEvent), typeof(EventVersionRollOverNotificationEvent), typeof(TimeChangeEvent),
            typeof(InputStatus), typeof(OutputStatus), typeof(TamperStatus), typeof(TemperatureStatus), typeof(BleStatus),
            typeof(GprsPortStatus), typeof(EthernetPort2Status),
        };

        // The existing EthernetPortStatus.GetObjectData packs neither the DNS servers nor the enabled flag.
        private static readonly string[] NotPacked = { "DomainNameServer1", "DomainNameServer2", "DomainNameServer3", "EthernetEnabled" };

        /// <summary>
        /// Fields get values first, then writable properties, each from a shared counter that
        /// starts at 1, so members of one message differ. For example, a string field reached third
        /// becomes "text3". Fields named in `NotPacked` are skipped in every type and keep their
        /// defaults, which both snapshots then share.
        /// </summary>
        private static MessageDataBase Filled(Type type)
        {
            var message = (MessageDataBase)Activator.CreateInstance(type);
            var next = 1;
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !NotPacked.Contains(f.Name)))
            {
                field.SetValue(message, ValueFor(field.FieldType, next++));
            }
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
            {
                property.SetValue(message, ValueFor(property.PropertyType, next++));
            }
            return message;
        }

        /// <summary>
        /// `next` makes values unique per member, but enums and bools ignore it. Enums take the
        /// last entry `Enum.GetValues` returns, and bools are always true.
        /// </summary>
        private static object ValueFor(Type type, int next)
        {
            if (type.IsEnum)
            {
                var values = Enum.GetValues(type);
                return values.GetValue(values.Length - 1);
            }
            if (type == typeof(bool)) return true;
            if (type == typeof(string)) return "text" + next;
            // The 0x80 byte has its high bit set, so a signed byte conversion during packing would
            // change it.
            if (type == typeof(byte[])) return new byte[] { (byte)next, (byte)(next + 1), 0x80 };
            // The time offset is in whole seconds, so a format that keeps only seconds still
            // compares equal.
            if (type == typeof(DateTime)) return new DateTime(2024, 5, 6, 7, 8, 0, DateTimeKind.Local).AddSeconds(next);
            // With a counter above 255, the last octet is out of range and parsing fails.
            if (type == typeof(IPAddress)) return IPAddress.Parse("10.1.2." + next);
            if (type == typeof(StatusPairLists.TemperatureList))
            {
                // A single pair with a negative reading and the failed flag set exercises signed
                // values inside a list.
                return new StatusPairLists.TemperatureList { new StatusPairLists.TemperaturePair { Location = TemperatureLocationType.External, TemperatureValue = -1250, TemperatureFailed = true } };
            }
            // For other types the value is three times the counter, for example 15 when `next` is
            // 5. `Convert.ChangeType` throws `OverflowException` if this exceeds the target range,
            // such as 258 for a byte. It throws `InvalidCastException` for a type it cannot
            // convert.
            return Convert.ChangeType(next * 3, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Unlike `Filled`, this also reads read-only properties, so computed members take part in
        /// the comparison. Indexers are excluded because they cannot be read without arguments.
        /// </summary>
        private static Dictionary<string, string> Values(object message)
        {
            var type = message.GetType();
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => (f.Name, Value: f.GetValue(message)))
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0).Select(p => (p.Name, Value: p.GetValue(message))))
                .ToDictionary(member => member.Name, member => Text(member.Value));
        }

        /// <summary>
        /// Arrays and lists would otherwise turn into their type name, so their contents are
        /// expanded. Byte arrays become dashed hex such as "01-02-80", and other sequences join
        /// their elements with ";".
        /// </summary>
        private static string Text(object value)
        {
            if (value is byte[] bytes) return BitConverter.ToString(bytes);
            // A string is itself a sequence of characters and must stay whole.
            if (value is IEnumerable items && !(value is string)) return string.Join(";", items.Cast<object>());
            // Invariant culture keeps dates and numbers in the same text form on any machine.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void NewEventAndStatusClassesComeBackFromTheirFramesWithTheirValues()
        {
            // These two are built by hand and appended last. The checks below rely on them being
            // at positions `Count - 2` and `Count - 1`.
            var putty = new PuttyLogTraceEvent { Source = PuttyLogTraceEvent.PuttyLogSource.Cellular, MessageType = PuttyLogTraceEvent.PuttyLogMsgType.Info, MessageText = "SIM|sim not inserted" };
            var subscription = new EstablishSubscriptionEvent
            {
                SerialNumber = "S1000-0042", CPUTypeId = S1000CPUTypeIdentifier.CPU_TYPE_H7, CurrentBank = 2, FirmwareMajor = 1, FirmwareMinor = 2, Build = 11,
                OtherBank = 1, OtherFirmwareMajor = 1, OtherFirmwareMinor = 1, OtherBuild = 300,
            };
            var sent = FilledClasses.Select(Filled).Concat(new MessageDataBase[] { putty, subscription }).ToList();
            // A fixed timestamp on every event replaces whatever `Filled` may have put there.
            foreach (var message in sent.OfType<MessageDataEventBase>())
            {
                message.Timestamp = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Local);
            }

            var collection = S1000MessageCollection.Construct();
            sent.ForEach(collection.Add);
            // The closing message is added after all payload messages, before the bytes are taken.
            collection.AddLastMessage();
            var received = S1000MessageCollection.Parse(collection.ToArray()).GetMessages().ToList();

            // Comparing by index assumes parsing returns messages in the order they were added.
            Assert.Equal(sent.Count, received.Count);
            for (var index = 0; index < sent.Count; index++)
            {
                Assert.IsType(sent[index].GetType(), received[index]);
                Assert.Equal(Values(sent[index]), Values(received[index]));
                // The same message also goes through single-message serialization, separate from
                // the framed path.
                Assert.Equal(Values(sent[index]), Values(MessageDataBase.Deserialize(MessageDataBase.Serialize(sent[index]))));
            }

            var puttyBack = Assert.IsType<PuttyLogTraceEvent>(received[sent.Count - 2]);
            Assert.Equal(PuttyLogTraceEvent.PuttyLogSource.Cellular, puttyBack.Source);
            Assert.Equal(PuttyLogTraceEvent.PuttyLogMsgType.Info, puttyBack.MessageType);
            Assert.Equal("SIM|sim not inserted", puttyBack.MessageText);
            var subscriptionBack = Assert.IsType<EstablishSubscriptionEvent>(received[sent.Count - 1]);
            Assert.Equal("S1000-0042", subscriptionBack.SerialNumber);
            Assert.Equal(S1000CPUTypeIdentifier.CPU_TYPE_H7, subscriptionBack.CPUTypeId);
            // Current bank 2 yields the current fields, so bank 2 and the current version agree.
            // Bank 1 uses the Other fields, and bank 3 matches neither and gives an empty string.
            Assert.Equal("1.2.11", subscriptionBack.GetCurrentBankVersion());
            Assert.Equal("1.2.11", subscriptionBack.GetBankVersion(2));
            Assert.Equal("1.1.300", subscriptionBack.GetBankVersion(1));
            Assert.Equal(string.Empty, subscriptionBack.GetBankVersion(3));
        }

        [Fact]
        public void SubZeroTemperatureEventsComeBackFromTheirFrames()
        {
            // Both events carry -5250 with the external location, which tests a negative value in
            // each event's own frame layout.
            var collection = S1000MessageCollection.Construct();
            collection.Add(new TemperatureChangedEvent { Location = TemperatureLocationType.External, TemperatureValue = -5250 });
            collection.Add(new TemperatureFailedEvent { Location = TemperatureLocationType.External, TemperatureValue = -5250, TemperatureFailed = true });
            collection.AddLastMessage();
            var received = S1000MessageCollection.Parse(collection.ToArray()).GetMessages().ToList();

            Assert.Equal(-5250, Assert.IsType<TemperatureChangedEvent>(received[0]).TemperatureValue);
            Assert.Equal(-5250, Assert.IsType<TemperatureFailedEvent>(received[1]).TemperatureValue);
        }
    }
}
