/*
 * Builds one characteristic view model per characteristic UUID and sorts the same instances into
 * three lists, by whether their Id contains a given id. It also builds a command that refreshes
 * every readable characteristic, including any that falls in none of the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using ble.net.sampleapp.util;
using nexus.protocols.ble.gatt;
using Xamarin.Forms;

namespace ble.net.sampleapp.viewmodel
{
    /// <summary>
    /// The sensor's service: its characteristics, by the number that their UUID holds.
    /// </summary>
    public class BleGattServiceViewModel : BaseViewModel
    {
        public BleGattServiceViewModel(Guid serviceGuid, IEnumerable<Guid> characteristics, IBleGattServerConnection gattServer, IUserDialogs dialogManager, string deviceName)
        {
            // ToList makes the view models once, so the three lists and the refresh command share
            // the same instances; without it, every enumeration of the query would build new ones.
            var all = characteristics.Select(c => new BleGattCharacteristicViewModel(serviceGuid, c, gattServer, dialogManager)).ToList();
            PageTitle = "Sensor " + deviceName;
            DeviceNameCharacteristic = deviceName;
            CharacteristicUUID6e400003 = all.Where(c => c.Id.Contains("6e400003")).ToList();
            CharacteristicUUID6e400004 = all.Where(c => c.Id.Contains("6e400004")).ToList();
            CharacteristicUUID6e400002 = all.Where(c => c.Id.Contains("6e400002")).ToList();
            UpdateAllCharacteristicsCommand = new Command(() =>
            {
                // The filter runs each time the command executes, so it skips the characteristics
                // that cannot be read at that moment.
                foreach (var characteristic in all.Where(c => c.CanRead))
                    characteristic.RefreshValueCommand.Execute(null);
            });
        }

        public string PageTitle { get; }

        public string DeviceNameCharacteristic { get; }

        public List<BleGattCharacteristicViewModel> CharacteristicUUID6e400003 { get; }

        public List<BleGattCharacteristicViewModel> CharacteristicUUID6e400004 { get; }

        public List<BleGattCharacteristicViewModel> CharacteristicUUID6e400002 { get; }

        public ICommand UpdateAllCharacteristicsCommand { get; }
    }
}
