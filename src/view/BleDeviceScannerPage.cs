/*
 * A Xamarin.Forms page bound to a scanner view model, whose adapter switch and back button drive
 * the model's enable and disable commands, each run only if CanExecute allows it.
 */
using System;
using Acr.UserDialogs;
using ble.net.sampleapp.util;
using ble.net.sampleapp.viewmodel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ble.net.sampleapp.view {
	public partial class BleDeviceScannerPage : BasePage {

		public BleDeviceScannerPage(BleDeviceScannerViewModel vm, BleGattServerViewModel model) {
			this.InitializeComponent();

			BindingContext = vm;
		}

		private async void BtnDisconnect_Clicked(object sender, EventArgs e) {

		}

		private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e) {
			// don't do anything if we just de-selected the row.
			if (e.SelectedItem == null) return;
			((ListView)sender).SelectedItem = null; //de-select the row
		}

		private void ListView_OnItemTapped(object sender, ItemTappedEventArgs e) {
		}

		private void Switch_OnToggled(object sender, ToggledEventArgs e) {
			var vm = this.BindingContext as BleDeviceScannerViewModel;
			if (vm == null) return;

			// The switch's new state picks the command: on enables the adapter, off disables it.
			if (e.Value) {
				if (vm.EnableAdapterCommand.CanExecute(null))
					vm.EnableAdapterCommand.Execute(null);
			} else {
				if (vm.DisableAdapterCommand.CanExecute(null))
					vm.DisableAdapterCommand.Execute(null);
			}
		}

		protected override bool OnBackButtonPressed() {
			var vm = this.BindingContext as BleDeviceScannerViewModel;
			if (vm == null) {
				return base.OnBackButtonPressed();
			}

			if (vm.DisableAdapterCommand.CanExecute(null))
				vm.DisableAdapterCommand.Execute(null);

			// Returning true consumes the back press, so the page stays open.
			return true;
		}
	}
}
