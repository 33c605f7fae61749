// Stand-in for the members of Xamarin.Essentials that only a phone provides (off a phone the served
// package throws): preferences kept for the run, the running app's version, and a permission
// request answered as by a user who grants it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
	public static class Preferences
	{
		private static readonly Dictionary<string, bool> s_values = new Dictionary<string, bool>();

		public static bool Get(string key, bool defaultValue)
		{
			bool value;
			return s_values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void Set(string key, bool value)
		{
			s_values[key] = value;
		}
	}

	public static class VersionTracking
	{
		public static string CurrentVersion
		{
			get { return Application.Current.GetType().Assembly.GetName().Version.ToString(3); }
		}
	}

	public enum PermissionStatus
	{
		Unknown,
		Granted
	}

	public static class Permissions
	{
		private static readonly HashSet<Type> s_granted = new HashSet<Type>();

		public class LocationWhenInUse
		{
		}

		public static Task<PermissionStatus> CheckStatusAsync<T>()
		{
			return Task.FromResult(s_granted.Contains(typeof(T)) ? PermissionStatus.Granted : PermissionStatus.Unknown);
		}

		public static Task<PermissionStatus> RequestAsync<T>()
		{
			s_granted.Add(typeof(T));
			return Task.FromResult(PermissionStatus.Granted);
		}
	}
}
