// Stands in for OpenNETCF.Net.ConnectionManager, the Windows CE connection manager that opens the
// device's cellular (GPRS) connection. The program makes one only when \windows\cellcore.dll
// exists. This machine has no modem: Connect takes the connection as open when a network
// interface of this machine is up, and Disconnect closes it.
using System;
using System.Net.NetworkInformation;

namespace OpenNETCF.Net
{
    public enum ConnectionStatus
    {
        Disconnected,
        Connected
    }

    public enum ConnectionMode
    {
        GPRS
    }

    public class ConnectionManager
    {
        /// <summary>
        /// The one destination network this machine has: the network it is attached to.
        /// </summary>
        private static readonly Guid INTERNET_DESTINATION = new Guid("436ef144-b4fb-4863-a041-8f905a62c572");

        private ConnectionStatus enmStatus = ConnectionStatus.Disconnected;

        public ConnectionStatus Status
        {
            get { return enmStatus; }
        }

        /// <summary>
        /// The destination network that reaches the url.
        /// </summary>
        public Guid MapUrl(string url)
        {
            return INTERNET_DESTINATION;
        }

        public void Connect(Guid destination, bool exclusive, ConnectionMode mode)
        {
            enmStatus = NetworkInterface.GetIsNetworkAvailable() ? ConnectionStatus.Connected : ConnectionStatus.Disconnected;
        }

        public void Disconnect()
        {
            enmStatus = ConnectionStatus.Disconnected;
        }
    }
}
