/*
 * Connects to the peripheral that a row hands it and walks the device's services in the order they
 * are listed. It takes the first service whose characteristic UUIDs, as text, contain all three
 * ids of s_characteristics, and opens a page for that service. It shows an alert when no service
 * matches or the connection fails. The connection and the service found stay in fields that
 * CreateCharacteristic reads later, so that method relies on OpenConnection having found the
 * service first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ble.net.sampleapp.util;
using ble.net.sampleapp.view;
using nexus.protocols.ble;
using nexus.protocols.ble.gatt;
using Xamarin.Forms;

namespace ble.net.sampleapp.viewmodel
{
    /// <summary>
    /// Holds the connection to the chosen sensor and the sensor's service.
    /// </summary>
    public class BleGattServerViewModel : BaseViewModel
    {
        private static readonly string[] s_characteristics = { "6e400002", "6e400003", "6e400004" };

        private readonly IUserDialogs m_dialogManager;
        private readonly IBleAdapter m_adapter;
        private IBleGattServerConnection m_gattServer;
        private Guid m_serviceGuid;

        public BleGattServerViewModel(IUserDialogs dialogManager, IBleAdapter adapter)
        {
            m_dialogManager = dialogManager;
            m_adapter = adapter;
        }

        public async Task OpenConnection(BlePeripheral device)
        {
            // Each call replaces the previous connection: the old one is disposed, and the field
            // is cleared so that a failing connect leaves no disposed connection behind.
            m_gattServer?.Dispose();
            m_gattServer = null;
            try
            {
                m_gattServer = await m_adapter.ConnectToDevice(device);
                foreach (var service in await m_gattServer.ListAllServices())
                {
                    var characteristics = (await m_gattServer.ListServiceCharacteristics(service)).ToList();
                    // Guid.ToString writes lowercase hyphenated text, so a service with
                    // characteristics 6e400002-…, 6e400003-… and 6e400004-… matches; a service
                    // lacking any one of the three is passed over.
                    if (s_characteristics.All(n => characteristics.Any(c => c.ToString().Contains(n))))
                    {
                        m_serviceGuid = service;
                        var model = new BleGattServiceViewModel(service, characteristics, m_gattServer, m_dialogManager, device.Name);
                        await Application.Current.MainPage.Navigation.PushAsync(new BleGattServicePage(model));
                        return;
                    }
                }
                // Reached when the device lists no service or none matches; the connection stays
                // open in m_gattServer.
                m_dialogManager.Alert("Serviço do sensor não encontrado.", "Conexão");
            }
            catch (GattException e)
            {
                m_dialogManager.Alert("Falha ao conectar: " + e.Message, "Conexão");
            }
        }

        public BleGattCharacteristicViewModel CreateCharacteristic(string uuid)
        {
            return new BleGattCharacteristicViewModel(m_serviceGuid, Guid.Parse(uuid), m_gattServer, m_dialogManager);
        }
    }
}
