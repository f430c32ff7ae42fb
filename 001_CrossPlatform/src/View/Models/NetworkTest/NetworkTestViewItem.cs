/*
 * One row of the network test list: its id, title, description and test status.
 */
using BLEApp.CrossPlatform.Model.Device;

namespace BLEApp.CrossPlatform.View.Models.NetworkTest
{
    public class NetworkTestViewItem
    {
        public int ID { get; set; }

        public string Text { get; set; }

        public string Description { get; set; }

        public TestStatus Status { get; set; }
    }
}
