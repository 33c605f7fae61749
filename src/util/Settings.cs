using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ble.net.sampleapp.util
{
	/// <summary>
	/// The pages that BasePage.NavigateToPageAsync opens, by key, each built from the properties that
	/// the caller hands on.
	/// </summary>
	public static class Settings
	{
		public const string BleGattCharacteristicPage = "BleGattCharacteristicPage";

		public static readonly Dictionary<string, Func<IDictionary<string, object>, Page>> Pages = new Dictionary<string, Func<IDictionary<string, object>, Page>>();
	}
}
