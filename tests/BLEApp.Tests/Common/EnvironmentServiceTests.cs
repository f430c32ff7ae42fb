/*
 * Starting the environment service fills the EnvironmentConfig and AppConfig singletons from
 * embedded files. The test then checks them field by field: production as the current environment,
 * loopback URLs, the minimum version and a single "en" language.
 */
using Mobile.Common.Model.Config;
using Mobile.Common.Model.Config.Environment;
using Mobile.Common.Services.Environment;
using Xunit;

namespace BLEApp.Tests.Common
{
    [Collection(AppCoreCollection.Name)]
    public class EnvironmentServiceTests
    {
        /// <summary>
        /// The fixture is taken only so that this test joins the shared collection. It then runs
        /// one after the other with the tests that start the app, since these services are
        /// singletons of the process.
        /// </summary>
        public EnvironmentServiceTests(AppCoreFixture fixture)
        {
        }

        [Fact]
        public void StartLoadsEnvironmentsAndAppConfigFromTheEmbeddedFiles()
        {
            EnvironmentService.Instance.Start();

            var environments = EnvironmentConfig.Instance.Environments;
            Assert.Contains(EnvironmentType.Production, environments.All.Keys);
            Assert.Equal(EnvironmentType.Production, environments.Current.Type);
            Assert.Equal("http://127.0.0.1/config.json", environments.Current.ConfigUrl);

            var config = AppConfig.Instance;
            Assert.Equal("1.0.0", config.Update.MinVersion);
            Assert.Equal("http://127.0.0.1/update", config.Update.Url);
            Assert.False(config.Maintenance.Enabled);
            Assert.Equal("http://127.0.0.1/maintenance", config.Maintenance.Url);
            Assert.Equal(new[] { "en" }, config.Localization.Languages);
            Assert.Equal("en", config.Localization.Default);
            Assert.Equal("http://127.0.0.1/api/", config.Endpoint.Account.ClientAPI);
        }
    }
}
