// The phone stand-in's start: the app with the simulated Bluetooth adapter, on a text screen. Its
// argument, where given, is the sensors' data file to read instead of sensors.txt.
using System;
using System.IO;
using System.Threading;
using Acr.UserDialogs;
using ble.net.sampleapp;
using nexus.protocols.ble;

namespace phone
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			var phone = new Phone(Console.Out);
			var adapter = new SimulatedBleAdapter(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "sensors.txt"));
			phone.Start(new App(adapter, UserDialogs.Instance));
			new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
				{
					var input = line;
					var done = new ManualResetEventSlim();
					phone.BeginInvokeOnMainThread(() =>
					{
						phone.Act(input);
						done.Set();
					});
					done.Wait();
				}
				phone.BeginInvokeOnMainThread(phone.QuitApplication);
			}) { IsBackground = true }.Start();
			phone.RunUntil(() => phone.HasQuit);
		}
	}
}
