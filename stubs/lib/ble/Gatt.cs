// Stand-in for the GATT side of the BLE library, which no registry serves: the calls that the app
// makes on a connected sensor.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace nexus.protocols.ble.gatt
{
	public interface IBleGattServerConnection : IDisposable
	{
		Task<IEnumerable<Guid>> ListAllServices();

		Task<IEnumerable<Guid>> ListServiceCharacteristics(Guid service);

		Task<CharacteristicProperty> ReadCharacteristicProperties(Guid service, Guid characteristic);

		Task<IEnumerable<Guid>> ListCharacteristicDescriptors(Guid service, Guid characteristic);

		Task<byte[]> ReadDescriptorValue(Guid service, Guid characteristic, Guid descriptor);

		Task<byte[]> ReadCharacteristicValue(Guid service, Guid characteristic);

		Task<byte[]> WriteCharacteristicValue(Guid service, Guid characteristic, byte[] value);

		IDisposable NotifyCharacteristicValue(Guid service, Guid characteristic, Action<byte[]> onValue);
	}

	/// <summary>
	/// The property bits of a characteristic declaration, as the Bluetooth core specification numbers
	/// them.
	/// </summary>
	[Flags]
	public enum CharacteristicProperty
	{
		Read = 0x02,
		Write = 0x08,
		Notify = 0x10
	}

	public static class CharacteristicPropertyExtensions
	{
		public static bool CanRead(this CharacteristicProperty properties)
		{
			return (properties & CharacteristicProperty.Read) != 0;
		}

		public static bool CanWrite(this CharacteristicProperty properties)
		{
			return (properties & CharacteristicProperty.Write) != 0;
		}

		public static bool CanNotify(this CharacteristicProperty properties)
		{
			return (properties & CharacteristicProperty.Notify) != 0;
		}
	}

	public class GattException : Exception
	{
		public GattException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Names of a few attributes that the Bluetooth SIG assigns, under the Bluetooth base UUID.
	/// </summary>
	public static class RegisteredAttributes
	{
		private static readonly Dictionary<Guid, string> s_names = new Dictionary<Guid, string>
		{
			{ FromShortId(0x1800), "Generic Access" },
			{ FromShortId(0x1801), "Generic Attribute" },
			{ FromShortId(0x2a00), "Device Name" },
			{ FromShortId(0x2902), "Client Characteristic Configuration" }
		};

		public static Guid FromShortId(int id)
		{
			return new Guid(id.ToString("x8") + "-0000-1000-8000-00805f9b34fb");
		}

		public static string GetName(Guid id)
		{
			string name;
			return s_names.TryGetValue(id, out name) ? name : null;
		}
	}
}
