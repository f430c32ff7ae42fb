/*
 * Holds the app's current configuration sections in one shared instance. Every section except
 * Services sits in a ModelValue, so each starts as a fresh default object. Assigning a section
 * that compares unequal replaces it and raises that section's update notifications, while
 * assigning null or an equal object is ignored.
 */
namespace Mobile.Common.Model.Config
{
    public class AppConfig
    {
        private static readonly AppConfig _instance = new AppConfig();
        public static AppConfig Instance
        {
            get { return _instance; }
        }

		private ModelValue<UpdateConfig> _update = new ModelValue<UpdateConfig>();
		private ModelValue<MaintenanceConfig> _maintenance = new ModelValue<MaintenanceConfig>();
		/// <summary>
		/// Unlike the other sections, this plain field notifies nobody when replaced.
		/// </summary>
		public ServiceConfig Services = new ServiceConfig();
		private ModelValue<SupportConfig> _support = new ModelValue<SupportConfig>();
		private ModelValue<LocalizationConfig> _localization = new ModelValue<LocalizationConfig>();
		private ModelValue<EndpointConfig> _endpoint = new ModelValue<EndpointConfig>();
		private ModelValue<FeatureConfig> _feature = new ModelValue<FeatureConfig>();

        /// <summary>
        /// Private, so Instance is the only AppConfig.
        /// </summary>
        private AppConfig() { }

        public UpdateConfig Update
        {
            get { return _update.Value; }
            set { _update.Value = value; }
        }

        public MaintenanceConfig Maintenance
        {
            get { return _maintenance.Value; }
            set { _maintenance.Value = value; }
        }

        /// <summary>
        /// SupportConfig never compares equal, so every non-null assignment here counts as a change
        /// and notifies.
        /// </summary>
        public SupportConfig Support
        {
            get { return _support.Value; }
            set { _support.Value = value; }
        }

        public LocalizationConfig Localization
        {
            get { return _localization.Value; }
            set { _localization.Value = value; }
        }

        public EndpointConfig Endpoint
        {
            get { return _endpoint.Value; }
            set { _endpoint.Value = value; }
        }

        public FeatureConfig Feature
        {
            get { return _feature.Value; }
            set { _feature.Value = value; }
        }

    }
}
