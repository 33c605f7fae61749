/*
 * Builds the cell template for the 6e400002 list: a settings card whose controls write values back
 * to the bound item. Three item flags control visibility and enablement. CanWrite shows the common
 * controls, and IsSenhaMaster shows the DAC and temperature rows. IsSenhaOk enables the remaining
 * controls, but not the Senha button or its entry, so the Senha row is usable before IsSenhaOk
 * turns true. Each button runs a bound command, while the entries and sliders write the item's
 * WriteValue… properties through two-way bindings.
 */
#pragma warning disable CS1591
#pragma warning disable RECS0108

using ble.net.sampleapp.util;
using Xamarin.Forms;

namespace ble.net.sampleapp.view
{
	public partial class BleGattServicePage : BasePage
	{
		/// <summary>
		/// Looks in the page's own Resources first, then the application's. The value is read once
		/// when the template runs, unlike the SetDynamicResource calls in the 6e400004 template, so
		/// later changes to the resource are not picked up.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			// The application indexer throws KeyNotFoundException for a missing key; if
			// Application.Current is null the result is null, and the Thickness casts below then
			// throw.
			return Application.Current?.Resources[key];
		}

		/// <summary>
		/// The DataTemplate calls this for each new cell; every value reaches the controls through
		/// bindings to the cell's item, so nothing here reads item state directly.
		/// </summary>
		private object LoadCharacteristic6e400002Template()
		{
			var viewCell = new ViewCell();

			// Padding and margin both use GridPadding, which App registers as a thickness of 6 on
			// every side.
			var frame = new Frame
			{
				Padding = (Thickness)FindStaticResource("GridPadding"),
				Margin = (Thickness)FindStaticResource("GridPadding"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			// Holds the title, the notify row and the write grid, in that order.
			var stackLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Padding = (Thickness)FindStaticResource("GridPadding")
			};

			stackLayout.Children.Add(new Label
			{
				Text = "Configurar Sensor",
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Start
			});

			/* Notification row */
			var notifyGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			// Three equal columns with only column 0 filled, so the notify label and switch sit
			// centred in the left third.
			notifyGrid.ColumnDefinitions.Add(new ColumnDefinition());
			notifyGrid.ColumnDefinitions.Add(new ColumnDefinition());
			notifyGrid.ColumnDefinitions.Add(new ColumnDefinition());

			var notifyLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(notifyLayout, 0);

			var notifyLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Text = "Notificar:"
			};
			// The label and the switch use CanNotify for both IsEnabled and IsVisible, so the
			// whole row disappears for items that cannot notify.
			notifyLabel.SetBinding(VisualElement.IsEnabledProperty, new Binding("CanNotify"));
			notifyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanNotify"));
			notifyLayout.Children.Add(notifyLabel);

			var notifySwitch = new Switch
			{
				VerticalOptions = LayoutOptions.Center
			};
			// TwoWay, so toggling the switch sets NotifyEnabled on the item.
			notifySwitch.SetBinding(Switch.IsToggledProperty, new Binding("NotifyEnabled", BindingMode.TwoWay));
			notifySwitch.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanNotify"));
			notifySwitch.SetBinding(VisualElement.IsEnabledProperty, new Binding("CanNotify"));
			notifyLayout.Children.Add(notifySwitch);

			notifyGrid.Children.Add(notifyLayout);
			stackLayout.Children.Add(notifyGrid);

			/* Write grid */
			var grid = new Grid();
			// Column 0 sizes to the widest button caption; column 1 takes the rest for entries,
			// sliders and steppers.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Senha
			var buttonSenha = new Button
			{
				IsEnabled = true,
				Text = "Senha"
			};
			// Only CanWrite gates the Senha button; IsEnabled stays true so the value can be sent
			// while IsSenhaOk is still false.
			buttonSenha.SetBinding(Button.CommandProperty, new Binding("WriteBytesCommandSenha"));
			buttonSenha.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			Grid.SetColumn(buttonSenha, 0);
			// Rows run from 0 to 12 top to bottom: Senha, TAG, ZERO, SPAN and its stepper,
			// HISTERESE and its stepper, the two relay buttons, DAC and its stepper, then the
			// three temperature rows.
			Grid.SetRow(buttonSenha, 0);
			grid.Children.Add(buttonSenha);

			var entrySenha = new Entry
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Placeholder = "Entre com a senha",
				IsPassword = true,
				IsReadOnly = false,
				Keyboard = Keyboard.Text,
				MaxLength = 4
			};
			// Shown with CanWrite, but never disabled or made read-only, unlike the other entries.
			entrySenha.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			// Entry text binds two-way by default, so typing updates WriteValueSenha; MaxLength 4
			// caps what the user can type.
			entrySenha.SetBinding(Entry.TextProperty, new Binding("WriteValueSenha"));
			// TextChanged runs on every keystroke in addition to the binding.
			entrySenha.TextChanged += entrySenha_TextChanged;
			Grid.SetColumn(entrySenha, 1);
			Grid.SetRow(entrySenha, 0);
			grid.Children.Add(entrySenha);

			// TAG
			var button_Tag = new Button
			{
				Text = "TAG"
			};
			button_Tag.SetBinding(Button.CommandProperty, new Binding("WriteBytesCommandTag"));
			// Enabled only when IsSenhaOk is true and visible only while CanWrite is true; most
			// controls below repeat this pairing, or swap CanWrite for IsSenhaMaster.
			button_Tag.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			button_Tag.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			// A tap both raises Clicked and executes the bound command.
			button_Tag.Clicked += button_Tag_Clicked;
			Grid.SetColumn(button_Tag, 0);
			Grid.SetRow(button_Tag, 1);
			grid.Children.Add(button_Tag);

			var entry = new Entry
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Placeholder = "T A G",
				Keyboard = Keyboard.Text
			};
			// InvertBoolean turns an IsSenhaOk of false into an IsReadOnly of true, so the TAG
			// text can't be edited until IsSenhaOk becomes true.
			entry.SetBinding(InputView.IsReadOnlyProperty, new Binding("IsSenhaOk", converter: (IValueConverter)FindStaticResource("InvertBoolean")));
			entry.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			entry.SetBinding(Entry.TextProperty, new Binding("WriteValueTag"));
			entry.TextChanged += entryTag_TextChanged;
			Grid.SetColumn(entry, 1);
			Grid.SetRow(entry, 1);
			grid.Children.Add(entry);

			// ZERO
			var buttonZero = new Button
			{
				Text = "ZERO"
			};
			buttonZero.SetBinding(Button.CommandProperty, new Binding("WriteBytesCommandZero"));
			buttonZero.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			buttonZero.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			Grid.SetColumn(buttonZero, 0);
			Grid.SetRow(buttonZero, 2);
			grid.Children.Add(buttonZero);

			// SPAN
			var buttonSpan = new Button
			{
				Text = "SPAN"
			};
			buttonSpan.SetBinding(Button.CommandProperty, new Binding("WriteBytesCommandSpan"));
			buttonSpan.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			buttonSpan.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			Grid.SetColumn(buttonSpan, 0);
			Grid.SetRow(buttonSpan, 3);
			grid.Children.Add(buttonSpan);

			var slider_Span = new Slider
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End,
				MaximumTrackColor = Color.Red,
				MinimumTrackColor = Color.Green,
				ThumbColor = Color.Blue
			};
			slider_Span.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			// The slider's visibility follows CanWrite like its button, so the whole SPAN row
			// hides together.
			slider_Span.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			slider_Span.ValueChanged += slider_Span_ValueChanged;
			// The slider's Value binds two-way by default, so dragging writes WriteValueSpan; the
			// label and stepper below bind to this slider rather than to the item.
			slider_Span.SetBinding(Slider.ValueProperty, new Binding("WriteValueSpan"));
			Grid.SetColumn(slider_Span, 1);
			Grid.SetRow(slider_Span, 3);
			// The range 0 to 4095 is set before the cell gets its item, so a bound WriteValueSpan
			// of, say, 3000 is kept rather than clamped to the slider's default maximum of 1.
			slider_Span.Maximum = 4095;
			slider_Span.Minimum = 0;
			grid.Children.Add(slider_Span);

			var valorSpan = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label))
			};
			Grid.SetColumn(valorSpan, 1);
			Grid.SetRow(valorSpan, 3);
			valorSpan.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			valorSpan.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			// Shows the slider value without decimals: a drag position of 2047.6 displays as 2048.
			// The label sits at the top of the same cell where the slider sits at the bottom.
			valorSpan.SetBinding(Label.TextProperty, new Binding("Value", stringFormat: "{0:F0}", source: slider_Span));
			grid.Children.Add(valorSpan);

			var stepper_Span = new Stepper
			{
				Maximum = 4095,
				Minimum = 0,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.End
			};
			stepper_Span.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			stepper_Span.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			// TwoWay to the slider, so each +1 or −1 step moves the slider, which in turn updates
			// WriteValueSpan and the label.
			stepper_Span.SetBinding(Stepper.ValueProperty, new Binding("Value", BindingMode.TwoWay, source: slider_Span));
			Grid.SetColumn(stepper_Span, 1);
			Grid.SetRow(stepper_Span, 4);
			// With Increment 1 and the same 0 to 4095 range, the stepper gives single-unit
			// adjustment alongside dragging, in row 4 directly under the slider.
			stepper_Span.Increment = 1;
			grid.Children.Add(stepper_Span);

			// HISTERESE
			var buttonHisterese = new Button
			{
				Text = "HISTERESE"
			};
			buttonHisterese.SetBinding(Button.CommandProperty, new Binding("WriteBytesCommandHisterese"));
			buttonHisterese.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			buttonHisterese.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			Grid.SetColumn(buttonHisterese, 0);
			Grid.SetRow(buttonHisterese, 5);
			grid.Children.Add(buttonHisterese);

			var slider_Histerese = new Slider
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End,
				MaximumTrackColor = Color.Red,
				MinimumTrackColor = Color.Green,
				ThumbColor = Color.Blue
			};
			slider_Histerese.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			slider_Histerese.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			slider_Histerese.ValueChanged += slider_Histerese_ValueChanged;
			// Same slider, label and stepper arrangement as SPAN, writing WriteValueHisterese over
			// the range 0 to 4095.
			slider_Histerese.SetBinding(Slider.ValueProperty, new Binding("WriteValueHisterese"));
			Grid.SetColumn(slider_Histerese, 1);
			Grid.SetRow(slider_Histerese, 5);
			slider_Histerese.Maximum = 4095;
			slider_Histerese.Minimum = 0;
			grid.Children.Add(slider_Histerese);

			var valorhisterese = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label))
			};
			Grid.SetColumn(valorhisterese, 1);
			Grid.SetRow(valorhisterese, 5);
			valorhisterese.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			valorhisterese.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			// The label and the stepper track slider_Histerese directly rather than the item, so
			// they reflect a drag at once.
			valorhisterese.SetBinding(Label.TextProperty, new Binding("Value", stringFormat: "{0:F0}", source: slider_Histerese));
			grid.Children.Add(valorhisterese);

			var stepper_Histerese = new Stepper
			{
				Maximum = 4095,
				Minimum = 0,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.End
			};
			stepper_Histerese.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			stepper_Histerese.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			stepper_Histerese.SetBinding(Stepper.ValueProperty, new Binding("Value", BindingMode.TwoWay, source: slider_Histerese));
			Grid.SetColumn(stepper_Histerese, 1);
			Grid.SetRow(stepper_Histerese, 6);
			stepper_Histerese.Increment = 1;
			grid.Children.Add(stepper_Histerese);

			// FORCE RELE
			var buttonForceRele = new Button
			{
				Text = "FORCE RELE"
			};
			// The relay buttons take no input; each one executes its command when tapped.
			buttonForceRele.SetBinding(Button.CommandProperty, new Binding("WriteBytesCommandForceRele"));
			buttonForceRele.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			buttonForceRele.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			Grid.SetColumn(buttonForceRele, 0);
			Grid.SetRow(buttonForceRele, 7);
			grid.Children.Add(buttonForceRele);

			// RESET RELE
			var buttonResetRele = new Button
			{
				Text = "RESET RELE"
			};
			buttonResetRele.SetBinding(Button.CommandProperty, new Binding("WriteBytesCommandResetRele"));
			buttonResetRele.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			buttonResetRele.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanWrite"));
			// Shares row 7 with FORCE RELE and sits in the wide column instead of beside an input.
			Grid.SetColumn(buttonResetRele, 1);
			Grid.SetRow(buttonResetRele, 7);
			grid.Children.Add(buttonResetRele);

			// DAC
			var buttonDAC = new Button
			{
				Text = "DAC"
			};
			buttonDAC.SetBinding(Button.CommandProperty, new Binding("WriteBytesCommandDAC"));
			buttonDAC.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			// The DAC controls show only when IsSenhaMaster is true, a flag separate from
			// CanWrite, and they are enabled by IsSenhaOk.
			buttonDAC.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSenhaMaster"));
			Grid.SetColumn(buttonDAC, 0);
			Grid.SetRow(buttonDAC, 8);
			grid.Children.Add(buttonDAC);

			var slider_DAC = new Slider
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End,
				MaximumTrackColor = Color.Red,
				MinimumTrackColor = Color.Green,
				ThumbColor = Color.Blue
			};
			slider_DAC.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			slider_DAC.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSenhaMaster"));
			slider_DAC.ValueChanged += valueChange_SliderDAC;
			slider_DAC.SetBinding(Slider.ValueProperty, new Binding("WriteValueDAC"));
			Grid.SetColumn(slider_DAC, 1);
			Grid.SetRow(slider_DAC, 8);
			// The DAC range is 0 to 255, narrower than the 0 to 4095 of SPAN and HISTERESE; the
			// stepper below uses the same range.
			slider_DAC.Maximum = 255;
			slider_DAC.Minimum = 0;
			grid.Children.Add(slider_DAC);

			var valorDAC = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label))
			};
			Grid.SetColumn(valorDAC, 1);
			Grid.SetRow(valorDAC, 8);
			valorDAC.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			valorDAC.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSenhaMaster"));
			valorDAC.SetBinding(Label.TextProperty, new Binding("Value", stringFormat: "{0:F0}", source: slider_DAC));
			grid.Children.Add(valorDAC);

			var stepper_Dac = new Stepper
			{
				Maximum = 255,
				Minimum = 0,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.End
			};
			stepper_Dac.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSenhaMaster"));
			// Bound two-way to the DAC slider like the other steppers, so both controls keep the
			// same value.
			stepper_Dac.SetBinding(Stepper.ValueProperty, new Binding("Value", BindingMode.TwoWay, source: slider_DAC));
			Grid.SetColumn(stepper_Dac, 1);
			Grid.SetRow(stepper_Dac, 9);
			stepper_Dac.Increment = 1;
			grid.Children.Add(stepper_Dac);

			// Coef Temp
			var buttonCoefTemp = new Button
			{
				Text = "Coef Temp"
			};
			// The Coef Temp, Ref Temp and Offset Temp rows show only when IsSenhaMaster is true
			// and take text input, written to WriteValueCoefTemp, WriteValueRefTemp and
			// WriteValueOffsetTemp.
			buttonCoefTemp.SetBinding(Button.CommandProperty, new Binding("WriteBytesCommandCoefTemp"));
			buttonCoefTemp.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			buttonCoefTemp.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSenhaMaster"));
			Grid.SetColumn(buttonCoefTemp, 0);
			Grid.SetRow(buttonCoefTemp, 10);
			grid.Children.Add(buttonCoefTemp);

			var entryCoefTemp = new Entry
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Placeholder = "Coef Temp",
				MaxLength = 8,
				Keyboard = Keyboard.Text
			};
			// Read-only until IsSenhaOk is true, through the same inverted binding as the TAG
			// entry; it accepts at most 8 characters.
			entryCoefTemp.SetBinding(InputView.IsReadOnlyProperty, new Binding("IsSenhaOk", converter: (IValueConverter)FindStaticResource("InvertBoolean")));
			entryCoefTemp.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSenhaMaster"));
			entryCoefTemp.SetBinding(Entry.TextProperty, new Binding("WriteValueCoefTemp"));
			entryCoefTemp.TextChanged += entryCoefTemp_TextChanged;
			Grid.SetColumn(entryCoefTemp, 1);
			Grid.SetRow(entryCoefTemp, 10);
			grid.Children.Add(entryCoefTemp);

			// Ref Temp
			var button_RefTemp = new Button();
			button_RefTemp.SetBinding(Button.CommandProperty, new Binding("WriteBytesCommandRefTemp"));
			button_RefTemp.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			button_RefTemp.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSenhaMaster"));
			// Like TAG, this button both raises Clicked and runs its bound command; its caption is
			// set after the bindings.
			button_RefTemp.Clicked += button_Ref_Clicked;
			button_RefTemp.Text = "Ref Temp";
			Grid.SetColumn(button_RefTemp, 0);
			Grid.SetRow(button_RefTemp, 11);
			grid.Children.Add(button_RefTemp);

			var entryRefTemp = new Entry
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Placeholder = "Ref Temp",
				MaxLength = 2,
				Keyboard = Keyboard.Text
			};
			// Ref Temp accepts at most 2 characters and Offset Temp at most 3.
			entryRefTemp.SetBinding(InputView.IsReadOnlyProperty, new Binding("IsSenhaOk", converter: (IValueConverter)FindStaticResource("InvertBoolean")));
			entryRefTemp.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSenhaMaster"));
			entryRefTemp.SetBinding(Entry.TextProperty, new Binding("WriteValueRefTemp"));
			entryRefTemp.TextChanged += entryRefTemp_TextChanged;
			Grid.SetColumn(entryRefTemp, 1);
			Grid.SetRow(entryRefTemp, 11);
			grid.Children.Add(entryRefTemp);

			// Offset Temp
			var buttonOffsetTemp = new Button
			{
				Text = "Offset Temp"
			};
			buttonOffsetTemp.SetBinding(Button.CommandProperty, new Binding("WriteBytesCommandOffsetTemp"));
			buttonOffsetTemp.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsSenhaOk"));
			buttonOffsetTemp.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSenhaMaster"));
			Grid.SetColumn(buttonOffsetTemp, 0);
			Grid.SetRow(buttonOffsetTemp, 12);
			grid.Children.Add(buttonOffsetTemp);

			var entryOffsetTemp = new Entry
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Placeholder = "Offset Temp",
				MaxLength = 3,
				Keyboard = Keyboard.Text
			};
			entryOffsetTemp.SetBinding(InputView.IsReadOnlyProperty, new Binding("IsSenhaOk", converter: (IValueConverter)FindStaticResource("InvertBoolean")));
			entryOffsetTemp.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSenhaMaster"));
			entryOffsetTemp.SetBinding(Entry.TextProperty, new Binding("WriteValueOffsetTemp"));
			entryOffsetTemp.TextChanged += entryOffsetTemp_TextChanged;
			Grid.SetColumn(entryOffsetTemp, 1);
			Grid.SetRow(entryOffsetTemp, 12);
			grid.Children.Add(entryOffsetTemp);

			// The write grid goes last in the vertical stack, below the title and the notify row.
			stackLayout.Children.Add(grid);
			frame.Content = stackLayout;
			viewCell.View = frame;
			// Returned as object because the DataTemplate loader has the signature Func<object>.
			return viewCell;
		}
	}
}
#pragma warning restore CS1591
#pragma warning restore RECS0108
