/*
 * Holds one firmware update's metadata and upload progress; each instance gets a rising Id, and
 * equality depends on BinaryURI alone.
 */
using System;

namespace BLEApp.CrossPlatform.Model.Device
{
    public class S1000FWUpdateData : IEquatable<S1000FWUpdateData>
    {
        public int Id { get; set; }

        public bool UploadInProgress { get; set; }
        public int UploadedPercent { get; set; }

        public FirmwareUpdateType UpdateType { get; set; }

        public string BinaryURI { get; set; }

        public string BinaryFileName { get; set; }
        
        public string ReleaseNotes { get; set; }

        public string SystemFileName { get; set; }

        public string Version { get; set; }

        public bool Equals( S1000FWUpdateData other )
        {
            return BinaryURI.CompareTo(other.BinaryURI)==0; 
        }

        static int __nextId = 1;

        public S1000FWUpdateData()
        {
            // The static counter is shared by all instances: the first gets Id 1, the third Id 3.
            Id = __nextId++;
        }
    }
}
