/*
 * Holds three cloud paths, primary, secondary and a second primary, and lets the settings view ask
 * for them to be saved through events. The Raise methods only fire the events with this object as
 * sender and do nothing when no one listens; a listener does the save and reads the paths through
 * the IBrireliaPath getters.
 */
using System;
using BLEApp.CrossPlatform.View.Interfaces.Settings;

namespace BLEApp.CrossPlatform.View.Models
{
    public class BrireliaConfiguration : IBrireliaConfiguration
    {
        private BrireliaPath _primaryPath = new BrireliaPath();
        private BrireliaPath _secondaryPath = new BrireliaPath();
        private BrireliaPath _primary2Path = new BrireliaPath();

        /// <summary>
        /// The getters return the same BrireliaPath objects for the whole life of this
        /// configuration, so edits to their fields stay here.
        /// </summary>
        public IBrireliaPath PrimaryPath { get => _primaryPath; }
        public IBrireliaPath SecondaryPath { get => _secondaryPath; }
        public IBrireliaPath Primary2Path { get => _primary2Path; }

        public event EventHandler OnSaveNetworkConfiguratonRequested;
        public event EventHandler<int> OnSavePrimaryBrireliaPathRequested;
        public event EventHandler OnSaveSecondaryBrireliaPathRequested;
        public void RaiseOnSaveNetworkConfiguratonRequested()
        {
            OnSaveNetworkConfiguratonRequested?.Invoke(this, new EventArgs());
        }
        // primarySiteNum: 1 for the primary path, 2 for the second primary path
        public void RaiseOnSavePrimaryNetworkConfiguratonRequested(int primarySiteNum)
        {
            OnSavePrimaryBrireliaPathRequested?.Invoke(this, primarySiteNum);
        }
        public void RaiseOnSaveSecondaryNetworkConfiguratonRequested()
        {
            OnSaveSecondaryBrireliaPathRequested?.Invoke(this, new EventArgs());
        }
    }
}
