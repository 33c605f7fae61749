/*
 * Exercises the configuration page against the simulated sensor. It covers notifications of status
 * and stored data, and the password gate that shows the user or factory settings. It also covers
 * every value and frame sent to the sensor, the checks on each entry, and the refresh button. Each
 * test connects through TestPhone, which scans, taps Conectar, waits for the three cards' controls
 * and may enter a password. The expected figures come from the TestPhone.Sensor line, and its AD
 * reading of 2000 is what ZERO and an empty SPAN pick up.
 */
using Xunit;
using static ble.net.sampleapp.tests.TestPhone;

namespace ble.net.sampleapp.tests
{
	public class ConfigurationTests
	{
		[Fact]
		public void Notifying_the_status_shows_the_live_reading()
		{
			var test = new TestPhone();
			test.Connect();

			// The first control after the card title switches its notification on. The values
			// shown are those of the default sensor line.
			test.Act(After("Leitura Status Sensor"));

			test.Sees("Temperatura:  26",
				"Situação Sensor:  ON (cor #FF0000FF)",
				"Versão Firmware:  1.02.5",
				"Serial:  12345678",
				"Leitura AD On:  2000");
		}

		[Fact]
		public void Notifying_the_stored_data_shows_the_setpoints()
		{
			var test = new TestPhone();
			test.Connect();

			test.Act(After("Leitura Dados AD"));

			test.Sees("Setpoint Zero:  400",
				"Setpoint Span:  3500",
				"Histerese:  10");
		}

		[Fact]
		public void The_user_password_unlocks_the_user_settings_and_clears_the_entry()
		{
			var test = new TestPhone();

			// 1020 is the user password: it clears the entry and shows ZERO, but not the
			// factory-only DAC.
			test.Connect("1020");

			Assert.Contains("[Alerta] Senha: Senha de usuário correta!", test.Screen.ToString());
			test.Sees("[Senha]  [8] «(Entre com a senha)»", "[ZERO]\n");
			Assert.DoesNotContain("[DAC]", test.Phone.Render());
		}

		[Fact]
		public void The_factory_password_unlocks_the_factory_settings_and_a_wrong_one_locks_them_again()
		{
			var test = new TestPhone();

			test.Connect("2022");
			test.Sees("[DAC]", "[Offset Temp]");

			// A wrong password entered after the factory one hides the factory settings again and
			// disables ZERO.
			test.Act(After("[Senha]"), "1234");
			test.Act(Button("Senha"));

			Assert.Contains("[Alerta] Senha: Senha incorreta!", test.Screen.ToString());
			test.Sees("[ZERO] (desativado)", "[Senha]  [8] «(Entre com a senha)»");
			Assert.DoesNotContain("[DAC]", test.Phone.Render());
		}

		[Fact]
		public void The_value_settings_reach_the_sensor()
		{
			var test = new TestPhone();
			var sensor = test.Adapter.Sensors[0];
			test.Connect("2022");

			test.Act(After("[SPAN]"), "1500");
			test.Act(Button("SPAN"));
			test.Act(After("[HISTERESE]"), "25");
			test.Act(Button("HISTERESE"));
			test.Act(After("[DAC]"), "200");
			test.Act(Button("DAC"));
			// The entry takes a comma as the decimal separator, so 0,015 reaches the sensor as
			// 0.015.
			test.Act(After("[Coef Temp]"), "0,015");
			test.Act(Button("Coef Temp"));
			test.Act(After("[Ref Temp]"), "25");
			test.Act(Button("Ref Temp"));
			test.Act(After("[Offset Temp]"), "150");
			test.Act(Button("Offset Temp"));

			Assert.Equal(1500, sensor.Span);
			Assert.Equal(25, sensor.Histerese);
			Assert.Equal(200, sensor.Dac);
			Assert.Equal(0.015, sensor.Coef);
			Assert.Equal(25, sensor.RefTemp);
			Assert.Equal(150, sensor.Offset);
			Assert.Contains("[Aviso] Parâmetro Span enviado com sucesso!", test.Screen.ToString());
			Assert.Contains("[Aviso] Parâmetro Offset da compensação de Temperatura enviado com sucesso!", test.Screen.ToString());
		}

		[Fact]
		public void A_span_of_zero_takes_the_current_reading()
		{
			var test = new TestPhone();
			test.Connect("1020");

			// SPAN is pressed without typing a value, and the sensor stores its current AD
			// reading, 2000.
			test.Act(Button("SPAN"));

			Assert.Equal(2000, test.Adapter.Sensors[0].Span);
		}

		[Fact]
		public void Zero_and_the_relay_frames_reach_the_sensor_and_show_in_the_status()
		{
			var test = new TestPhone();
			var sensor = test.Adapter.Sensors[0];
			test.Connect("1020");
			test.Act(After("Leitura Status Sensor"));
			test.Act(After("Leitura Dados AD"));

			test.Act(Button("ZERO"));
			test.Sees("Setpoint Zero:  2000");

			// RESET RELE clears the sensor's flag, which the status card shows as OFF. FORCE RELE
			// then sets the flag back to 1.
			test.Act(Button("RESET RELE"));
			Assert.Equal(0, sensor.Flag);
			test.Sees("Situação Sensor:  OFF (cor #FF000000)");

			test.Act(Button("FORCE RELE"));
			Assert.Equal(1, sensor.Flag);
			Assert.Contains("[Aviso] Parâmetro Force Rele enviado com sucesso!", test.Screen.ToString());
		}

		[Fact]
		public void The_tag_renames_the_sensor_for_the_next_scan()
		{
			var test = new TestPhone();
			test.Connect("1020");

			test.Act(After("[TAG]"), "AB");
			test.Act(Button("TAG"));

			// Sending AB yields the name AB00, and the scanner page shows that name after going
			// back.
			Assert.Equal("AB00", test.Adapter.Sensors[0].Name);
			Assert.Contains("Após a troca do TAG a conexão precisa ser reiniciada.", test.Screen.ToString());
			test.Phone.Act("back");
			test.Sees("Nome:  AB00");
		}

		[Fact]
		public void The_input_checks_alert_and_restore_the_previous_text()
		{
			var test = new TestPhone();
			test.Connect("2022");

			test.Act(After("[TAG]"), "Ab");
			// An input that fails a check falls back to its previous text and raises an alert. The
			// bracketed number is the entry's control number.
			test.Sees("[TAG]  [10] «A»");
			Assert.Contains("Caracter não permitido.", test.Screen.ToString());
			test.Act(After("[TAG]"), "ABCDE");
			test.Sees("[TAG]  [10] «ABCD»");
			Assert.Contains("Permitido apenas 4 caracteres.", test.Screen.ToString());

			test.Act(After("[Coef Temp]"), "0.5");
			Assert.Contains("Favor usar a vírgula como separdor de ponto decimal.", test.Screen.ToString());
			test.Act(After("[Coef Temp]"), "12");
			test.Sees("[Coef Temp]  [24] «1»");
			Assert.Contains("Valores válidos entre 0 a 9,999.", test.Screen.ToString());

			test.Act(After("[Ref Temp]"), "2x");
			test.Sees("[Ref Temp]  [26] «2»");
			test.Act(After("[Offset Temp]"), "1-");
			test.Sees("[Offset Temp]  [28] «1»");
		}

		[Fact]
		public void Refresh_asks_for_location_first_and_then_reads_every_card()
		{
			var test = new TestPhone();
			test.Connect();

			// The first tap only asks for location permission and reads nothing. The second tap
			// reads every card.
			test.Act(Button("Atualizar"));
			Assert.Contains("[Alerta] Necessário a permissão de Localização", test.Screen.ToString());
			Assert.DoesNotContain("Temperatura:  26", test.Phone.Render());

			test.Act(Button("Atualizar"));
			test.Sees("Temperatura:  26",
				"Setpoint Span:  3500");
		}

		[Fact]
		public void A_reading_that_does_not_parse_clears_the_text()
		{
			// This line differs from TestPhone.Sensor only in the field where that line has 1025.
			// Its status read still shows as hex, but its text comes out empty.
			var test = new TestPhone("T001;AA:BB:CC:00:00:01;-60;4;12345678;2000;1;26;10;400;3500;10");
			test.Connect();
			test.Act(Row("Leitura Status Sensor"));

			test.Act(Button("Ler"));

			test.Sees("Hex: 323030302C312C32362C3130",
				"Texto: \n");
		}
	}
}
