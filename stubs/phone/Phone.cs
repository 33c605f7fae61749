// The phone is a stand-in: Xamarin.Forms' platform services on a main-thread queue, in the culture
// of the phones the app is made for (pt-BR). Phone.Screen.cs is its screen.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace phone
{
	public partial class Phone : SynchronizationContext, IPlatformServices, ISystemResourcesProvider
	{
		private static Phone s_current;

		private readonly BlockingCollection<Action> m_queue = new BlockingCollection<Action>();
		private readonly Thread m_mainThread = Thread.CurrentThread;
		private bool m_quit;

		/// <summary>
		/// The thread that creates the phone is its main thread.
		/// </summary>
		public Phone(TextWriter output)
		{
			m_output = output;
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("pt-BR");
			CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentCulture;
			SetSynchronizationContext(this);
			Device.PlatformServices = this;
			DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
			if (s_current != null)
				MessagingCenter.Unsubscribe<Page, AlertArguments>(s_current, Page.AlertSignalName);
			s_current = this;
			MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, ShowAlert);
		}

		/// <summary>
		/// Runs what is queued for the main thread until done() holds or the time is up, and tells
		/// whether done() holds. Whatever changed the current page, the pages hear of it first.
		/// </summary>
		public bool RunUntil(Func<bool> done, int milliseconds = Timeout.Infinite)
		{
			var clock = Stopwatch.StartNew();
			while (true)
			{
				Update();
				if (done())
					return true;
				var left = milliseconds == Timeout.Infinite ? Timeout.Infinite : milliseconds - (int)clock.ElapsedMilliseconds;
				if (left <= 0 && milliseconds != Timeout.Infinite)
					return false;
				Action action;
				if (m_queue.TryTake(out action, left))
					action();
			}
		}

		public bool HasQuit
		{
			get { return m_quit; }
		}

		public override void Post(SendOrPostCallback callback, object state)
		{
			m_queue.Add(() => callback(state));
		}

		public bool IsInvokeRequired
		{
			get { return Thread.CurrentThread != m_mainThread; }
		}

		public OSAppTheme RequestedTheme
		{
			get { return OSAppTheme.Light; }
		}

		public string RuntimePlatform
		{
			// This is always Android here, so Device.RuntimePlatform checks always take the
			// Android branch; a real platform reports its own name.
			get { return Device.Android; }
		}

		public void BeginInvokeOnMainThread(Action action)
		{
			m_queue.Add(action);
		}

		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() =>
			{
				if (callback())
					StartTimer(interval, callback);
			}));
		}

		public Ticker CreateTicker()
		{
			return new PhoneTicker();
		}

		public Assembly[] GetAssemblies()
		{
			return AppDomain.CurrentDomain.GetAssemblies();
		}

		public string GetHash(string input)
		{
			return GetMD5Hash(input);
		}

		public string GetMD5Hash(string input)
		{
			return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
		}

		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
			case NamedSize.Micro: return 10;
			case NamedSize.Small: case NamedSize.Caption: return 12;
			case NamedSize.Medium: case NamedSize.Body: case NamedSize.Subtitle: return 16;
			case NamedSize.Large: return 20;
			case NamedSize.Title: return 24;
			default: return 14;
			}
		}

		public Color GetNamedColor(string name)
		{
			// Every named color is Color.Default here, whereas a real platform resolves the name
			// to its own color.
			return Color.Default;
		}

		public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
		{
			return new HttpClient().GetStreamAsync(uri, cancellationToken);
		}

		/// <summary>
		/// This always throws, whereas a real platform returns the app's isolated storage.
		/// </summary>
		public IIsolatedStorageFile GetUserStoreForApplication()
		{
			throw new NotSupportedException("O telefone simulado não tem armazenamento isolado.");
		}

		/// <summary>
		/// The URI is only printed, whereas a real platform opens it.
		/// </summary>
		public void OpenUriAction(Uri uri)
		{
			m_output.WriteLine("[Abrir] " + uri);
		}

		public void QuitApplication()
		{
			m_quit = true;
		}

		/// <summary>
		/// Every view measures as zero size, whereas a real platform measures the native control,
		/// so no layout size here reflects a real screen.
		/// </summary>
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
		{
			return new SizeRequest(new Size(0, 0));
		}

		/// <summary>
		/// The dictionary is always empty, whereas a real platform fills it with its system styles.
		/// </summary>
		public IResourceDictionary GetSystemResources()
		{
			return new ResourceDictionary();
		}

		private class PhoneTicker : Ticker
		{
			private bool m_enabled;

			protected override void EnableTimer()
			{
				m_enabled = true;
				Device.StartTimer(TimeSpan.FromMilliseconds(16), () =>
				{
					SendSignals();
					return m_enabled;
				});
			}

			protected override void DisableTimer()
			{
				m_enabled = false;
			}
		}
	}
}
