/*
 * Property-change plumbing for view models, plus an OnDisappearing hook that BasePage calls when
 * its page leaves the screen.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ble.net.sampleapp.util
{
	public class BaseViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnDisappearing()
		{
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected void RaiseCurrentPropertyChanged([CallerMemberName] string propertyName = null)
		{
			RaisePropertyChanged(propertyName);
		}

		/// <summary>
		/// Skips the event when the default comparer finds the values equal, so setting IsScanning
		/// to true twice raises PropertyChanged only once.
		/// </summary>
		protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			RaisePropertyChanged(propertyName);
		}
	}
}
