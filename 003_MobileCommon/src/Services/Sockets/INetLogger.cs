/*
 * Network logger contract: an asynchronous Connect to an IP address and port, Disconnect,
 * LogMessage, and read-only endpoint properties.
 */
using System.Threading.Tasks;

namespace Mobile.Common.Services.Sockets
{
    public interface INetLogger
    {
        Task<bool> Connect(string ipAddress, int port);
		void Disconnect();
		void LogMessage(string message);

        string IPAddress { get; }
        int Port { get; }

    }
}
