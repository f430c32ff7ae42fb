/*
 * Holds the controller's Ethernet settings (four addresses plus a flag set) and converts them to
 * and from a string-keyed dictionary for MessagePack messages. GetObjectData writes the keys IPA,
 * IPM, IPG, DNS and DHCP, and the map constructor reads those same keys back, so renaming a key in
 * one requires the same change in the other. Addresses travel as ToString text and are rebuilt
 * with IPAddress.Parse. Of the flags, only the UseDhcpSrver bit crosses the wire, as a boolean.
 */
using System;
using System.Collections.Generic;
using MsgPack.Serialization;
using MessagePackObjectDictionary = MsgPack.MessagePackObjectDictionary;
using MessagePackObject = MsgPack.MessagePackObject;

using LORVEVIK.Embedded.Common.S1000;
using static LORVEVIK.Embedded.Messaging.S1000.Configuration.ConfigurationPairLists;
using LORVEVIK.Embedded.Messaging.S1000.Utils;

namespace LORVEVIK.Embedded.Messaging.S1000.Configuration
{
	/// <summary>
	/// The controller's Ethernet port configuration data description.
	/// </summary>
	public class ControllerEthernetPortConfiguration : MessageDataConfigurationBase
	{
		public ushort LogicalId
		{
			get; set;
		}

		/// <summary>
		/// MessagePackIgnore keeps the type tag out of the automatically serialized members, so
		/// DataType is a fixed per-class value and not message content.
		/// </summary>
		[MessagePackIgnore]
		public override SerializedDataType DataType { get { return SerializedDataType.ControllerEthernetPortConfiguration; } }

        /// <summary>
        /// These initializers give Any. The parameterless constructor replaces them with None,
        /// while the string and map constructors keep Any for each address they do not receive.
        /// </summary>
        public IPAddress IPAddress = IPAddress.Any;
        public IPAddress Mask = IPAddress.Any;
        public IPAddress GatewayIPAddress = IPAddress.Any;
        public IPAddress DnsServerIPAddress = IPAddress.Any;
        /// <summary>
        /// Field initialization leaves this null. Each of the three constructors creates a fresh
        /// keeper, which GetObjectData and ToString then rely on.
        /// </summary>
        public FlagsKeeper<EthernetPortFlags> Flags;

		public ControllerEthernetPortConfiguration()
		{
			LogicalId = CommonConsts.ControllerLogicalId;
            IPAddress = IPAddress.None;
            Mask = IPAddress.None;
            GatewayIPAddress = IPAddress.None;
            DnsServerIPAddress = IPAddress.None;
            Flags = new FlagsKeeper<EthernetPortFlags>();
		}

        public ControllerEthernetPortConfiguration(String ipAdress, String subNetMask, String gateWayIP, String dnsServerIP, EthernetPortFlags dhcpFlags)
        {
            LogicalId = CommonConsts.ControllerLogicalId;
            // A null, empty or whitespace-only argument skips parsing, so that address keeps its
            // initializer value; passing "" as gateWayIP leaves GatewayIPAddress at Any.
            if (!string.IsNullOrEmpty(ipAdress) && !string.IsNullOrWhiteSpace(ipAdress))
            {
                IPAddress = IPAddress.Parse(ipAdress);
            }
            if (!string.IsNullOrEmpty(subNetMask) && !string.IsNullOrWhiteSpace(subNetMask))
            {
                Mask = IPAddress.Parse(subNetMask);
            }
            if (!string.IsNullOrEmpty(gateWayIP) && !string.IsNullOrWhiteSpace(gateWayIP))
            {
                GatewayIPAddress = IPAddress.Parse(gateWayIP);
            }
            if (!string.IsNullOrEmpty(dnsServerIP) && !string.IsNullOrWhiteSpace(dnsServerIP))
            {
                DnsServerIPAddress = IPAddress.Parse(dnsServerIP);
            }

            Flags = new FlagsKeeper<EthernetPortFlags>();
            // The whole dhcpFlags value is applied to the new keeper, but only the UseDhcpSrver
            // bit survives serialization.
            Flags.Set(dhcpFlags);
        }

		/// <summary>
		/// Serialize is implemented by relaying the values from the serialized MessagePackDictionary.
		/// The Dictionary is just a tuple list implemented with the help of an array.
		/// </summary>
		public override void GetObjectData(ref Dictionary<string, object> data)
		{
			data.Add("IPA", IPAddress.ToString());
			data.Add("IPM", Mask.ToString());
			data.Add("IPG", GatewayIPAddress.ToString());
			data.Add("DNS", DnsServerIPAddress.ToString());
            // Sent as a boolean for a single flag; the map constructor turns true and false back
            // into Set and Clear of that same bit.
            data.Add("DHCP", Flags.IsSet(EthernetPortFlags.UseDhcpSrver));
		}

		/// <summary>
		/// Since the serialized data is just a Dictionary, we have to take out each value and then assign it.
		/// </summary>
		/// <param name="map">the serialized message data.</param>
		public ControllerEthernetPortConfiguration(MessagePackObjectDictionary map) : base(map)
		{
			LogicalId = CommonConsts.ControllerLogicalId;
            // The keeper must exist before the loop because the DHCP case calls Set or Clear on
            // it, and keys may arrive in any order.
            Flags = new FlagsKeeper<EthernetPortFlags>();
            
			// Unrecognised keys fall through the switch and are ignored; an absent key leaves its
			// field at the initializer value.
			foreach (MessagePackObject key in map.Keys)
			{
				switch ((string)key)
				{
                    case "IPA":
                        {
                            // Trim the string from any trailing null terminations
                            String ipAddressStr = map["IPA"].AsString().Replace("\0", String.Empty);
                            IPAddress = IPAddress.Parse(ipAddressStr);
                            break;
                        }
                    case "IPM":
                        {
                            // Trim the string from any trailing null terminations
                            String maskStr = map["IPM"].AsString().Replace("\0", String.Empty);
                            Mask = IPAddress.Parse(maskStr);
                            break;
                        }
                    case "IPG":
                        {
                            // Trim the string from any trailing null terminations
                            String gateWayStr = map["IPG"].AsString().Replace("\0", String.Empty);
                            GatewayIPAddress = IPAddress.Parse(gateWayStr);
                            break;
                        }
                    case "DNS":
                        {
                            // Trim the string from any trailing null terminations
                            String dnsStr = map["DNS"].AsString().Replace("\0", String.Empty);
                            DnsServerIPAddress = IPAddress.Parse(dnsStr);
                            break;
                        }
                    case "DHCP":
                        if (map["DHCP"].AsBoolean())
                        {
                            Flags.Set(EthernetPortFlags.UseDhcpSrver);
						}
						else
						{
                            Flags.Clear(EthernetPortFlags.UseDhcpSrver);
						}
						break;
				}
			}
		}

		public override String ToString()
		{
            // DHCP is reported as Enabled or Disabled from the single flag bit, matching what
            // GetObjectData sends.
            return String.Format("{0} LogicalId={1} IPAddress={2} Mask={3} Gateway={4} DnsServer={5} UseDHCP={6}",
                                                    base.ToString(), LogicalId, IPAddress.ToString(), Mask.ToString(), GatewayIPAddress.ToString(), DnsServerIPAddress.ToString(), Flags.IsSet(EthernetPortFlags.UseDhcpSrver)?"Enabled":"Disabled");
		}
	}
}
