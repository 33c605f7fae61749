/*
 * Runs timed scans for nearby peripherals and keeps a list of them, one row per address. A scan
 * sets IsScanning and starts a one-second countdown timer. It then awaits the adapter's broadcast
 * scan, which a token cancels after SCAN_SECONDS. Each broadcast arrives in OnDeviceFound. The
 * shared BleGattServerViewModel is passed to every new row.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ble.net.sampleapp.util;
using nexus.protocols.ble;
using Xamarin.Forms;

namespace ble.net.sampleapp.viewmodel
{
    public class BleDeviceScannerViewModel : BaseViewModel
    {
        /// <summary>
        /// Used both as the countdown's starting value and as the cancellation delay, so the
        /// display and the scan end together.
        /// </summary>
        private const int SCAN_SECONDS = 10;

        private readonly IBleAdapter m_adapter;
        private readonly BleGattServerViewModel m_model;
        private bool m_isScanning;
        private int m_scanTimeRemaining;

        public BleDeviceScannerViewModel(IBleAdapter adapter, BleGattServerViewModel model)
        {
            m_adapter = adapter;
            m_model = model;
            FoundDevices = new ObservableCollection<BlePeripheralViewModel>();
            EnableAdapterCommand = new Command(async () =>
            {
                await m_adapter.EnableAdapter();
                // IsAdapterEnabled reads the adapter directly and has no setter, so the change is
                // announced by hand after each toggle.
                RaisePropertyChanged("IsAdapterEnabled");
            });
            DisableAdapterCommand = new Command(async () =>
            {
                await m_adapter.DisableAdapter();
                RaisePropertyChanged("IsAdapterEnabled");
            });
            ScanForDevicesCommand = new Command(async () => await ScanForDevices());
        }

        public ICommand DisableAdapterCommand { get; }

        public ICommand EnableAdapterCommand { get; }

        public ICommand ScanForDevicesCommand { get; }

        public ObservableCollection<BlePeripheralViewModel> FoundDevices { get; }

        public bool IsAdapterEnabled
        {
            get { return m_adapter.IsEnabled; }
        }

        public bool IsScanning
        {
            get { return m_isScanning; }
            private set { Set(ref m_isScanning, value); }
        }

        public int ScanTimeRemaining
        {
            get { return m_scanTimeRemaining; }
            private set { Set(ref m_scanTimeRemaining, value); }
        }

        private async Task ScanForDevices()
        {
            // Prevents a second tap from starting an overlapping scan while one is running.
            if (IsScanning)
                return;
            IsScanning = true;
            ScanTimeRemaining = SCAN_SECONDS;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // Counts 10, 9 and so on down to 0 and stays there; once IsScanning is cleared,
                // returning false stops the timer on its next tick.
                ScanTimeRemaining = Math.Max(0, ScanTimeRemaining - 1);
                return IsScanning;
            });
            using (var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(SCAN_SECONDS)))
            {
                await m_adapter.ScanForBroadcasts(OnDeviceFound, cancel.Token);
            }
            IsScanning = false;
            ScanTimeRemaining = 0;
        }

        private void OnDeviceFound(BlePeripheral device)
        {
            // Matches devices by address, so repeated broadcasts from one device update its row
            // instead of adding duplicates.
            var row = FoundDevices.FirstOrDefault(d => d.Address == device.Address);
            if (row == null)
                FoundDevices.Add(new BlePeripheralViewModel(device, m_model));
            else
                row.Update(device);
        }
    }
}
