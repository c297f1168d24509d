using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>The app's picker: items shown by DisplayMemberPath (or DisplayMemberConverter), and ItemSelectedCommand run with the item chosen.</summary>
	public class ODPicker : Picker {
		public static readonly BindableProperty ItemSelectedCommandProperty=BindableProperty.Create(nameof(ItemSelectedCommand),typeof(ICommand),typeof(ODPicker),null);
		public static readonly BindableProperty DisplayMemberPathProperty=BindableProperty.Create(nameof(DisplayMemberPath),typeof(string),typeof(ODPicker),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODPicker)bindable).SetDisplayBinding());
		public static readonly BindableProperty DisplayMemberConverterProperty=BindableProperty.Create(nameof(DisplayMemberConverter),typeof(IValueConverter),typeof(ODPicker),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODPicker)bindable).SetDisplayBinding());

		public ICommand ItemSelectedCommand { get => (ICommand)GetValue(ItemSelectedCommandProperty); set => SetValue(ItemSelectedCommandProperty,value); }
		///<summary>The property of the items shown.</summary>
		public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty,value); }
		///<summary>Turns an item (or its DisplayMemberPath property) into the text shown.</summary>
		public IValueConverter DisplayMemberConverter { get => (IValueConverter)GetValue(DisplayMemberConverterProperty); set => SetValue(DisplayMemberConverterProperty,value); }

		///<summary>Raised with the item chosen, as ItemSelectedCommand runs.</summary>
		public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

		public ODPicker() {
			SelectedIndexChanged+=(sender,e) => {
				object item=SelectedItem;
				if(item!=null) {
					ItemSelected?.Invoke(this,new SelectedItemChangedEventArgs(item,SelectedIndex));
				}
				if(item!=null && ItemSelectedCommand?.CanExecute(item)==true) {
					ItemSelectedCommand.Execute(item);
				}
			};
		}

		private void SetDisplayBinding() {
			ItemDisplayBinding=new Binding(string.IsNullOrEmpty(DisplayMemberPath) ? "." : DisplayMemberPath,converter:DisplayMemberConverter);
		}
	}
}
