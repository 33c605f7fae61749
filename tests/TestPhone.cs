using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ble.net.sampleapp;
using nexus.protocols.ble;
using phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ble.net.sampleapp.tests
{
	/// <summary>
	/// The app started as the phone stand-in starts it, over sensors that the test writes, and
	/// driven from its text screen; alerts and toasts land on the same screen.
	/// </summary>
	public class TestPhone
	{
		public const string Sensor = "T001;AA:BB:CC:00:00:01;-60;4;12345678;2000;1;26;1025;400;3500;10";

		public readonly StringWriter Screen = new StringWriter();
		public readonly SimulatedBleAdapter Adapter;
		public readonly Phone Phone;

		public TestPhone(params string[] sensors)
		{
			var file = Path.GetTempFileName();
			File.WriteAllLines(file, sensors.Length == 0 ? new[] { Sensor } : sensors);
			Console.SetOut(Screen);
			Phone = new Phone(Screen);
			Adapter = new SimulatedBleAdapter(file);
			File.Delete(file);
			Phone.Start(new App(Adapter, Acr.UserDialogs.UserDialogs.Instance));
		}

		public static string Button(string text)
		{
			return @"\[(\d+)\] \[" + Regex.Escape(text) + @"\]";
		}

		/// <summary>
		/// The first control after the text.
		/// </summary>
		public static string After(string text)
		{
			return Regex.Escape(text) + @".*?\[(\d+)\]";
		}

		/// <summary>
		/// The row of a list that begins with the text.
		/// </summary>
		public static string Row(string text)
		{
			return @"\[(\d+)\] Linha \d+\s+" + Regex.Escape(text);
		}

		/// <summary>
		/// Acts on the control that the pattern finds on the screen, with the value where one is given.
		/// </summary>
		public void Act(string control, string value = null)
		{
			Match found = null;
			Phone.RunUntil(() => (found = Regex.Match(Phone.Render(), control, RegexOptions.Singleline)).Success, 3000);
			Assert.True(found.Success, control + " não está na tela:\n" + Phone.Render());
			Phone.Act(found.Groups[1].Value + (value == null ? "" : " " + value));
		}

		/// <summary>
		/// Waits for the screen to show each text.
		/// </summary>
		public void Sees(params string[] texts)
		{
			Phone.RunUntil(() => texts.All(Phone.Render().Contains), 3000);
			foreach (var text in texts)
				Assert.Contains(text, Phone.Render());
		}

		/// <summary>
		/// Scans, connects to the first sensor and waits for its cards to show their controls.
		/// </summary>
		public void Connect(string password = null)
		{
			Act(Button("Localizar"));
			Act(Button("Conectar"));
			Assert.True(Phone.RunUntil(() => Regex.Matches(Phone.Render(), @"Notificar:  \[\d+\]|\[Senha\]").Count == 3, 3000), Phone.Render());
			if (password != null)
			{
				Act(After("[Senha]"), password);
				Act(Button("Senha"));
			}
		}
	}
}
