/*
 * Builds a tappable row: a ContentView holding a white, size 20 label bound to the cell's own
 * CustomText. The background takes UnSelectedColor whenever that property changes and on each
 * appearance. A tap paints SelectedColor and then raises ItemSelected, and the selected color
 * stays until the next appearance or UnSelectedColor change.
 */
using System;
using Xamarin.Forms;

namespace PritaVia.Shared {
	///<summary>A menu row that shows CustomText on UnSelectedColor, turns SelectedColor when tapped and then raises ItemSelected.</summary>
	public class CustomCell : ViewCell {
		public static readonly BindableProperty CustomTextProperty=BindableProperty.Create(nameof(CustomText),typeof(string),typeof(CustomCell),null);
		public static readonly BindableProperty SelectedColorProperty=BindableProperty.Create(nameof(SelectedColor),typeof(Color),typeof(CustomCell),Color.Default);
		/// <summary>
		/// Repaints the row at once when the color changes while shown. View is never null here,
		/// because the constructor builds it before any setter can run.
		/// </summary>
		public static readonly BindableProperty UnSelectedColorProperty=BindableProperty.Create(nameof(UnSelectedColor),typeof(Color),typeof(CustomCell),Color.Default,
			propertyChanged:(bindable,oldValue,newValue) => ((CustomCell)bindable).View.BackgroundColor=(Color)newValue);

		public string CustomText { get => (string)GetValue(CustomTextProperty); set => SetValue(CustomTextProperty,value); }
		public Color SelectedColor { get => (Color)GetValue(SelectedColorProperty); set => SetValue(SelectedColorProperty,value); }
		public Color UnSelectedColor { get => (Color)GetValue(UnSelectedColorProperty); set => SetValue(UnSelectedColorProperty,value); }

		public event EventHandler ItemSelected;

		public CustomCell() {
			Label label=new Label { TextColor=Color.White,FontSize=20,VerticalTextAlignment=TextAlignment.Center,Margin=new Thickness(20,0) };
			// The binding's source is the cell, not its BindingContext, so the label follows
			// CustomText even when the cell is bound to a list item.
			label.SetBinding(Label.TextProperty,new Binding(nameof(CustomText),source:this));
			View=new ContentView { Content=label };
		}

		protected override void OnAppearing() {
			base.OnAppearing();
			// Clears a SelectedColor left over from an earlier tap when the cell shows again.
			View.BackgroundColor=UnSelectedColor;
		}

		protected override void OnTapped() {
			base.OnTapped();
			// The highlight is set before handlers run.
			View.BackgroundColor=SelectedColor;
			ItemSelected?.Invoke(this,EventArgs.Empty);
		}
	}
}
