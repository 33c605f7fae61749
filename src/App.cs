/*
 * Sets up shared resources, one BleGattServerViewModel for both the scanner and the characteristic
 * page factory, and a navigation stack rooted at the scanner page.
 */
using Acr.UserDialogs;
using ble.net.sampleapp.util;
using ble.net.sampleapp.view;
using ble.net.sampleapp.viewmodel;
using nexus.protocols.ble;
using Xamarin.Forms;

namespace ble.net.sampleapp
{
	public class App : Application
	{
		public App(IBleAdapter adapter, IUserDialogs dialogs)
		{
			// These are set before any page exists, because the page builders look up GridPadding
			// and InvertBoolean by key.
			Resources = new ResourceDictionary
			{
				{ "GridPadding", new Thickness(6) },
				{ "InvertBoolean", new InvertBooleanConverter() }
			};

			var model = new BleGattServerViewModel(dialogs, adapter);
			Settings.Pages[Settings.BleGattCharacteristicPage] = properties =>
				new BleGattCharacteristicPage(model.CreateCharacteristic((string)properties["CharacteristicUUID"]));

			MainPage = new NavigationPage(new BleDeviceScannerPage(new BleDeviceScannerViewModel(adapter, model), model));
		}
	}
}
