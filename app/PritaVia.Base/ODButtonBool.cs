/*
 * A toggle built on the app's button. Each property that changes its look (IsChecked, the two
 * icons, IsCheckedColor) runs ShowState, so they can be set in any order and the button still ends
 * up matching IsChecked. ShowState picks IconSource and ButtonColor from IsChecked.
 */
using System.Windows.Input;
using PritaVia.Base.Controls;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>A toggle drawn as the app's button (its callers set ODButton's Text on it): its text beside IconChecked or IconUnchecked (in
	///IsCheckedColor while checked). A tap flips IsChecked and runs ConfirmChecked with the new value.</summary>
	public class ODButtonBool : ODButton {
		/// <summary>
		/// TwoWay, so the flip made by a tap is written back to a bound source, not only shown.
		/// </summary>
		public static readonly BindableProperty IsCheckedProperty=BindableProperty.Create(nameof(IsChecked),typeof(bool),typeof(ODButtonBool),false,BindingMode.TwoWay,
			propertyChanged:(bindable,oldValue,newValue) => ((ODButtonBool)bindable).ShowState());
		public static readonly BindableProperty IconCheckedProperty=BindableProperty.Create(nameof(IconChecked),typeof(ImageSource),typeof(ODButtonBool),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODButtonBool)bindable).ShowState());
		public static readonly BindableProperty IconUncheckedProperty=BindableProperty.Create(nameof(IconUnchecked),typeof(ImageSource),typeof(ODButtonBool),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODButtonBool)bindable).ShowState());
		public static readonly BindableProperty IsCheckedColorProperty=BindableProperty.Create(nameof(IsCheckedColor),typeof(Color),typeof(ODButtonBool),Color.Default,
			propertyChanged:(bindable,oldValue,newValue) => ((ODButtonBool)bindable).ShowState());
		/// <summary>
		/// No change handler: the command is only read when the button is clicked.
		/// </summary>
		public static readonly BindableProperty ConfirmCheckedProperty=BindableProperty.Create(nameof(ConfirmChecked),typeof(ICommand),typeof(ODButtonBool),null);

		public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty,value); }
		public ImageSource IconChecked { get => (ImageSource)GetValue(IconCheckedProperty); set => SetValue(IconCheckedProperty,value); }
		public ImageSource IconUnchecked { get => (ImageSource)GetValue(IconUncheckedProperty); set => SetValue(IconUncheckedProperty,value); }
		public Color IsCheckedColor { get => (Color)GetValue(IsCheckedColorProperty); set => SetValue(IsCheckedColorProperty,value); }
		public ICommand ConfirmChecked { get => (ICommand)GetValue(ConfirmCheckedProperty); set => SetValue(ConfirmCheckedProperty,value); }

		public ODButtonBool() {
			IconLayout=StackOrientation.Horizontal;
			Clicked+=(sender,e) => {
				IsChecked=!IsChecked;
				// The flip has already happened, so CanExecute and Execute get the new state. For
				// example, a tap on an unchecked button sets IsChecked to true and then calls
				// Execute(true). When no command is bound or CanExecute says no, the flip stays
				// anyway.
				if(ConfirmChecked?.CanExecute(IsChecked)==true) {
					ConfirmChecked.Execute(IsChecked);
				}
			};
			// Needed because propertyChanged does not fire for default values, so nothing else
			// would set the unchecked icon and colour at first.
			ShowState();
		}

		private void ShowState() {
			IconSource=IsChecked ? IconChecked : IconUnchecked;
			// Unchecked goes back to Color.Default, not to whatever ButtonColor held before, so a
			// ButtonColor set from outside is replaced on each state change.
			ButtonColor=IsChecked ? IsCheckedColor : Color.Default;
		}
	}
}
