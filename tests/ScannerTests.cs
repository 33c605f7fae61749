using System;
using System.IO;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xunit;
using static ble.net.sampleapp.tests.TestPhone;

namespace ble.net.sampleapp.tests
{
	public class ScannerTests
	{
		[Fact]
		public void The_start_command_shows_the_scanner_page_and_quits()
		{
			var file = Path.GetTempFileName();
			File.WriteAllText(file, Sensor);
			var screen = new StringWriter();
			// Main renders to Console.Out and reads commands from Console.In, so both are swapped
			// before the call. The quit line makes Main return.
			Console.SetOut(screen);
			Console.SetIn(new StringReader("quit\n"));

			phone.Program.Main(new[] { file });
			File.Delete(file);

			Assert.StartsWith("== Localizar Sensor ==", screen.ToString());
			Assert.Contains("[1] [Localizar]  Ativar Bluetooth  [2] (ligado)", screen.ToString());
			Assert.IsType<NavigationPage>(Application.Current.MainPage);
		}

		[Fact]
		public void The_switch_and_the_back_button_turn_the_adapter_off_and_on()
		{
			var test = new TestPhone();

			test.Act(After("Ativar Bluetooth"));
			Assert.False(test.Adapter.IsEnabled);
			test.Sees("Ativar Bluetooth  [2] (desligado)");

			test.Act(After("Ativar Bluetooth"));
			Assert.True(test.Adapter.IsEnabled);

			// On the scanner page the back button turns the adapter off and leaves that page in
			// place.
			test.Phone.Act("back");
			Assert.False(test.Adapter.IsEnabled);
			Assert.Equal("Localizar Sensor", test.Phone.CurrentPage.Title);
			test.Sees("(desligado)");
		}

		[Fact]
		public void A_scan_lists_each_sensor_once_and_counts_down_to_its_end()
		{
			var test = new TestPhone(Sensor, "T002;AA:BB:CC:00:00:02;-75;0;0000beef;900;0;22;1031;100;2000;5");

			test.Act(Button("Localizar"));
			Assert.Matches(@"Localizando  10", test.Phone.Render());
			// After 2.5 s of running, the countdown that began at 10 sits between 1 and 9, and
			// each sensor is listed once.
			test.Phone.RunUntil(() => false, 2500);
			var screen = test.Phone.Render();
			var left = int.Parse(Regex.Match(screen, @"Localizando  (\d+)").Groups[1].Value);
			Assert.InRange(left, 1, 9);
			Assert.Equal(2, Regex.Matches(screen, @"\] Linha").Count);
			Assert.Contains("Endereço:  AA:BB:CC:00:00:01\n    Nome:  T001", screen);
			Assert.Contains("RSSI / Tx:  -60 / 4", screen);
			Assert.Contains("Endereço:  AA:BB:CC:00:00:02\n    Nome:  T002", screen);
			Assert.Contains("RSSI / Tx:  -75 / 0", screen);

			// The scan ends within the next 9 s, when the Localizar button comes back and the
			// countdown is gone.
			Assert.True(test.Phone.RunUntil(() => test.Phone.Render().Contains("[Localizar]"), 9000));
			Assert.DoesNotContain("Localizando", test.Phone.Render());
		}

		[Fact]
		public void Connecting_opens_the_configuration_page_with_its_three_cards()
		{
			var test = new TestPhone();

			test.Connect();

			var screen = test.Phone.Render();
			Assert.StartsWith("== Sensor T001 ==\nConfiguração:   T001  [1] [Atualizar]", screen);
			Assert.Matches(Row("Leitura Status Sensor"), screen);
			Assert.Matches(Row("Leitura Dados AD"), screen);
			Assert.Matches(Row("Configurar Sensor"), screen);
		}

		[Fact]
		public void A_failed_connection_is_told_and_the_scanner_page_stays()
		{
			var test = new TestPhone();
			test.Act(Button("Localizar"));
			// Bluetooth is switched off after the scan while the found sensor stays listed, so
			// Conectar fails with an alert and no page change.
			test.Act(After("Ativar Bluetooth"));

			test.Act(Button("Conectar"));

			Assert.Contains("[Alerta] Conexão: Falha ao conectar: Bluetooth desligado.", test.Screen.ToString());
			Assert.Equal("Localizar Sensor", test.Phone.CurrentPage.Title);
		}
	}
}
