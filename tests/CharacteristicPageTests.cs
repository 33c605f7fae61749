/*
 * Drives the screen of a single characteristic on a connected sensor: it opens the screen from a
 * card, reads a value and writes raw hex to it. Each test builds a fresh TestPhone over the
 * default sensor line and connects. It then acts through control numbers that it finds on the
 * screen by pattern.
 */
using Xunit;
using static ble.net.sampleapp.tests.TestPhone;

namespace ble.net.sampleapp.tests
{
	public class CharacteristicPageTests
	{
		[Fact]
		public void Tapping_a_card_opens_its_screen_with_its_descriptors_and_deselects_the_card()
		{
			var test = new TestPhone();
			test.Connect();

			test.Act(Row("Leitura Dados AD"));

			test.Sees("== Leitura/Escrita de Parâmetros ==\nUUID: 6e400004-b5a3-f393-e0a9-e50e12345678",
				"Descritores:\n00002902-0000-1000-8000-00805f9b34fb: 0000\n");
			// Tapping the same row again after going back reopens the screen, which shows that the
			// card was left deselected.
			test.Phone.Act("back");
			test.Act(Row("Leitura Dados AD"));
			test.Sees("== Leitura/Escrita de Parâmetros ==");
		}

		[Fact]
		public void Reading_shows_the_value_as_hex_and_as_text()
		{
			var test = new TestPhone();
			test.Connect();
			test.Act(Row("Leitura Dados AD"));

			test.Act(Button("Ler"));

			test.Sees("Hex: 3430302C333530302C3130",
				"Texto: 400,3500,10");
		}

		[Fact]
		public void A_raw_hex_write_reaches_the_sensor_and_a_bad_frame_is_toasted()
		{
			var test = new TestPhone();
			test.Connect();
			test.Act(Row("Configurar Sensor"));

			test.Act(After("Descritores:"), "31 30 30 30 30 30 30 30 30");
			test.Act(Button("Escrever"));
			// The written frame leaves Zero at 2000, which is the AD reading in TestPhone.Sensor.
			Assert.Equal(2000, test.Adapter.Sensors[0].Zero);
			test.Sees("Texto: 100000000");

			test.Act(After("Descritores:"), "41");
			test.Act(Button("Escrever"));
			Assert.Contains("[Aviso] Quadro inválido: A", test.Screen.ToString());
		}
	}
}
