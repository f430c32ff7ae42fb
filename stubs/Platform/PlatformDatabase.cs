// Stands in for the Android app's Database: SQLite files under the caller's root folder instead of the app's
// data folder.
using System.IO;
using Mobile.Common.Services.Database;
using SQLite;

namespace BLEApp.Platform
{
    public class PlatformDatabase : Database
    {
        private readonly string _rootFolder;

        public PlatformDatabase(string rootFolder)
        {
            _rootFolder = rootFolder;
        }

        public override SQLiteAsyncConnection GetAsyncConnection(string filename)
        {
            Directory.CreateDirectory(_rootFolder);

            return new SQLiteAsyncConnection(Path.Combine(_rootFolder, filename));
        }
    }
}
