/*
 * Sends text to a remote TCP log listener, framing each message as a 4-byte length followed by one
 * byte per character. Connect creates the shared TcpClient and records the endpoint, LogMessage
 * writes only while that client reports connected, and Disconnect disposes it. Errors are
 * swallowed: Connect returns false and LogMessage drops the message.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Framework.Droid.Services.Sockets
{
    public class NetLoggerImpl : Mobile.Common.Services.Sockets.INetLogger
    {
        #region IService

        TcpClient tcpClient;
        private string _ipAddr = "0.0.0.0";
        private int _port;

        public string IPAddress => _ipAddr;

        public int Port => _port;

        public async Task<bool> Connect(string ipAddress, int port)
        {
            bool bRet = false;

            try
            {
                // Empty or whitespace addresses and port 0 are rejected before any socket is
                // created.
                if (string.IsNullOrEmpty(ipAddress)
                    || string.IsNullOrWhiteSpace(ipAddress)
                    || port == 0)
                {
                    return false;
                }

                if (tcpClient == null)
                {
                    tcpClient = new TcpClient();
                    Mobile.Common.Services.Sockets.NetLogger.LogMessage("NetLoggerImpl::Connect() -> TcpSocketCliet object created!");
                }

                await tcpClient.ConnectAsync(ipAddress, port);

                Mobile.Common.Services.Sockets.NetLogger.LogMessage($"NetLogger -> connecting to {ipAddress}:{port}...");

                _ipAddr = ipAddress;
                _port = port;

                // This goes through this instance's own LogMessage, so it is the first frame the
                // listener receives.
                LogMessage($"NetLogger - connected to: {ipAddress}:{port}");

                bRet = true;
            }
            catch (Exception ex)
            {
                Mobile.Common.Services.Sockets.NetLogger.LogMessage("NetLoggerImpl::Connect() -> EXCEPTION: " + ex.ToString());
            }

            return bRet;
        }

        public void Disconnect()
        {
            if (tcpClient != null)
            {
                // Nulling the field makes the next Connect build a new TcpClient, because a
                // disposed client cannot connect again.
                tcpClient.Dispose();
                tcpClient = null;
            }
        }

        public void LogMessage(String message)
        {
            try
            {
                Stream clientStream = null;

                if (tcpClient != null && tcpClient.Connected)
                {
                    clientStream = tcpClient.GetStream();

                    if (!String.IsNullOrEmpty(message) && clientStream != null)
                    {
                        // Each char is cut to its low byte, so the byte count equals the char
                        // count; "hi" becomes 0x68 0x69.
                        var data = message.ToCharArray().Select(c => (byte)c).ToArray();
                        uint length = (uint)data.Length;

                        // BitConverter uses the device's byte order, so on a little-endian device
                        // a length of 2 is sent as 02 00 00 00.
                        clientStream.Write(BitConverter.GetBytes(length), 0, 4);
                        clientStream.Write(data, 0, data.Length);
                    }
                }
            }
            catch (Exception) { }
        }

        #endregion
    }
}
