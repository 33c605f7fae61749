// A device stand-in: the phone's Bluetooth adapter, with the simulated sensors of a data file
// (stubs/sensors.txt) in reach. It turns on and off, hears each sensor once a second while it
// scans, and connects to them while it is on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using nexus.protocols.ble.gatt;

namespace nexus.protocols.ble
{
	public class SimulatedBleAdapter : IBleAdapter
	{
		public SimulatedBleAdapter(string dataFile)
		{
			Sensors = File.ReadAllLines(dataFile)
				.Where(line => line.Trim().Length > 0 && !line.StartsWith("#"))
				.Select(line => new SimulatedSensor(line))
				.ToList();
			IsEnabled = true;
		}

		public List<SimulatedSensor> Sensors { get; }

		public bool IsEnabled { get; private set; }

		public Task EnableAdapter()
		{
			IsEnabled = true;
			return Task.CompletedTask;
		}

		public Task DisableAdapter()
		{
			IsEnabled = false;
			return Task.CompletedTask;
		}

		public Task ScanForBroadcasts(Action<BlePeripheral> onFound, CancellationToken cancel)
		{
			return SimulatedConnection.Repeat(() =>
			{
				if (IsEnabled)
				{
					foreach (var sensor in Sensors)
						onFound(new BlePeripheral(sensor.Address, sensor.Name, sensor.Rssi, sensor.TxPower));
				}
			}, cancel);
		}

		public Task<IBleGattServerConnection> ConnectToDevice(BlePeripheral device)
		{
			if (!IsEnabled)
				throw new GattException("Bluetooth desligado.");
			var sensor = Sensors.First(s => s.Address == device.Address);
			return Task.FromResult<IBleGattServerConnection>(new SimulatedConnection(sensor));
		}
	}
}
