/*
 * Shows one characteristic view model and calls its UpdateDescriptors every time the page appears,
 * including on return from a pushed page.
 */
using ble.net.sampleapp.util;
using ble.net.sampleapp.viewmodel;

namespace ble.net.sampleapp.view
{
	public partial class BleGattCharacteristicPage : BasePage
	{
		public BleGattCharacteristicPage(BleGattCharacteristicViewModel model)
		{
			this.InitializeComponent();
			BindingContext = model;
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			await ((BleGattCharacteristicViewModel)BindingContext).UpdateDescriptors();
		}
	}
}
