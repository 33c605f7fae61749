// The phone's screen, a stand-in: the current page as plain text, its title and labels, and its
// visible controls numbered; a number taps, toggles or selects, a number and a text types or sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace phone
{
	public partial class Phone
	{
		private readonly TextWriter m_output;
		private readonly List<Action<string>> m_actions = new List<Action<string>>();
		private readonly ConditionalWeakTable<object, Cell> m_cells = new ConditionalWeakTable<object, Cell>();
		private Application m_app;
		private Page m_shown;

		public void Start(Application app)
		{
			m_app = app;
			app.SendStart();
			Update();
			m_output.Write(Render());
		}

		public Page CurrentPage
		{
			get
			{
				var page = m_app.MainPage;
				while (page is NavigationPage)
					page = ((NavigationPage)page).CurrentPage;
				return page;
			}
		}

		/// <summary>
		/// "back", or a control's number, with the text to type or the value to set after it; then
		/// the screen shows what it has come to a moment later.
		/// </summary>
		public void Act(string line)
		{
			line = line.Trim();
			var space = line.IndexOf(' ');
			int number;
			if (line == "back")
				m_app.MainPage.SendBackButtonPressed();
			else if (int.TryParse(space < 0 ? line : line.Substring(0, space), out number) && number >= 1 && number <= m_actions.Count)
				m_actions[number - 1](space < 0 ? "" : line.Substring(space + 1));
			else if (line.Length > 0)
				m_output.WriteLine("? Digite o número de um controle, 'back' ou 'quit'.");
			RunUntil(() => false, 100);
			m_output.Write(Render());
		}

		public string Render()
		{
			m_actions.Clear();
			var text = new StringBuilder();
			text.AppendLine("== " + CurrentPage.Title + " ==");
			foreach (var line in Lines(CurrentPage))
				text.AppendLine(line);
			return text.ToString();
		}

		/// <summary>
		/// Tells the pages when one disappears and the current one appears.
		/// </summary>
		private void Update()
		{
			var page = CurrentPage;
			if (page == m_shown)
				return;
			m_shown?.SendDisappearing();
			m_shown = page;
			page.IsPlatformEnabled = true;
			page.SendAppearing();
		}

		private void ShowAlert(Page page, AlertArguments alert)
		{
			m_output.WriteLine("[Alerta] " + alert.Title + ": " + alert.Message + " [" + (alert.Accept ?? alert.Cancel) + "]");
			alert.SetResult(alert.Accept != null);
		}

		private List<string> Lines(Element element)
		{
			var lines = new List<string>();
			var view = element as VisualElement;
			if (view != null && !view.IsVisible)
				return lines;
			if (element is Label)
			{
				var color = ((Label)element).TextColor;
				if (!string.IsNullOrEmpty(((Label)element).Text))
					lines.Add(((Label)element).Text + (color == Color.Default ? "" : " (cor " + color.ToHex() + ")"));
			}
			else if (element is Button)
				lines.Add(Control(view, "[" + ((Button)element).Text + "]", _ => ((IButtonController)element).SendClicked()));
			else if (element is Switch)
				lines.Add(Control(view, ((Switch)element).IsToggled ? "(ligado)" : "(desligado)", _ => Set(element, Switch.IsToggledProperty, !((Switch)element).IsToggled)));
			else if (element is Entry)
				lines.Add(Entry((Entry)element));
			else if (element is Slider)
				lines.Add(Control(view, "<" + ((Slider)element).Value + " de " + ((Slider)element).Minimum + " a " + ((Slider)element).Maximum + ">", text => Set(element, Slider.ValueProperty, double.Parse(text))));
			else if (element is Stepper)
				lines.Add(Control(view, "-/+ " + ((Stepper)element).Value, text => Set(element, Stepper.ValueProperty, double.Parse(text))));
			else if (element is ListView)
				lines.AddRange(Rows((ListView)element));
			else if (element is ContentPage)
				lines.AddRange(Lines(((ContentPage)element).Content));
			else if (element is ContentView)
				lines.AddRange(Lines(((ContentView)element).Content));
			else if (element is ScrollView)
				lines.AddRange(Lines(((ScrollView)element).Content));
			else if (element is Grid)
			{
				foreach (var row in ((Grid)element).Children.GroupBy(Grid.GetRow).OrderBy(r => r.Key))
					lines.AddRange(Join(row.OrderBy(Grid.GetColumn)));
			}
			else if (element is StackLayout && ((StackLayout)element).Orientation == StackOrientation.Horizontal)
				lines.AddRange(Join(((StackLayout)element).Children));
			else if (element is Layout<View>)
			{
				foreach (var child in ((Layout<View>)element).Children)
					lines.AddRange(Lines(child));
			}
			return lines;
		}

		/// <summary>
		/// Side by side on one line, where each holds no more than one line.
		/// </summary>
		private List<string> Join(IEnumerable<View> views)
		{
			var parts = views.Select(Lines).Where(p => p.Count > 0).ToList();
			if (parts.All(p => p.Count == 1))
				return parts.Count == 0 ? new List<string>() : new List<string> { string.Join("  ", parts.Select(p => p[0])) };
			return parts.SelectMany(p => p).ToList();
		}

		/// <summary>
		/// Each item's row is made once, as a phone's list keeps the cells it shows.
		/// </summary>
		private IEnumerable<string> Rows(ListView list)
		{
			var rows = 0;
			foreach (var item in list.ItemsSource ?? new object[0])
			{
				var index = rows++;
				var cell = m_cells.GetValue(item, _ => list.TemplatedItems[index]);
				yield return Control(list, "Linha " + rows, _ => list.NotifyRowTapped(index, cell));
				foreach (var line in Lines(((ViewCell)cell).View))
					yield return "    " + line;
			}
		}

		private string Entry(Entry entry)
		{
			var text = string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")" : entry.IsPassword ? new string('*', entry.Text.Length) : entry.Text;
			var control = Control(entry, "«" + text + "»", typed =>
			{
				Set(entry, Xamarin.Forms.Entry.TextProperty, "");
				foreach (var c in typed.Where(c => entry.Text.Length < entry.MaxLength))
					Set(entry, Xamarin.Forms.Entry.TextProperty, entry.Text + c);
			});
			return entry.IsReadOnly ? control + " (somente leitura)" : control;
		}

		/// <summary>
		/// Sets a value as a platform's control does, keeping the bindings on it.
		/// </summary>
		private static void Set(Element element, BindableProperty property, object value)
		{
			((IElementController)element).SetValueFromRenderer(property, value);
		}

		/// <summary>
		/// Numbers the control; a disabled or read-only one refuses what is done to it.
		/// </summary>
		private string Control(VisualElement view, string text, Action<string> act)
		{
			var usable = view.IsEnabled && !(view is InputView && ((InputView)view).IsReadOnly);
			m_actions.Add(value =>
			{
				if (usable)
					act(value);
				else
					m_output.WriteLine("(controle desativado)");
			});
			return "[" + m_actions.Count + "] " + text + (view.IsEnabled ? "" : " (desativado)");
		}
	}
}
