/*
 * A list row that swaps its view's background between the colour the view came with and
 * SelectedColor. A change to IsSelected or SelectedColor, or a new View, runs ShowSelection.
 */
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>A list row whose background is SelectedColor while IsSelected.</summary>
	public class ODListItemCell : ViewCell {
		public static readonly BindableProperty IsSelectedProperty=BindableProperty.Create(nameof(IsSelected),typeof(bool),typeof(ODListItemCell),false,
			propertyChanged:(bindable,oldValue,newValue) => ((ODListItemCell)bindable).ShowSelection());
		public static readonly BindableProperty SelectedColorProperty=BindableProperty.Create(nameof(SelectedColor),typeof(Color),typeof(ODListItemCell),Color.FromHex("#B3E5FC"),
			propertyChanged:(bindable,oldValue,newValue) => ((ODListItemCell)bindable).ShowSelection());

		public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty,value); }
		public Color SelectedColor { get => (Color)GetValue(SelectedColorProperty); set => SetValue(SelectedColorProperty,value); }

		/// <summary>
		/// Read from the view when it is assigned, so deselecting restores the view's own
		/// background rather than Default.
		/// </summary>
		private Color _colorUnselected=Color.Default;

		protected override void OnPropertyChanged(string propertyName=null) {
			base.OnPropertyChanged(propertyName);
			if(propertyName==nameof(View) && View!=null) {
				// Taken only at assignment: a background set on the view later is lost the next
				// time the row is deselected.
				_colorUnselected=View.BackgroundColor;
				ShowSelection();
			}
		}

		private void ShowSelection() {
			// IsSelected may be bound before the row has a view; the colour is then applied once a
			// view is assigned.
			if(View!=null) {
				View.BackgroundColor=IsSelected ? SelectedColor : _colorUnselected;
			}
		}
	}
}
