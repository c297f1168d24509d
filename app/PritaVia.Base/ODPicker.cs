using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>The app's picker: items shown by DisplayMemberPath (or DisplayMemberConverter), and ItemSelectedCommand run with the item chosen.
	///SelectedValue is the value of the item chosen (its SelectedValuePath property, or the item): a value given selects the item that has it (an item
	///with the same values, e.g. a copy of one from the cache), so a field or a copy is bound where SelectedItem needs the item itself.</summary>
	public class ODPicker : Picker {
		public static readonly BindableProperty ItemSelectedCommandProperty=BindableProperty.Create(nameof(ItemSelectedCommand),typeof(ICommand),typeof(ODPicker),null);
		public static readonly BindableProperty DisplayMemberPathProperty=BindableProperty.Create(nameof(DisplayMemberPath),typeof(string),typeof(ODPicker),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODPicker)bindable).SetDisplayBinding());
		public static readonly BindableProperty DisplayMemberConverterProperty=BindableProperty.Create(nameof(DisplayMemberConverter),typeof(IValueConverter),typeof(ODPicker),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODPicker)bindable).SetDisplayBinding());
		public static readonly BindableProperty SelectedValuePathProperty=BindableProperty.Create(nameof(SelectedValuePath),typeof(string),typeof(ODPicker),null);
		public static readonly BindableProperty SelectedValueProperty=BindableProperty.Create(nameof(SelectedValue),typeof(object),typeof(ODPicker),null,BindingMode.TwoWay,
			propertyChanged:(bindable,oldValue,newValue) => ((ODPicker)bindable).SelectByValue());

		public ICommand ItemSelectedCommand { get => (ICommand)GetValue(ItemSelectedCommandProperty); set => SetValue(ItemSelectedCommandProperty,value); }
		///<summary>The property of the items shown.</summary>
		public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty,value); }
		///<summary>Turns an item (or its DisplayMemberPath property) into the text shown.</summary>
		public IValueConverter DisplayMemberConverter { get => (IValueConverter)GetValue(DisplayMemberConverterProperty); set => SetValue(DisplayMemberConverterProperty,value); }
		///<summary>The property of the items that is their value (e.g. a provider's ProvNum); none: the item is its value.</summary>
		public string SelectedValuePath { get => (string)GetValue(SelectedValuePathProperty); set => SetValue(SelectedValuePathProperty,value); }
		public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty,value); }

		///<summary>Raised with the item chosen, as ItemSelectedCommand runs.</summary>
		public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

		public ODPicker() {
			//Items given anew (the picker's bindings applied again) drop the selection as they are cleared: the value selects its item once it is added.
			((System.Collections.Specialized.INotifyCollectionChanged)Items).CollectionChanged+=(sender,e) => {
				if(SelectedIndex==-1 && SelectedValue!=null) {
					SelectByValue();
				}
			};
			SelectedIndexChanged+=(sender,e) => {
				object item=SelectedItem;
				if(item!=null) {
					//A picker given a value (bound) follows the item chosen.
					if(IsSet(SelectedValueProperty)) {
						SelectedValue=ValueOf(item);
					}
					ItemSelected?.Invoke(this,new SelectedItemChangedEventArgs(item,SelectedIndex));
				}
				if(item!=null && ItemSelectedCommand?.CanExecute(item)==true) {
					ItemSelectedCommand.Execute(item);
				}
			};
		}

		private object ValueOf(object item) {
			return string.IsNullOrEmpty(SelectedValuePath) ? item : item.GetType().GetProperty(SelectedValuePath).GetValue(item);
		}

		///<summary>Selects the first item whose value holds the same values as SelectedValue (none for a value that no item has), unless the item
		///selected has them.</summary>
		private void SelectByValue() {
			if(ItemsSource==null || (SelectedItem!=null && ValueOf(SelectedItem).IsEqual(SelectedValue))) {
				return;
			}
			int index=ItemsSource.Cast<object>().ToList().FindIndex(x => ValueOf(x).IsEqual(SelectedValue));
			//An item not yet among the picker's Items (being added) is selected once it is.
			if(index<Items.Count) {
				SelectedIndex=index;
			}
		}

		private void SetDisplayBinding() {
			ItemDisplayBinding=new Binding(string.IsNullOrEmpty(DisplayMemberPath) ? "." : DisplayMemberPath,converter:DisplayMemberConverter);
		}
	}
}
