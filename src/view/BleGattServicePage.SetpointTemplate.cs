/*
 * Builds the cell template for the 6e400004 list: a read-only card with a notify switch and three
 * labels for the setpoint zero, setpoint span and histerese values of the bound item. Each control
 * binds by property name to whatever item the ListView assigns to the cell, so one template serves
 * every row. The card is a frame holding a vertical stack.
 */
using System;

using Xamarin.Forms;

using ble.net;
using nexus.core.logging;
using nexus.core;

using ble.net.sampleapp.viewmodel;
using Acr.UserDialogs;
using ble.net.sampleapp.util;

namespace ble.net.sampleapp.view
{
	public partial class BleGattServicePage : BasePage
	{
		/// <summary>
		/// The DataTemplate calls this once per cell it creates; with RecycleElement caching, cells
		/// are reused and only their BindingContext changes.
		/// </summary>
		private object LoadCharacteristic6e400004Template()
		{
			var viewCell = new ViewCell();

			var frame = new Frame();
			// A dynamic resource follows the GridPadding entry, so the frame's padding and margin
			// update if that resource is replaced.
			frame.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "GridPadding");
			frame.SetDynamicResource(View.MarginProperty, "GridPadding");
			frame.VerticalOptions = LayoutOptions.FillAndExpand;
			frame.HorizontalOptions = LayoutOptions.FillAndExpand;

			// Vertical stack inside the frame holding, in order, the title, the notify row and the
			// value grid.
			var stackLayout3 = new StackLayout();
			stackLayout3.Orientation = StackOrientation.Vertical;
			stackLayout3.HorizontalOptions = LayoutOptions.StartAndExpand;
			stackLayout3.VerticalOptions = LayoutOptions.CenterAndExpand;
			stackLayout3.SetDynamicResource(Xamarin.Forms.Layout.PaddingProperty, "GridPadding");

			var label = new Label();
			label.Text = "Leitura Dados AD";
			label.HorizontalOptions = LayoutOptions.StartAndExpand;
			label.VerticalOptions = LayoutOptions.Start;
			stackLayout3.Children.Add(label);

			// Three equal star columns with only the first two filled, which keeps the label and
			// the switch in the left two thirds.
			var grid = new Grid();
			grid.HorizontalOptions = LayoutOptions.FillAndExpand;
			grid.VerticalOptions = LayoutOptions.CenterAndExpand;
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition());

			var stackLayout = new StackLayout();
			stackLayout.Orientation = StackOrientation.Horizontal;
			stackLayout.VerticalOptions = LayoutOptions.Center;
			stackLayout.HorizontalOptions = LayoutOptions.Start;
			Grid.SetColumn(stackLayout, 0);

			var label2 = new Label();
			// The label and the switch hide and disable together when the item reports CanNotify
			// as false.
			label2.SetBinding(VisualElement.IsEnabledProperty, "CanNotify");
			label2.SetBinding(VisualElement.IsVisibleProperty, "CanNotify");
			label2.VerticalTextAlignment = TextAlignment.Center;
			label2.VerticalOptions = LayoutOptions.CenterAndExpand;
			label2.Text = "Notificar:";
			stackLayout.Children.Add(label2);
			grid.Children.Add(stackLayout);

			var stackLayout2 = new StackLayout();
			stackLayout2.Orientation = StackOrientation.Horizontal;
			stackLayout2.VerticalOptions = LayoutOptions.Center;
			stackLayout2.HorizontalOptions = LayoutOptions.Start;
			Grid.SetColumn(stackLayout2, 1);

			var notifySwitch = new Switch();
			// TwoWay lets a toggle write NotifyEnabled back to the item instead of only showing
			// it.
			notifySwitch.SetBinding(Switch.IsToggledProperty, "NotifyEnabled", BindingMode.TwoWay);
			notifySwitch.VerticalOptions = LayoutOptions.Start;
			notifySwitch.SetBinding(VisualElement.IsVisibleProperty, "CanNotify");
			notifySwitch.SetBinding(VisualElement.IsEnabledProperty, "CanNotify");
			stackLayout2.Children.Add(notifySwitch);
			grid.Children.Add(stackLayout2);
			stackLayout3.Children.Add(grid);

			var grid2 = new Grid();
			// The first column sizes to the widest caption, and the second takes the remaining
			// width for the value.
			grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			grid2.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			grid2.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var label3 = new Label();
			Grid.SetColumn(label3, 0);
			Grid.SetRow(label3, 1);
			label3.Text = "Setpoint Zero:";
			label3.FontAttributes = FontAttributes.Bold;
			grid2.Children.Add(label3);

			var label4 = new Label();
			Grid.SetColumn(label4, 1);
			Grid.SetRow(label4, 1);
			// Label text bindings are one-way by default, so these labels only reflect the item's
			// values.
			label4.SetBinding(Label.TextProperty, "ValueSetpointZero");
			label4.HorizontalOptions = LayoutOptions.StartAndExpand;
			grid2.Children.Add(label4);

			var label5 = new Label();
			Grid.SetColumn(label5, 0);
			Grid.SetRow(label5, 2);
			label5.Text = "Setpoint Span:";
			label5.FontAttributes = FontAttributes.Bold;
			grid2.Children.Add(label5);

			var label6 = new Label();
			Grid.SetColumn(label6, 1);
			Grid.SetRow(label6, 2);
			label6.SetBinding(Label.TextProperty, "ValueSetpointSpan");
			label6.HorizontalOptions = LayoutOptions.StartAndExpand;
			grid2.Children.Add(label6);

			var label7 = new Label();
			Grid.SetColumn(label7, 0);
			Grid.SetRow(label7, 3);
			label7.Text = "Histerese:";
			label7.FontAttributes = FontAttributes.Bold;
			grid2.Children.Add(label7);

			var label8 = new Label();
			Grid.SetColumn(label8, 1);
			Grid.SetRow(label8, 3);
			label8.SetBinding(Label.TextProperty, "ValueHisterese");
			label8.HorizontalOptions = LayoutOptions.StartAndExpand;
			grid2.Children.Add(label8);
			stackLayout3.Children.Add(grid2);

			// The frame wraps the stack and becomes the cell's view; the ViewCell is what the
			// DataTemplate expects back.
			frame.Content = stackLayout3;
			viewCell.View = frame;
			return viewCell;
		}
	}
}
