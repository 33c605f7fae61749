// A device stand-in: the GATT connection to one simulated sensor. 6e400002 takes writes; 6e400003
// (status, every second) and 6e400004 (setpoints, on subscription and on each change) are read and
// notified, each with a client configuration descriptor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace nexus.protocols.ble.gatt
{
	public class SimulatedConnection : IBleGattServerConnection
	{
		public static readonly Guid ConfigurationDescriptor = RegisteredAttributes.FromShortId(0x2902);

		private readonly SimulatedSensor m_sensor;
		private readonly List<Subscription> m_subscriptions = new List<Subscription>();

		public SimulatedConnection(SimulatedSensor sensor)
		{
			m_sensor = sensor;
		}

		public Task<IEnumerable<Guid>> ListAllServices()
		{
			return Task.FromResult<IEnumerable<Guid>>(new[] { m_sensor.Uuid(1) });
		}

		public Task<IEnumerable<Guid>> ListServiceCharacteristics(Guid service)
		{
			CheckService(service);
			return Task.FromResult<IEnumerable<Guid>>(new[] { m_sensor.Uuid(2), m_sensor.Uuid(3), m_sensor.Uuid(4) });
		}

		public Task<CharacteristicProperty> ReadCharacteristicProperties(Guid service, Guid characteristic)
		{
			var number = Number(service, characteristic);
			return Task.FromResult(number == 2 ? CharacteristicProperty.Write : CharacteristicProperty.Read | CharacteristicProperty.Notify);
		}

		public Task<IEnumerable<Guid>> ListCharacteristicDescriptors(Guid service, Guid characteristic)
		{
			var number = Number(service, characteristic);
			return Task.FromResult<IEnumerable<Guid>>(number == 2 ? new Guid[0] : new[] { ConfigurationDescriptor });
		}

		public Task<byte[]> ReadDescriptorValue(Guid service, Guid characteristic, Guid descriptor)
		{
			var number = Number(service, characteristic);
			if (number == 2 || descriptor != ConfigurationDescriptor)
				throw new GattException("Descritor desconhecido: " + descriptor);
			var notifying = m_subscriptions.Any(s => s.Number == number);
			return Task.FromResult(new byte[] { (byte)(notifying ? 1 : 0), 0 });
		}

		public Task<byte[]> ReadCharacteristicValue(Guid service, Guid characteristic)
		{
			var number = Number(service, characteristic);
			if (number == 2)
				throw new GattException("Leitura não permitida.");
			return Task.FromResult(Value(number));
		}

		public Task<byte[]> WriteCharacteristicValue(Guid service, Guid characteristic, byte[] value)
		{
			if (Number(service, characteristic) != 2)
				throw new GattException("Escrita não permitida.");
			m_sensor.Write(Encoding.UTF8.GetString(value));
			return Task.FromResult(value);
		}

		public IDisposable NotifyCharacteristicValue(Guid service, Guid characteristic, Action<byte[]> onValue)
		{
			var number = Number(service, characteristic);
			if (number == 2)
				throw new GattException("Notificação não permitida.");
			Subscription subscription;
			if (number == 3)
			{
				var cancel = new CancellationTokenSource();
				_ = Repeat(() => onValue(Value(3)), cancel.Token);
				subscription = new Subscription(this, number, cancel.Cancel);
			}
			else
			{
				Action changed = () => onValue(Value(4));
				m_sensor.SetpointsChanged += changed;
				changed();
				subscription = new Subscription(this, number, () => m_sensor.SetpointsChanged -= changed);
			}
			m_subscriptions.Add(subscription);
			return subscription;
		}

		/// <summary>
		/// Disposing only stops this connection's subscriptions and leaves the sensor answering
		/// later calls, whereas disposing a connection of the BLE library closes the link to the
		/// device.
		/// </summary>
		public void Dispose()
		{
			foreach (var subscription in m_subscriptions.ToList())
				subscription.Dispose();
		}

		private byte[] Value(int number)
		{
			return Encoding.UTF8.GetBytes(number == 3 ? m_sensor.Status : m_sensor.Setpoints);
		}

		private void CheckService(Guid service)
		{
			if (service != m_sensor.Uuid(1))
				throw new GattException("Serviço desconhecido: " + service);
		}

		private int Number(Guid service, Guid characteristic)
		{
			CheckService(service);
			for (var number = 2; number <= 4; number++)
			{
				if (characteristic == m_sensor.Uuid(number))
					return number;
			}
			throw new GattException("Característica desconhecida: " + characteristic);
		}

		/// <summary>
		/// Runs the action now and then once a second, until the token is cancelled.
		/// </summary>
		internal static async Task Repeat(Action action, CancellationToken cancel)
		{
			try
			{
				while (!cancel.IsCancellationRequested)
				{
					action();
					await Task.Delay(1000, cancel);
				}
			}
			catch (TaskCanceledException)
			{
			}
		}

		private class Subscription : IDisposable
		{
			private readonly SimulatedConnection m_owner;
			private readonly Action m_stop;

			public Subscription(SimulatedConnection owner, int number, Action stop)
			{
				m_owner = owner;
				Number = number;
				m_stop = stop;
			}

			public int Number { get; }

			public void Dispose()
			{
				m_stop();
				m_owner.m_subscriptions.Remove(this);
			}
		}
	}
}
