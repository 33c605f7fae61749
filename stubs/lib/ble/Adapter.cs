// Stand-in for the adapter side of the BLE library, which no registry serves: what a phone's head
// project hands the app.
using System;
using System.Threading;
using System.Threading.Tasks;
using nexus.protocols.ble.gatt;

namespace nexus.protocols.ble
{
	public interface IBleAdapter
	{
		bool IsEnabled { get; }

		Task EnableAdapter();

		Task DisableAdapter();

		/// <summary>
		/// Reports each advertisement heard until the token is cancelled.
		/// </summary>
		Task ScanForBroadcasts(Action<BlePeripheral> onFound, CancellationToken cancel);

		Task<IBleGattServerConnection> ConnectToDevice(BlePeripheral device);
	}

	/// <summary>
	/// One advertisement: who sent it and how strong it came.
	/// </summary>
	public class BlePeripheral
	{
		public BlePeripheral(string address, string name, int rssi, int txPower)
		{
			Address = address;
			Name = name;
			Rssi = rssi;
			TxPower = txPower;
		}

		public string Address { get; }

		public string Name { get; }

		public int Rssi { get; }

		public int TxPower { get; }
	}
}
