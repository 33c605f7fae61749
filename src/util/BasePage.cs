/*
 * Base for pages: it passes disappearance on to a BaseViewModel context and opens pages by key
 * from Settings.Pages.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ble.net.sampleapp.util
{
	public class BasePage : ContentPage
	{
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			(BindingContext as BaseViewModel)?.OnDisappearing();
		}

		public Task NavigateToPageAsync(string page, IDictionary<string, object> properties)
		{
			// Throws KeyNotFoundException if no factory was registered for the key.
			return Navigation.PushAsync(Settings.Pages[page](properties));
		}
	}
}
