/*
 * Settings of one cloud path: host, port and the Arc type, transport, protocol and table values
 * from the S1000 messaging types.
 */
using System;
using BLEApp.CrossPlatform.View.Interfaces.Settings;
using LORVEVIK.Embedded.Messaging.S1000;

namespace BLEApp.CrossPlatform.View.Models
{
    public class BrireliaPath : IBrireliaPath
    {
        /// <summary>
        /// Hostname starts empty, not null; the enums start at their default values.
        /// </summary>
        public string Hostname { get; set; } = String.Empty;
        public int PortNumber { get; set; }
        public ArcTypeIdentifier TypeIdentifier { get; set; }
        public ArcTransportLayerType TransportLayer { get; set; }
        public ArcProtocolType Protocol { get; set; }
        public ArcTable Table { get; set; }
    }
}
