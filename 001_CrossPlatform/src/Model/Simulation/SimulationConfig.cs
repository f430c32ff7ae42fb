namespace BLEApp.CrossPlatform.Model.Simulation
{
    /// <summary>
    /// Delays the simulated controllers wait to look like a real device.
    /// </summary>
    public static class SimulationConfig
    {
        /// <summary>
        /// Both delays are in milliseconds and can be changed at run time.
        /// </summary>
        public static int ScanningDelayMs { get; set; } = 2000;

        public static int LoginDelayMs { get; set; } = 2000;
    }
}
