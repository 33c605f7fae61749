/*
 * Shows one scanned peripheral as a list row. Update swaps in the latest advertisement and sets
 * the displayed name and signal through Set. The connect command passes whichever advertisement is
 * stored when it runs to the shared BleGattServerViewModel.
 */
using System.Windows.Input;
using ble.net.sampleapp.util;
using nexus.protocols.ble;
using Xamarin.Forms;

namespace ble.net.sampleapp.viewmodel
{
    /// <summary>
    /// One row of the scanner's list: the last advertisement heard from a sensor.
    /// </summary>
    public class BlePeripheralViewModel : BaseViewModel
    {
        private BlePeripheral m_device;
        private string m_deviceName;
        private string m_signal;

        public BlePeripheralViewModel(BlePeripheral device, BleGattServerViewModel model)
        {
            Update(device);
            // The lambda reads m_device when the command runs, not when the row is built, so it
            // connects with the advertisement that Update stored last.
            ConnectToDeviceCommand = new Command(async () => await model.OpenConnection(m_device));
        }

        public string Address
        {
            get { return m_device.Address; }
        }

        public ICommand ConnectToDeviceCommand { get; }

        public string DeviceName
        {
            get { return m_deviceName; }
            private set { Set(ref m_deviceName, value); }
        }

        public string Signal
        {
            get { return m_signal; }
            private set { Set(ref m_signal, value); }
        }

        public void Update(BlePeripheral device)
        {
            m_device = device;
            DeviceName = device.Name;
            // For example, Rssi -60 and TxPower 4 show as "-60 / 4".
            Signal = device.Rssi + " / " + device.TxPower;
        }
    }
}
