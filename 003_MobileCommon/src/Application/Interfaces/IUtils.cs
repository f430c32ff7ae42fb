/*
 * Platform utility contract covering timer creation, embedded-resource and localized string
 * lookup, saving and reading files by folder and file name, and reading bytes from a URI.
 */
using System.Reflection;
using Mobile.Common.Application.Interfaces.Utils;
using Mobile.Common.Application.Models;

namespace Mobile.Common.Application.Interfaces
{
    public interface IUtils
    {
        ITimer CreateTimer();
        /// <summary>
        /// This overload takes the interval in milliseconds as a double.
        /// </summary>
        ITimer CreateTimer(double intervalMilliseconds);

        string GetEmbeddedResourceString(string name);
        string GetEmbeddedResourceString(Assembly assembly, string name);
        string GetLocalizedString(LocalizedStringKey key);

        // Files
        bool FileExists(string foldername, string filename);
        void SaveFile(string foldername, string filename, byte[] data);
        void SaveFile(string foldername, string filename, string data);
        byte[] ReadFileAsBinary(string foldername, string filename);
        string ReadFileAsText(string foldername, string filename);

        byte[] ReadURIData(string URI);
    }
}
