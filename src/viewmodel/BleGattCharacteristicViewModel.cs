/*
 * Drives a screen for one GATT characteristic of a BLE sensor: it reads the characteristic's
 * properties, reads, writes and subscribes to its value, and turns the returned bytes into
 * properties bound by the view. The constructor builds every command and starts an asynchronous
 * property read whose result, posted to the main thread, feeds CanRead, CanWrite and CanNotify.
 * Every read, notification and write response goes through UpdateDisplayedValue, which picks a
 * comma-separated layout by matching a fragment of the characteristic GUID. Parameter writes build
 * an ASCII digit frame from a leading digit, zero padding and the rounded value, and hold IsBusy
 * for the duration so the capability flags drop to false. A locally checked code sets IsSenhaOk
 * and IsSenhaMaster without sending anything to the device.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ble.net.sampleapp.util;
using nexus.core;
using nexus.core.logging;
using nexus.core.text;
using nexus.protocols.ble;
using nexus.protocols.ble.gatt;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ble.net.sampleapp.viewmodel
{
    /// <summary>
    /// One instance serves one characteristic: the service and characteristic GUIDs fixed in the
    /// constructor are passed to every call made on the server connection.
    /// </summary>
    public class BleGattCharacteristicViewModel : BaseViewModel
    {
        /// <summary>
        /// Used for non-blocking toasts after reads and writes and for alerts in the code and tag
        /// flows.
        /// </summary>
        private readonly IUserDialogs m_dialogManager;
        /// <summary>
        /// Connection through which all reads, writes, descriptor listings and notification
        /// subscriptions go; nothing in this class disposes it.
        /// </summary>
        private readonly IBleGattServerConnection m_gattServer;
        private readonly Guid m_serviceGuid;
        private Guid m_characteristicGuid;
        /// <summary>
        /// Text of all descriptors, one "guid: hex" line each, built by UpdateDescriptors.
        /// </summary>
        private string m_descriptorValues;
        private bool m_isBusy;
        /// <summary>
        /// Non-null exactly while notifications are on; NotifyEnabled is derived from it, and
        /// DisableNotifications disposes it and resets it to null.
        /// </summary>
        private IDisposable m_notificationSubscription;
        /// <summary>
        /// Filled by the property read started in the constructor; until that read completes, or if
        /// it faults, it keeps the type's default value and the Can* flags are computed from that.
        /// </summary>
        private CharacteristicProperty m_props;
        private string m_valueAsHex;
        private string m_valueAsString;
        /// <summary>
        /// Hex text typed by the user for the generic write, decoded as base 16 by
        /// WriteCurrentBytes.
        /// </summary>
        private string m_writeValue;
        
        //Parâmetros do Sensor
        private double m_writeValueHisterese;
        /// <summary>
        /// Rounded to an integer before framing; a value of zero also selects a different leading
        /// digit in WriteCurrentBytesSpan.
        /// </summary>
        private double m_writeValueSpan;
        private double m_writeValueDAC;
        private string m_writeValueTag;
        /// <summary>
        /// Multiplied by 1000 before rounding, so fractional coefficients reach the device as
        /// integers.
        /// </summary>
        private double m_writeValueCoefTemp;
        private double m_writeValueRefTemp;
        private double m_writeValueOffsetTemp;
        /// <summary>
        /// Entered code compared locally in WriteCurrentBytesSenha and cleared after every attempt.
        /// </summary>
        private string m_writeValueSenha;
        /// <summary>
        /// True after an accepted code of either kind; false after a wrong one.
        /// </summary>
        private bool m_valueIsSenhaOk;
        /// <summary>
        /// True only after the factory code; a user code or a wrong code sets it false.
        /// </summary>
        private bool m_valueIsSenhaMaster;
        private string m_valueTemperature;
        private string m_valueSensorState;
        private string m_valueFirmVersion;
        private string m_valueSerialNumber;
        private string m_valueADOnline;
        private string m_valueSetpointZero;
        private string m_valueSetpointSpan;
        private string m_valueHisterese;
        private bool m_valueIsReadReadUUID6E400004;
        private bool m_valueIsReadReadUUID6E400003;
        private string m_valueNameCharacteristic;
        /// <summary>
        /// Blue while the sensor state reads ON, black otherwise.
        /// </summary>
        private Xamarin.Forms.Color m_valueSensorStateColor;
        private string m_valueForceRele;
        private string m_valueResetRele;

        /// <summary>
        /// Stores the identifiers, builds the commands and starts the property read without waiting
        /// for it, so the object can be bound before the Can* flags are meaningful.
        /// </summary>
        public BleGattCharacteristicViewModel(Guid serviceGuid, Guid characteristicGuid, IBleGattServerConnection gattServer,IUserDialogs dialogManager)
        {
            m_gattServer = gattServer;
            m_dialogManager = dialogManager;
            m_serviceGuid = serviceGuid;
            m_characteristicGuid = characteristicGuid;

            // The commands do not check IsBusy themselves; only the Can* flags, which are false
            // while IsBusy is true, reflect that a call is in progress.
            RefreshValueCommand = new Command(async () => await ReadCharacteristicValue());
            EnableNotificationsCommand = new Command(EnableNotifications);
            DisableNotificationsCommand = new Command(DisableNotifications);
            // Goes through the NotifyEnabled setter so subscribing or disposing and the change
            // notification stay in one place.
            ToggleNotificationsCommand = new Command(() => { NotifyEnabled = !NotifyEnabled; });
            WriteBytesCommand = new Command(async () => await WriteCurrentBytes());
            WriteBytesCommandZero = new Command(async () => await WriteCurrentBytesZero());
            WriteBytesCommandSpan = new Command(async () => await WriteCurrentBytesSpan());
            WriteBytesCommandHisterese = new Command(async () => await WriteCurrentBytesHisterese());
            WriteBytesCommandTag = new Command(async () => await WriteCurrentBytesTag());
            WriteBytesCommandDAC = new Command(async () => await WriteCurrentBytesDAC());
            WriteBytesCommandCoefTemp = new Command(async () => await WriteCurrentBytesCoefTemp());
            WriteBytesCommandSenha = new Command(async () => await WriteCurrentBytesSenha());
            WriteBytesCommandRefTemp = new Command(async () => await WriteCurrentBytesRefTemp());
            WriteBytesCommandOffsetTemp = new Command(async () => await WriteCurrentBytesOffsetTemp());
            WriteBytesCommandForceRele = new Command(async () => await WriteCurrentBytesForceRele());
            WriteBytesCommandResetRele = new Command(async () => await WriteCurrentBytesResetRele());

            // Set to empty so bound labels hold a string rather than null before the first value
            // arrives.
            ValueAsHex = string.Empty;
            ValueAsString = string.Empty;
            
            // The continuation is posted to the main thread because it assigns m_props and raises
            // change notifications that bound UI reacts to.
            m_gattServer.ReadCharacteristicProperties(m_serviceGuid, m_characteristicGuid)
            .ContinueWith(x => Device.BeginInvokeOnMainThread(() =>
            {
                // On a fault the base exception's message is toasted and m_props is left
                // untouched.
                if (x.IsFaulted)
                {
                    m_dialogManager.Toast(x.Exception.GetBaseException().Message);
                    return;
                }
                Log.Trace("Reading properties for characteristic. id={0}", m_characteristicGuid);
                m_props = x.Result;
                // IsBusy has not changed here, so these three notifications are what make bindings
                // re-read the capabilities just loaded.
                RaisePropertyChanged("CanNotify");
                RaisePropertyChanged("CanRead");
                RaisePropertyChanged("CanWrite");
            }));
        }

        /// <summary>
        /// Each capability is also gated on IsBusy, so all three are false while a read or write
        /// runs; the IsBusy setter re-raises all three when it flips.
        /// </summary>
        public bool CanNotify { get { return m_props.CanNotify() && !IsBusy; } }
        public bool CanRead { get { return m_props.CanRead() && !IsBusy; } }
        public bool CanWrite { get { return m_props.CanWrite() && !IsBusy; } }

        public string DescriptorValues
        {
            get { return m_descriptorValues; }
            private set { Set(ref m_descriptorValues, value); }
        }

        public ICommand DisableNotificationsCommand { get; }

        public ICommand EnableNotificationsCommand { get; }

        /// <summary>
        /// Guid.ToString gives lowercase hex in dashed form, the same string UpdateDisplayedValue
        /// searches for fragments.
        /// </summary>
        public string Id { get { return m_characteristicGuid.ToString(); } }

        public bool IsBusy
        {
            get { return m_isBusy; }
            protected set
            {
                // Only a real change raises notifications, so setting the same value twice
                // triggers no extra updates of the Can* bindings.
                if (value != m_isBusy)
                {
                    m_isBusy = value;
                    RaiseCurrentPropertyChanged();
                    RaisePropertyChanged("CanRead");
                    RaisePropertyChanged("CanNotify");
                    RaisePropertyChanged("CanWrite");
                }
            }
        }

        public string Name { get {
            // Falls back to a fixed Portuguese label when the registry returns null for this GUID.
            return RegisteredAttributes.GetName(m_characteristicGuid) ?? "Leitura/Escrita de Parâmetros";
                
            } }

        public bool NotifyEnabled
        {
            // Derived from the subscription field rather than stored, so it always matches whether
            // a subscription exists.
            get { return m_notificationSubscription != null; }
            set
            {
                // Acts only when the requested state differs; if EnableNotifications fails and
                // toasts, the field stays null and the getter still reports false.
                if (value != (m_notificationSubscription != null))
                {
                    if (value)
                        EnableNotifications();
                    else
                        DisableNotifications();
                    RaiseCurrentPropertyChanged();
                }
            }
        }

        public ICommand RefreshValueCommand { get; }

        public ICommand ToggleNotificationsCommand { get; }

        public string ValueAsHex
        {
            get { return m_valueAsHex; }
            private set { Set(ref m_valueAsHex, value); }
        }

        public string ValueAsString
        {
            get { return m_valueAsString; }
            private set { Set(ref m_valueAsString, value); }
        }

        public bool IsSenhaOk
        {
            get { return m_valueIsSenhaOk; }
            private set { Set(ref m_valueIsSenhaOk, value); }
        }

        public bool IsSenhaMaster
        {
            get { return m_valueIsSenhaMaster; }
            private set { Set(ref m_valueIsSenhaMaster, value); }
        }

        public string ValueTemperature
        {
            get { return m_valueTemperature; }
            private set { Set(ref m_valueTemperature, value); }
        }

        public string ValueADOnline
        {
            get { return m_valueADOnline; }
            private set { Set(ref m_valueADOnline, value); }
        }
        public string ValueSensorState
        {
            get { return m_valueSensorState; }
            private set { Set(ref m_valueSensorState, value); }
        }

        public Xamarin.Forms.Color ValueSensorStateColor
        {
            get { return m_valueSensorStateColor; }
            private set { Set(ref m_valueSensorStateColor, value); }
        }
        public string ValueFirmVersion
        {
            get { return m_valueFirmVersion; }
            private set { Set(ref m_valueFirmVersion, value); }
        }
        public string ValueSerialNumber
        {
            get { return m_valueSerialNumber; }
            private set { Set(ref m_valueSerialNumber, value); }
        }
        public string ValueSetpointZero
        {
            get { return m_valueSetpointZero; }
            private set { Set(ref m_valueSetpointZero, value); }
        }

        public string ValueSetpointSpan
        {
            get { return m_valueSetpointSpan; }
            private set { Set(ref m_valueSetpointSpan, value); }
        }
        public string ValueForceRele
        {
            get { return m_valueForceRele; }
            private set { Set(ref m_valueForceRele, value); }
        }
        public string ValueResetRele
        {
            get { return m_valueResetRele; }
            private set { Set(ref m_valueResetRele, value); }
        }

        public string ValueHisterese
        {
            get { return m_valueHisterese; }
            private set { Set(ref m_valueHisterese, value); }
        }

        public bool ValueIsReadReadUUID6E400004
        {
            get { return m_valueIsReadReadUUID6E400004; }
            private set { Set(ref m_valueIsReadReadUUID6E400004, value); }
        }

        public bool ValueIsReadReadUUID6E400003
        {
            get { return m_valueIsReadReadUUID6E400003; }
            private set { Set(ref m_valueIsReadReadUUID6E400003, value); }
        }

        /// <summary>
        /// Assigned by UpdateDisplayedValue according to the matched GUID fragment; stays null
        /// until a value has been decoded.
        /// </summary>
        public string NameCharacteristic
        {
            get { return m_valueNameCharacteristic; }
            private set { Set(ref m_valueNameCharacteristic, value); }
        }

        /// <summary>
        /// Sends the raw hex typed into WriteValue; the other write commands send fixed-format
        /// parameter frames.
        /// </summary>
        public ICommand WriteBytesCommand { get; }

        public ICommand WriteBytesCommandZero { get; }

        public ICommand WriteBytesCommandSenha { get; }
        public ICommand WriteBytesCommandSpan { get; }
        public ICommand WriteBytesCommandHisterese { get; }
        public ICommand WriteBytesCommandDAC { get; }
        public ICommand WriteBytesCommandCoefTemp { get; }

        public ICommand WriteBytesCommandRefTemp { get; }
        public ICommand WriteBytesCommandOffsetTemp { get; }

        public ICommand WriteBytesCommandTag { get; }
        public ICommand WriteBytesCommandForceRele { get; }
        public ICommand WriteBytesCommandResetRele { get; }

        /// <summary>
        /// Cleared by the generic, fixed-frame and span writes as soon as their write has been
        /// started.
        /// </summary>
        public string WriteValue
        {
            get { return m_writeValue; }
            set { Set(ref m_writeValue, value); }
        }
        public double WriteValueCoefTemp
        {
            get { return m_writeValueCoefTemp; }
            set { Set(ref m_writeValueCoefTemp, value); }
        }
        public double WriteValueRefTemp
        {
            get { return m_writeValueRefTemp; }
            set { Set(ref m_writeValueRefTemp, value); }
        }
        public double WriteValueOffsetTemp
        {
            get { return m_writeValueOffsetTemp; }
            set { Set(ref m_writeValueOffsetTemp, value); }
        }
        public string WriteValueSenha
        {
            get { return m_writeValueSenha; }
            set { Set(ref m_writeValueSenha, value); }
        }        
        public double WriteValueHisterese
        {
            get { return m_writeValueHisterese; }
            set { Set(ref m_writeValueHisterese, value); }
        }
        public double WriteValueSpan
        {
            get { return m_writeValueSpan; }
            set { Set(ref m_writeValueSpan, value); }
        }

        public double WriteValueDAC
        {
            get { return m_writeValueDAC; }
            set { Set(ref m_writeValueDAC, value); }
        }
        public string WriteValueTag
        {
            get { return m_writeValueTag; }
            set { Set(ref m_writeValueTag, value); }
        }
        public override void OnDisappearing()
        {
        }


        /// <summary>
        /// Lists this characteristic's descriptors and reads each one in turn, awaiting every read
        /// before the next, then publishes the text in one assignment. With no descriptors
        /// DescriptorValues becomes an empty string. A GattException from the listing or any read
        /// is logged and toasted, and DescriptorValues keeps its previous text because it is only
        /// assigned after the loop.
        /// </summary>
        public async Task UpdateDescriptors()
        {
            try
            {
                var userDescriptions = (await m_gattServer.ListCharacteristicDescriptors(m_serviceGuid, m_characteristicGuid)).ToList();
                var ourText = "";
                foreach (var d_guid in userDescriptions)
                {
                    // Each line is the descriptor GUID, a colon and its value encoded as hex, for
                    // example two bytes 0x01 0x00 as their hex pair text.
                    ourText = ourText + d_guid.ToString() + ": " + EncodingUtils.EncodeToBase16String(await m_gattServer.ReadDescriptorValue(m_serviceGuid, m_characteristicGuid, d_guid), true) + "\n";
                }
                DescriptorValues = ourText;
            }
            catch (GattException e)
            {
                Log.Warn(e);
                m_dialogManager.Toast(e.Message, TimeSpan.FromSeconds(3));
            }
        }

        
        /// <summary>
        /// With no subscription the null-conditional skips Dispose; the field is reset either way
        /// so NotifyEnabled reads false afterwards.
        /// </summary>
        private void DisableNotifications()
        {
            Log.Trace("Disabling notifications for characteristic. id={0}", m_characteristicGuid);
            m_notificationSubscription?.Dispose();
            m_notificationSubscription = null;
            RaisePropertyChanged("NotifyEnabled");
        }

        /// <summary>
        /// Subscribes only when no subscription exists, passing UpdateDisplayedValue as the
        /// callback so each notified value is decoded exactly like a read.
        /// </summary>
        private void EnableNotifications()
        {
            if (m_notificationSubscription == null)
            {
                try
                {
                    m_notificationSubscription = m_gattServer.NotifyCharacteristicValue(m_serviceGuid, m_characteristicGuid, UpdateDisplayedValue);
                }
                catch (GattException e)
                {
                    m_dialogManager.Toast(e.Message);
                }
            }
            // Raised even when nothing changed or the subscription failed, so bindings re-read the
            // real state.
            RaisePropertyChanged("NotifyEnabled");
        }

        /// <summary>
        /// Marks busy so the Can* flags drop, reads the value once and decodes it through
        /// UpdateDisplayedValue; a GattException is toasted and then the busy flag is cleared.
        /// </summary>
        private async Task ReadCharacteristicValue()
        {
            IsBusy = true;
            try
            {
                var bytes = await m_gattServer.ReadCharacteristicValue(m_serviceGuid, m_characteristicGuid);
                UpdateDisplayedValue(bytes);
            }
            catch (GattException e)
            {
                m_dialogManager.Toast(e.Message);
            }
            IsBusy = false;
        }

        private void UpdateDisplayedValue(byte[] bytes)
        {
             // The hex form is published before any parsing, so ValueAsHex shows the raw bytes
             // even when the text layout below fails.
             ValueAsHex = EncodingUtils.EncodeToBase16String(bytes, true);

            
            try
            {
                //-------------------Converte os Bytes Recebidos----------------------------
                ValueAsString = EncodingUtils.AsUtf8String(bytes, false);

                // Layout of at least four comma-separated fields: [0] AD reading, [1] state flag,
                // [2] temperature, [3] firmware digits. For example "512,1,25,1023" gives AD 512,
                // state ON in blue, temperature 25 and firmware 1.02.3.
                if (m_characteristicGuid.ToString().Contains("6e400003"))
                {
                    string[] valores = ValueAsString.Split(',');
                    ValueADOnline = valores[0];
                    ValueTemperature = valores[2];

                    // Any '1' anywhere in field [1] counts as ON, so both "1" and "10" give ON;
                    // every other value gives OFF.
                    if (valores[1].Contains("1"))
                    {
                        ValueSensorState = "ON";
                        ValueSensorStateColor = Xamarin.Forms.Color.Blue;

                    }
                    else
                    {
                        ValueSensorState = "OFF";
                        ValueSensorStateColor = Xamarin.Forms.Color.Black;
                    }
                    // Splits field [3] into its first character, the next two, and the rest,
                    // joined by dots; a field shorter than three characters throws and ends in the
                    // catch.
                    ValueFirmVersion = valores[3].Substring(0, 1) + '.' + valores[3].Substring(1, 2) + '.' + valores[3].Substring(3);

                    // The serial number comes from the GUID, not the payload: the last dashed
                    // group has 12 hex characters and dropping the first four leaves eight.
                    string[] fields = m_characteristicGuid.ToString().Split('-');
                    string lastField = fields[fields.Length - 1];
                    ValueSerialNumber = lastField.Substring(4);
                    NameCharacteristic = "Leitura de Parâmetros";
                }
                // Layout of at least three comma-separated fields: [0] zero setpoint, [1] span
                // setpoint, [2] hysteresis; fewer fields throw into the catch.
                if (m_characteristicGuid.ToString().Contains("6e400004"))
                {
                    string[] valores = ValueAsString.Split(',');
                    ValueSetpointZero = valores[0];
                    ValueSetpointSpan = valores[1];
                    ValueHisterese = valores[2];
                    NameCharacteristic= "Leitura de Parâmetros";
                }
                // For this GUID only the label changes; the decoded text is the same as the string
                // assigned above.
                if (m_characteristicGuid.ToString().Contains("6e400002"))
                {
                    ValueAsString = EncodingUtils.AsUtf8String(bytes,false);
                    NameCharacteristic = "Escrita de Parâmetros";
                    
                }
            }
            catch
            {
                // Any parse failure blanks only ValueAsString; display properties already assigned
                // earlier in this call keep their new values and the rest keep their old ones.
                ValueAsString = string.Empty;
            }
        }
        /// <summary>
        /// Decodes the typed hex and writes it; null or empty input sends nothing. The bytes
        /// returned by the write are decoded like a read.
        /// </summary>
        private async Task WriteCurrentBytes()
        {
            var textValue = m_writeValue;

            if (!StringUtils.IsNullOrEmpty(textValue))
            {
                var bytes = EncodingUtils.DecodeAsBase16(textValue);
                try
                {
                    IsBusy = true;
                    var task = m_gattServer.WriteCharacteristicValue(m_serviceGuid, m_characteristicGuid, bytes);
                    // Cleared before the write is awaited, so the input box empties while the
                    // write is still running.
                    WriteValue = "";
                    var retVal = await task;
                    UpdateDisplayedValue(retVal);
                }
                catch (GattException e)
                {
                    Log.Warn(e.ToString());
                    m_dialogManager.Toast(e.Message);
                }
                finally
                {
                    // The finally clears the busy flag on every outcome, including exceptions
                    // other than GattException that leave this method.
                    IsBusy = false;
                }
            }

        }

        /// <summary>
        /// Sends a constant nine-character digit frame as UTF-8 bytes; the success toast appears
        /// only when the awaited write returns without a GattException.
        /// </summary>
        private async Task WriteCurrentBytesZero()
        {
            var textValue = "100000000";

            var bytes = Encoding.UTF8.GetBytes(textValue);

            if (!StringUtils.IsNullOrEmpty(textValue))
            {
                try
                {
                    IsBusy = true;
                    var task = m_gattServer.WriteCharacteristicValue(m_serviceGuid, m_characteristicGuid, bytes);
                    WriteValue = "";
                    var retVal = await task;
                    UpdateDisplayedValue(retVal);
                    m_dialogManager.Toast("Parâmetro Zero enviado com sucesso!");
                }
                catch (GattException e)
                {
                    Log.Warn(e.ToString());
                    m_dialogManager.Toast(e.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }

        }

        /// <summary>
        /// Same flow as WriteCurrentBytesZero with its own constant frame and toast text.
        /// </summary>
        private async Task WriteCurrentBytesForceRele()
        {
            var textValue = "110000000";

            var bytes = Encoding.UTF8.GetBytes(textValue);

            if (!StringUtils.IsNullOrEmpty(textValue))
            {
                try
                {
                    IsBusy = true;
                    var task = m_gattServer.WriteCharacteristicValue(m_serviceGuid, m_characteristicGuid, bytes);
                    WriteValue = "";
                    var retVal = await task;
                    UpdateDisplayedValue(retVal);
                    m_dialogManager.Toast("Parâmetro Force Rele enviado com sucesso!");

                }
                catch (GattException e)
                {
                    Log.Warn(e.ToString());
                    m_dialogManager.Toast(e.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }

        }

        /// <summary>
        /// Same flow as WriteCurrentBytesZero with its own constant frame and toast text.
        /// </summary>
        private async Task WriteCurrentBytesResetRele()
        {
            var textValue = "120000000";

            var bytes = Encoding.UTF8.GetBytes(textValue);

            if (!StringUtils.IsNullOrEmpty(textValue))
            {
                try
                {
                    IsBusy = true;
                    var task = m_gattServer.WriteCharacteristicValue(m_serviceGuid, m_characteristicGuid, bytes);
                    WriteValue = "";
                    var retVal = await task;
                    UpdateDisplayedValue(retVal);
                    m_dialogManager.Toast("Parâmetro Reset Rele enviado com sucesso!");
                    
                }
                catch (GattException e)
                {
                    Log.Warn(e.ToString());
                    m_dialogManager.Toast(e.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }

        }
        /// <summary>
        /// The leading digit is "2" when the span is zero and "9" otherwise, followed by zeros that
        /// pad the rounded value to eight digits. For example 0 becomes "200000000" and 1500
        /// becomes "900001500". Values of five or more digits hit the default case and are sent as
        /// the bare number with no leading digit.
        /// </summary>
        private async Task WriteCurrentBytesSpan()
        {
            var intro = "2";

            if (m_writeValueSpan == 0)
            {
                intro = "2";
            }
            else { intro = "9"; }


            // Math.Round with no mode rounds halves to even, so 12.5 is sent as 12 and 13.5 as 14.
            var textValue = Convert.ToString(Math.Round(m_writeValueSpan));

            var count = textValue.Length;
            switch (count)
            {
            case 1:
                textValue = intro + "0000000" + textValue;
                break;
            case 2:
                textValue = intro + "000000" + textValue;
                break;
            case 3:
                textValue = intro + "00000" + textValue;
                break;
            case 4:
                textValue = intro + "0000" + textValue;
                break;
            default:
                break;
            }

            var bytes = Encoding.UTF8.GetBytes(textValue);

            if (!StringUtils.IsNullOrEmpty(textValue))
            {
                try
                {
                    IsBusy = true;
                    var task = m_gattServer.WriteCharacteristicValue(m_serviceGuid, m_characteristicGuid, bytes);
                    WriteValue = "";
                    var retVal = await task;
                    UpdateDisplayedValue(retVal);
                    m_dialogManager.Toast("Parâmetro Span enviado com sucesso!");

                }
                catch (GattException e)
                {
                    Log.Warn(e.ToString());
                    m_dialogManager.Toast(e.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }

        }
        /// <summary>
        /// Leading digit "3" plus zeros pad the rounded value to nine characters, so 25 becomes
        /// "300000025"; five or more digits are sent bare. This write leaves WriteValue untouched.
        /// </summary>
        private async Task WriteCurrentBytesHisterese()
        {
            var textValue = Convert.ToString(Math.Round(m_writeValueHisterese));
            var count = textValue.Length;
            switch (count)
            {
            case 1:
                textValue = "30000000" + textValue;
                break;
            case 2:
                textValue = "3000000" + textValue;
                break;
            case 3:
                textValue = "300000" + textValue;
                break;
            case 4:
                textValue = "30000" + textValue;
                break;
            default:
                break;
            }
            var bytes = Encoding.UTF8.GetBytes(textValue);

            if (!StringUtils.IsNullOrEmpty(textValue))
            {
                try
                {
                    IsBusy = true;
                    var retVal = await m_gattServer.WriteCharacteristicValue(m_serviceGuid, m_characteristicGuid, bytes);
                    UpdateDisplayedValue(retVal);
                    m_dialogManager.Toast("Parâmetro Histerese enviado com sucesso!");

                }
                catch (GattException e)
                {
                    Log.Warn(e.ToString());
                    m_dialogManager.Toast(e.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// The DAC frame is "4" plus zero padding plus the rounded value, padded for up to four
        /// digits. For example, 512 gives "400000512".
        /// </summary>
        private async Task WriteCurrentBytesDAC()
        {


            var textValue = Convert.ToString(Math.Round(m_writeValueDAC));
            var count = textValue.Length;
            switch (count)
            {
            case 1:
                textValue = "40000000" + textValue;
                break;
            case 2:
                textValue = "4000000" + textValue;
                break;
            case 3:
                textValue = "400000" + textValue;
                break;
            case 4:
                textValue = "40000" + textValue;
                break;
            default:
                // Five or more digits, such as 12345, are sent as the bare number without the
                // leading "4".
                break;
            }
            var bytes = Encoding.UTF8.GetBytes(textValue);

            if (!StringUtils.IsNullOrEmpty(textValue))
            {
                try
                {
                    IsBusy = true;
                    var retVal = await m_gattServer.WriteCharacteristicValue(m_serviceGuid, m_characteristicGuid, bytes);
                    UpdateDisplayedValue(retVal);
                    m_dialogManager.Toast("Parâmetro DAC enviado com sucesso!");

                }
                catch (GattException e)
                {
                    Log.Warn(e.ToString());
                    m_dialogManager.Toast(e.Message);
                }
                finally
                {
                    IsBusy = false;
                }

            }
        }
        /// <summary>
        /// The coefficient is scaled by 1000 before rounding, so 0.125 becomes "600000125" and 1.5
        /// becomes "600001500". A coefficient of 10 or more scales to five digits and is sent bare,
        /// without the leading "6".
        /// </summary>
        private async Task WriteCurrentBytesCoefTemp()
        {
            var textValue = Convert.ToString(Math.Round(m_writeValueCoefTemp * 1000));
            var count = textValue.Length;
            switch (count)
            {
            case 1:
                textValue = "60000000" + textValue;
                break;
            case 2:
                textValue = "6000000" + textValue;
                break;
            case 3:
                textValue = "600000" + textValue;
                break;
            case 4:
                textValue = "60000" + textValue;
                break;
            default:
                break;
            }
            var bytes = Encoding.UTF8.GetBytes(textValue);

            if (!StringUtils.IsNullOrEmpty(textValue))
            {
                try
                {
                    IsBusy = true;
                    var retVal = await m_gattServer.WriteCharacteristicValue(m_serviceGuid, m_characteristicGuid, bytes);
                    UpdateDisplayedValue(retVal);
                    m_dialogManager.Toast("Parâmetro Coeficiente de Temperatura enviado com sucesso!");

                }
                catch (GattException e)
                {
                    Log.Warn(e.ToString());
                    m_dialogManager.Toast(e.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }
        /// <summary>
        /// Only one- and two-digit values get the "7" prefix and padding, so 25 becomes
        /// "700000025"; 100 or more is sent as the bare number.
        /// </summary>
        private async Task WriteCurrentBytesRefTemp()
        {
            var textValue = Convert.ToString(Math.Round(m_writeValueRefTemp));
            var count = textValue.Length;
            switch (count)
            {
            case 1:
                textValue = "70000000" + textValue;

                break;
            case 2:
                textValue = "7000000" + textValue;
                break;

            default:
                break;
            }
            var bytes = Encoding.UTF8.GetBytes(textValue);

            if (!StringUtils.IsNullOrEmpty(textValue))
            {
                try
                {
                    IsBusy = true;
                    var retVal = await m_gattServer.WriteCharacteristicValue(m_serviceGuid, m_characteristicGuid, bytes);
                    UpdateDisplayedValue(retVal);
                    m_dialogManager.Toast("Parâmetro Referencia de Temperatura enviado com sucesso!");

                }
                catch (GattException e)
                {
                    Log.Warn(e.ToString());
                    m_dialogManager.Toast(e.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }
        /// <summary>
        /// Pads up to three digits behind the leading "8", so 5 becomes "800000005" and 120 becomes
        /// "800000120"; four or more digits are sent bare.
        /// </summary>
        private async Task WriteCurrentBytesOffsetTemp()
        {
            var textValue = Convert.ToString(Math.Round(m_writeValueOffsetTemp));
            var count = textValue.Length;
            switch (count)
            {
            case 1:
                textValue = "80000000" + textValue;

                break;
            case 2:
                textValue = "8000000" + textValue;
                break;
            case 3:
                textValue = "800000" + textValue;
                break;

            default:
                break;
            }
            var bytes = Encoding.UTF8.GetBytes(textValue);

            if (!StringUtils.IsNullOrEmpty(textValue))
            {
                try
                {
                    IsBusy = true;
                    var retVal = await m_gattServer.WriteCharacteristicValue(m_serviceGuid, m_characteristicGuid, bytes);
                    UpdateDisplayedValue(retVal);
                    m_dialogManager.Toast("Parâmetro Offset da compensação de Temperatura enviado com sucesso!");

                }
                catch (GattException e)
                {
                    Log.Warn(e.ToString());
                    m_dialogManager.Toast(e.Message);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }
        /// <summary>
        /// Checks the entered code locally against two constants and writes nothing to the device.
        /// The user code is accepted only when the app's patch version is at least 7; the factory
        /// code sets IsSenhaMaster as well. A wrong code clears both flags, and the input is
        /// cleared after every attempt.
        /// </summary>
        private async Task WriteCurrentBytesSenha()
        {
            var textValue = m_writeValueSenha;


            // VersionTracking.CurrentVersion must have at least three dot-separated integer parts,
            // or the indexing or int.Parse throws before any comparison; only the patch part
            // enters the check below.
            var currAppVersionMaior = int.Parse(VersionTracking.CurrentVersion.Split('.')[0]);
            var currAppVersionMenor = int.Parse(VersionTracking.CurrentVersion.Split('.')[1]);
            var currAppVersionPatch = int.Parse(VersionTracking.CurrentVersion.Split('.')[2]);

            if (textValue == "1020" && (currAppVersionPatch >= 7))
            {
                IsSenhaOk = true;
                IsSenhaMaster = false;
                m_dialogManager.Alert("Senha de usuário correta!", "Senha", "Parâmetros liberados.");

            }
            else if (textValue == "2022")
            { //Master
                IsSenhaOk = true;
                IsSenhaMaster = true;
                m_dialogManager.Alert("Senha de fábrica correta! Alerta: A alteração dos parâmetos DAC e 'Coef Temp' devem ser feitos apenas em fábrica!", "Senha", "Parâmetros liberados.");
            }
            else
            {
                IsSenhaOk = false;
                IsSenhaMaster = false;
                m_dialogManager.Alert("Senha incorreta!", "Senha", "Entre com a senha correta.");

            }

            WriteValueSenha = "";


        }

        /// <summary>
        /// A null tag shows an alert and sends nothing. Tags of one to four characters follow
        /// "50000" and are right-padded with zeros to nine characters, so "T1" becomes "50000T100".
        /// An empty tag or one longer than four characters sends the constant "500000000".
        /// </summary>
        private async Task WriteCurrentBytesTag()
        {
            var textValue = "0";
            if (m_writeValueTag != null)
            {
                textValue = m_writeValueTag;
            }
            else
            {
                m_dialogManager.Alert("Favor entrar com um Tag válido!");
                return;
            }

             var count = textValue.Length;
            switch (count)
            {
            case 1:
                textValue = "50000" +textValue +"000";

                break;
            case 2:
               textValue = "50000"+textValue+"00";
                break;
            case 3:
                textValue = "50000" +textValue+"0";
                break;
            case 4:
                textValue = "50000" +textValue;
                break;
            default:
                textValue = "500000000";
                break;
            }

            var bytes = Encoding.UTF8.GetBytes(textValue);

            if (!StringUtils.IsNullOrEmpty(textValue))
            {
                try
                {
                    // The restart alert is shown before the write is sent; Alert does not wait for
                    // the user, so the write proceeds while the dialog is open.
                    m_dialogManager.Alert("Após a troca do TAG a conexão precisa ser reiniciada. Favor realizar uma nova varredura dos sensores.", "Alteração do TAG.", "Ok");
                    IsBusy = true;
                    
                    var retVal = await m_gattServer.WriteCharacteristicValue(m_serviceGuid, m_characteristicGuid, bytes);
                    UpdateDisplayedValue(retVal);
                    m_dialogManager.Toast("Parâmetro Tag enviado com sucesso!");
                    

                }
                catch (GattException e)
                {
                    Log.Warn(e.ToString());
                    m_dialogManager.Toast(e.Message);
                }
                finally
                {
                    IsBusy = false;
                }



            }
        }
    }
}
