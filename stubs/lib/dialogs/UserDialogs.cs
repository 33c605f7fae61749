// Stand-in for Acr.UserDialogs, which no registry serves: the phone's alerts and toasts, printed as
// they come.
using System;

namespace Acr.UserDialogs
{
	public interface IUserDialogs
	{
		void Alert(string message, string title = null, string okText = null);

		void Toast(string message, TimeSpan? dismissTimer = null);
	}

	public class UserDialogs : IUserDialogs
	{
		public static IUserDialogs Instance { get; set; } = new UserDialogs();

		public void Alert(string message, string title = null, string okText = null)
		{
			Console.WriteLine("[Alerta] " + (title == null ? "" : title + ": ") + message + " [" + (okText ?? "OK") + "]");
		}

		public void Toast(string message, TimeSpan? dismissTimer = null)
		{
			Console.WriteLine("[Aviso] " + message);
		}
	}
}
