// A device stand-in: one level sensor, simulated from a line of the sensors' data file. It keeps its
// setpoints, answers the 9-character frames written to it and reports its readings.
using System;

namespace nexus.protocols.ble.gatt
{
	public class SimulatedSensor
	{
		/// <summary>
		/// Fields, split by ';': name; address; RSSI; Tx power; serial (8 hex digits); AD reading;
		/// relay flag; temperature; firmware digits; zero; span; histerese.
		/// </summary>
		public SimulatedSensor(string line)
		{
			var fields = line.Split(';');
			Name = fields[0];
			Address = fields[1];
			Rssi = int.Parse(fields[2]);
			TxPower = int.Parse(fields[3]);
			Serial = fields[4];
			Ad = int.Parse(fields[5]);
			Flag = int.Parse(fields[6]);
			Temperature = fields[7];
			Firmware = fields[8];
			Zero = int.Parse(fields[9]);
			Span = int.Parse(fields[10]);
			Histerese = int.Parse(fields[11]);
		}

		public event Action SetpointsChanged;

		public string Name { get; private set; }
		public string Address { get; }
		public int Rssi { get; }
		public int TxPower { get; }
		public string Serial { get; }
		public int Ad { get; }
		public int Flag { get; private set; }
		public string Temperature { get; }
		public string Firmware { get; }
		public int Zero { get; private set; }
		public int Span { get; private set; }
		public int Histerese { get; private set; }
		public int Dac { get; private set; }
		public double Coef { get; private set; }
		public int RefTemp { get; private set; }
		public int Offset { get; private set; }

		/// <summary>
		/// 6e400001 is the service, 6e400002 to 6e400004 its characteristics; the serial closes each.
		/// </summary>
		public Guid Uuid(int number)
		{
			return new Guid("6e40000" + number + "-b5a3-f393-e0a9-e50e" + Serial);
		}

		public string Status
		{
			get { return Ad + "," + Flag + "," + Temperature + "," + Firmware; }
		}

		public string Setpoints
		{
			get { return Zero + "," + Span + "," + Histerese; }
		}

		public void Write(string frame)
		{
			if (frame.Length != 9)
				throw new GattException("Quadro inválido: " + frame);
			var setpoints = Setpoints;
			switch (frame[0])
			{
			case '1':
				if (frame[1] == '1')
					Flag = 1;
				else if (frame[1] == '2')
					Flag = 0;
				else
					Zero = Ad;
				break;
			case '2':
				Span = Ad;
				break;
			case '9':
				Span = Number(frame);
				break;
			case '3':
				Histerese = Number(frame);
				break;
			case '4':
				Dac = Number(frame);
				break;
			case '5':
				Name = frame.Substring(5);
				break;
			case '6':
				Coef = Number(frame) / 1000.0;
				break;
			case '7':
				RefTemp = Number(frame);
				break;
			case '8':
				Offset = Number(frame);
				break;
			default:
				throw new GattException("Parâmetro desconhecido: " + frame);
			}
			if (setpoints != Setpoints)
				SetpointsChanged?.Invoke();
		}

		private static int Number(string frame)
		{
			int value;
			if (!int.TryParse(frame.Substring(1), out value))
				throw new GattException("Valor inválido: " + frame);
			return value;
		}
	}
}
