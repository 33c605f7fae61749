/*
 * Empty content page with no content, bindings or behaviour of its own.
 */
using Xamarin.Forms;

namespace ble.net.sampleapp.view
{
	public class Page1 : ContentPage
	{
	}
}
