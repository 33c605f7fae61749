/*
 * Builds the service page in code: a header with the device name and a refresh button, then three
 * lists bound to characteristic collections. Each list draws its rows with a cell template from
 * the LoadCharacteristic…Template methods. The refresh button first asks for location permission
 * once. Tapping a row opens the characteristic page through the factory that App registers under
 * Settings.BleGattCharacteristicPage.
 */
using ble.net.sampleapp.util;
using ble.net.sampleapp.viewmodel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ble.net.sampleapp.view
{
    public partial class BleGattServicePage : BasePage
    {

        /// <summary>
        /// On the first tap ever the preference is false, so an alert is shown, the flag is saved
        /// and permission is requested, but no refresh runs; later taps execute
        /// UpdateAllCharacteristicsCommand.
        /// </summary>
        private async void Button_OnClicked(object sender, EventArgs e)
        {
            if (!Preferences.Get("access_location", false))
            {
                await DisplayAlert("Necessário a permissão de Localização - Busca de periféricos BLE", "Todas as ações nessa tela foi estritamente desenvolvidas para uso do BLE (Bluetooth Low Energy) não fazemos nenhum tipo de uso de sua localização e informações pessoais para nenhum outro fim.", "OK");
                Preferences.Set("access_location", true);
                await CheckAndRequestLoc();
            }
            else
            {
                (BindingContext as BleGattServiceViewModel)?.UpdateAllCharacteristicsCommand.Execute(null);
            }
        }
        async Task CheckAndRequestLoc()
        {
            var status = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
            // Requests permission only when it is not already granted, so no request is made once
            // the user has allowed it.
            if (status != Xamarin.Essentials.PermissionStatus.Granted)
            {
                await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();
            }
        }

        public BleGattServicePage()
        {

            InitializeComponent();
        }

        /// <summary>
        /// Reads GridPadding from the application resources, so it relies on App having registered
        /// that key before any page is built.
        /// </summary>
        private void InitializeComponent()
        {
            SetBinding(TitleProperty, new Binding("PageTitle"));

            var gridPadding = (Thickness)Application.Current.Resources["GridPadding"];

            var configurationLabel = new Label
            {
                Text = "Configuração: ",
                FontSize = 16
            };

            var deviceNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            };
            deviceNameLabel.SetBinding(Label.TextProperty, new Binding("DeviceNameCharacteristic"));

            var refreshButton = new Button { Text = "Atualizar" };
            refreshButton.Clicked += Button_OnClicked;

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = gridPadding,
                Children = { configurationLabel, deviceNameLabel, refreshButton }
            };

            var rootLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = gridPadding,
                Spacing = 0
            };
            rootLayout.Children.Add(headerLayout);
            rootLayout.Children.Add(CreateCharacteristicLayout("CharacteristicUUID6e400003", LoadCharacteristic6e400003Template, false));
            rootLayout.Children.Add(CreateCharacteristicLayout("CharacteristicUUID6e400004", LoadCharacteristic6e400004Template, true));
            rootLayout.Children.Add(CreateCharacteristicLayout("CharacteristicUUID6e400002", LoadCharacteristic6e400002Template, true));

            Content = rootLayout;
        }

        private StackLayout CreateCharacteristicLayout(string itemsSourcePath, Func<object> loadTemplate, bool iosRowHeight)
        {
            var listView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                SeparatorColor = Color.FromHex("#AAAAAA"),
                ItemTemplate = new DataTemplate(loadTemplate)
            };
            // The path resolves against the page's BindingContext, so each list shows the
            // collection property named by itemsSourcePath.
            listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding(itemsSourcePath));
            listView.ItemSelected += OnItemSelected;
            if (iosRowHeight)
            {
                listView.RowHeight = Device.RuntimePlatform == Device.iOS ? 200 : 0;
            }

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { listView }
            };
        }

        private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as BleGattCharacteristicViewModel;
            // This also catches the null selection caused by DeselectItemAsync below, which raises
            // ItemSelected again.
            if (item == null)
            {
                return;
            }

            var properties = new Dictionary<string, object>
            {
                {"CharacteristicUUID", item.Id}
            };
            // App's factory for this key casts CharacteristicUUID to string and builds the page
            // from model.CreateCharacteristic.
            await NavigateToPageAsync(Settings.BleGattCharacteristicPage, properties);
            await (sender as ListView).DeselectItemAsync();
        }

    }



}
