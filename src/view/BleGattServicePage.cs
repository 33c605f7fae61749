/*
 * Code-behind for a page bound to a BleGattServiceViewModel that checks what the user types into
 * several Entry fields and can push another page. Each checking handler runs on TextChanged and
 * lets empty text through. On text that fails to parse it silently puts back the previous text.
 * When a range or character rule is broken it also shows an alert. The handlers read only the
 * event arguments and the dialog service, not the view model.
 */
using System;
using Xamarin.Forms;
using System.Text;
using Acr.UserDialogs;
using ble.net.sampleapp.viewmodel;
using ble.net.sampleapp.util;

namespace ble.net.sampleapp.view
{
    public partial class BleGattServicePage : BasePage
    {
        /// <summary>
        /// Dialog service taken from UserDialogs.Instance in the constructor and used by every
        /// handler that raises an alert.
        /// </summary>
        private readonly IUserDialogs m_dialogManager;

        public BleGattServicePage(BleGattServiceViewModel model)
        {
            InitializeComponent();
            BindingContext = model;
            m_dialogManager = UserDialogs.Instance;
        }

        /// <summary>
        /// Accepts whole numbers from 0 to 4095. For example, "5000" parses but fails the range
        /// check, so an alert is shown and the text reverts; "abc" fails to parse and reverts
        /// without an alert.
        /// </summary>
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }
            int valor;
            // int.TryParse allows a leading sign, but a lone "-" does not parse and is reverted,
            // so a negative number cannot be typed one key at a time.
            if (!int.TryParse(e.NewTextValue, out valor))
            {
                ((Entry)sender).Text = e.OldTextValue;
                return;
            }
            if (valor < 0 || valor > 4095 )
            {
                m_dialogManager.Alert("Valor não permitido! Valores válidos entre 0 a 4095.", "Valores histerese");
                ((Entry)sender).Text = e.OldTextValue;
            }
        }
        void btnChamarPagina_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Page1());

        }

        public void valueChange_Slider(object sender, ValueChangedEventArgs e)
        {
        }

        /// <summary>
        /// Limits the tag to at most four characters, each an uppercase ASCII letter or a digit.
        /// </summary>
        private void entryTag_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }
            if (e.NewTextValue.Length > 4)
            {
                m_dialogManager.Alert("Permitido apenas 4 caracteres.", "Tag");
                ((Entry)sender).Text = e.OldTextValue;
                return;
            }

            byte[] byte_caracter = UTF8Encoding.UTF8.GetBytes(e.NewTextValue);
            // In ASCII, bytes 48 to 57 are the digits and 65 to 90 are the letters A to Z. Any
            // non-ASCII character encodes to bytes of 128 or more and fails the check. For
            // example, "AB1c" is rejected because 'c' is 99.
            if (Array.TrueForAll(byte_caracter, b => (b > 47 && b < 58) || (b > 64 && b < 91)))
            {
                return;
            }
            else
            {
                m_dialogManager.Alert("Caracter não permitido. Os caracteres permitidos são: A a Z (maiúsculo) e 0 a 9.", "Tag");
                ((Entry)sender).Text = e.OldTextValue;
                return;
            }
        }

        private void valueChange_SliderDAC(object sender, ValueChangedEventArgs e)
        {
        }

        private void entrySenha_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Accepts decimals from 0 to 9.999, and rejects a '.' typed as the last character.
        /// </summary>
        private void entryCoefTemp_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }
            // Only the last character is inspected, so this catches a '.' at the moment it is
            // typed. For example, "1" followed by "." becomes "1.", which raises the alert and
            // reverts to "1".
            string caracter = e.NewTextValue.Substring(e.NewTextValue.Length - 1);
            byte[] byte_caracter = UTF8Encoding.UTF8.GetBytes(caracter);
            if (byte_caracter[0] == 46)
            {
                m_dialogManager.Alert("Favor usar a vírgula como separdor de ponto decimal.", "Coef Temp");
                ((Entry)sender).Text = e.OldTextValue;
                return;
            }

            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }
            double valor;
            // This double.TryParse overload uses the current culture's number format, so which
            // decimal separator is accepted depends on the device's settings.
            if (!double.TryParse(e.NewTextValue, out valor))
            {
                ((Entry)sender).Text = e.OldTextValue;
                return;
            }
            try
            {
                // For example, under a comma-decimal culture "9,9999" parses to 9.9999, which is
                // above 9.999 and is reverted with an alert.
                if (valor < 0 || valor > 9.999)
                {
                    m_dialogManager.Alert("Valor não permitido! Valores válidos entre 0 a 9,999.", "Valores Coeficiente de temperatura.");
                    ((Entry)sender).Text = e.OldTextValue;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Accepts whole numbers from 0 to 99. The parse and revert steps work the same way as in
        /// OnTextChanged.
        /// </summary>
        private void entryRefTemp_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }
            int valor;
            if (!int.TryParse(e.NewTextValue, out valor))
            {
                ((Entry)sender).Text = e.OldTextValue;
                return;
            }
            try
            {
                if (valor < 0 || valor > 99)
                {
                    m_dialogManager.Alert("Valor não permitido! Valores válidos entre 0 a 99.", "Valores Referencia de temperatura.");
                    ((Entry)sender).Text = e.OldTextValue;
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Accepts whole numbers from 0 to 999. For example, "1000" parses, fails the range check,
        /// shows the alert and reverts to "100".
        /// </summary>
        private void entryOffsetTemp_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                return;
            }
            int valor;
            if (!int.TryParse(e.NewTextValue, out valor))
            {
                ((Entry)sender).Text = e.OldTextValue;
                return;
            }
            try
            {
                if (valor < 0 || valor > 999)
                {
                    m_dialogManager.Alert("Valor não permitido! Valores válidos entre 0 a 999.", "Valores Offset da compensação de temperatura.");
                    ((Entry)sender).Text = e.OldTextValue;
                }
            }
            catch
            {
            }


        }

        private void button_Ref_Clicked(object sender, System.EventArgs e)
        {
        }

        private void button_Tag_Clicked(object sender, System.EventArgs e)
        {

        }
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        void slider_Histerese_ValueChanged(object sender, ValueChangedEventArgs e)
        {
        }

        void slider_Span_ValueChanged(object sender, ValueChangedEventArgs e)
        {
        }
    }
}
