using System.Net.NetworkInformation; //NetworkInterface

namespace brilaLio
{
	/// <summary>
	/// Tells whether the machine has a network connection, so the update check and the error
	/// log sender can give up quietly when it has none.
	/// </summary>
	static class NetworkStatus
	{
		public static bool IsAvailable
		{
			// True when any interface other than loopback or a tunnel is up.
			get { return NetworkInterface.GetIsNetworkAvailable(); }
		}
	}
}
