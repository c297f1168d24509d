/*
 * Holds a header and a list of radio-button models for one sheet. Assigning the list makes the
 * sheet each button's Parent, so a button's ClickCommand can clear every sibling through
 * DeselectAllButtons and then select itself only if it was not already selected, which lets a
 * second click turn it off. After each click, the group's validation runs on behaviors that carry
 * a RadioGroupValidator.
 */
using PritaVia.Base;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RadioGroupSheet : SheetViewBase {
		public static readonly BindableProperty HeaderProperty =
			BindableProperty.Create(
				propertyName: "Header",
				returnType: typeof(string),
				declaringType: typeof(RadioGroupSheet),
				defaultValue: null,
				propertyChanged: HeaderPropertyChanged
				);

		public static readonly BindableProperty ListRadioButtonsProperty =
			BindableProperty.Create(
				propertyName: "ListRadioButtons",
				returnType: typeof(List<OdRadioButton>),
				declaringType: typeof(RadioGroupSheet),
				defaultValue: null,
				propertyChanged: ListRadioButtonsPropertyChanged
				);

		public string Header {
			get { return GetValue( HeaderProperty )?.ToString(); }
			set { SetValue( HeaderProperty, value ); }
		}

		public List<OdRadioButton> ListRadioButtons {
			get { return (List<OdRadioButton>)GetValue( ListRadioButtonsProperty ); }
			set { SetValue( ListRadioButtonsProperty, value ); }
		}

		public RadioGroupSheet() {
			InitializeComponent();
		}

		/// <summary>
		/// Sets IsSelected to false on every button in the list, and does nothing when no list is
		/// set.
		/// </summary>
		public void DeselectAllButtons() {
			ListRadioButtons?.ForEach( x => x.IsSelected = false );
		}

		private static void HeaderPropertyChanged( BindableObject bindable, object oldValue, object newValue ) {
			( bindable as RadioGroupSheet ).Header = newValue.ToString();
		}

		/// <summary>
		/// Links each new button back to this sheet; ClickCommand reaches its siblings and the
		/// validator only through that Parent.
		/// </summary>
		private static void ListRadioButtonsPropertyChanged( BindableObject bindable, object oldValue, object newValue ) {
			var radioGroupCur = (RadioGroupSheet)bindable;
			radioGroupCur.ListRadioButtons = (List<OdRadioButton>)newValue;
			radioGroupCur.ListRadioButtons?.ForEach(x=> { x.Parent = radioGroupCur; });
		}

		public class OdRadioButton : ExtendedBindableObject {		
			public static readonly BindableProperty NameProperty =
				BindableProperty.Create(
					propertyName: "Name",
					returnType: typeof(string),
					declaringType: typeof(OdRadioButton),
					defaultValue: null,
					propertyChanged: NamePropertyChanged
					);

			public static readonly BindableProperty IsSelectedProperty =
				BindableProperty.Create(
					propertyName: "IsSelected",
					returnType: typeof(bool),
					declaringType: typeof(OdRadioButton),
					defaultValue: null,
					propertyChanged: IsSelectedPropertyChanged
					);

			public string Name {
				get { return GetValue( NameProperty )?.ToString(); }
				set { SetValue( NameProperty, value ); }
			}

			public bool IsSelected {
				get {
					return (bool)GetValue( IsSelectedProperty );
				}
				set {
					SetValue( IsSelectedProperty, value );
				}
			}

			/// <summary>
			/// Holds the value IsSelected had before its latest change, recorded in
			/// IsSelectedPropertyChanged; ClickCommand also sets it to true when it selects the
			/// button.
			/// </summary>
			public bool WasSelected {
				get;
				set;
			}

			private static void NamePropertyChanged( BindableObject bindable, object oldValue, object newValue ) {
				( bindable as OdRadioButton ).Name = newValue.ToString();
			}

			private static void IsSelectedPropertyChanged( BindableObject bindable, object oldValue, object newValue ) {
				var odRadioButtonCur = (bindable as OdRadioButton);
				if( odRadioButtonCur!=null) {
					odRadioButtonCur.IsSelected = (bool)newValue;
					// Keeps the prior state.
					odRadioButtonCur.WasSelected = (bool)oldValue;
				}
			}

			/// <summary>
			/// If A is selected and B is clicked, both are cleared and then B is selected. If B is
			/// clicked again, it was already selected, so it stays cleared and the group has no
			/// selection.
			/// </summary>
			public IAsyncCommand ClickCommand {
				get {
					return SetCommand( () => ClickCommand, () => {
						// Read before deselecting, because DeselectAllButtons changes IsSelected.
						bool wasSelectedBeforeDeselect = IsSelected;
						Parent?.DeselectAllButtons();
						if(!wasSelectedBeforeDeselect) {
							IsSelected = true;
							WasSelected = true;
						}
						// Validates only behaviors that have a RadioGroupValidator, have
						// DoValidate set and have a visible view; with no Parent or no validator,
						// this step is skipped.
						Parent?.GroupValidator?.ListBehaviorsInGroup?.Where(x=>x.ListValidators.Any(y=>y is RadioGroupValidator) && x.DoValidate && x.IsViewVisible)?.ToList()?.ForEach(x=> {
							x.Validate();
						});
					} );
				}
			}

			/// <summary>
			/// Set when the button is placed in a sheet's list; while it is null, a click changes
			/// only this button.
			/// </summary>
			public RadioGroupSheet Parent;
		}
	}
}
