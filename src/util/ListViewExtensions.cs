/*
 * Clears a list's selection so the same row can be tapped again.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ble.net.sampleapp.util
{
	public static class ListViewExtensions
	{
		public static Task DeselectItemAsync(this ListView listView)
		{
			listView.SelectedItem = null;
			return Task.CompletedTask;
		}
	}
}
