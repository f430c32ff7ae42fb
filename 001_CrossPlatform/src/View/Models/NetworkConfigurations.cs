/*
 * Holds one configuration object per network type. Each object is created eagerly with the
 * instance and exposed only through its interface, with no setter, so callers change the settings
 * in place on the same object.
 */
using BLEApp.CrossPlatform.View.Interfaces.Settings;

namespace BLEApp.CrossPlatform.View.Models
{
	public class NetworkConfigurations : INetworkConfigurations
	{
		private EthernetConfiguration _ethernetConfig = new EthernetConfiguration();
		/// <summary>
		/// A second, independent instance, so edits to the dual Ethernet settings do not change the
		/// primary Ethernet settings.
		/// </summary>
		private EthernetConfiguration _dualEthernetConfig = new EthernetConfiguration();
		private CellularConfiguration _cellularConfig = new CellularConfiguration();
		private WiFiConfiguration _wiFiConfig = new WiFiConfiguration();
		private BrireliaConfiguration _brireliaConfig = new BrireliaConfiguration();

        public IEthernetConfiguration EthernetConfiguration { get => _ethernetConfig; }
		public IEthernetConfiguration DualEthernetConfiguration { get => _dualEthernetConfig; }
		public ICellularConfiguration CellularConfiguration { get => _cellularConfig; }
		public IWiFiConfiguration WiFiConfiguration { get => _wiFiConfig; }
		public IBrireliaConfiguration BrireliaConfiguration { get => _brireliaConfig; }
	}
}
