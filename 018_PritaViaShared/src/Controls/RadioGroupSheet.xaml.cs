/*
 * A bottom-sheet control shows a header and a list of buttons that act as a radio group. Assigning
 * ListRadioButtons sets each button's Parent to the sheet. A click then clears every button in the
 * group, selects the clicked one unless it was already on, and re-runs the matching validators of
 * the sheet's GroupValidator. Clicking a selected button therefore turns the whole group off.
 * Without a Parent, a click only selects an unselected button.
 */
namespace PritaVia.Shared.Controls{
	using PritaVia.Base;
	using System.Collections.Generic;
	using System.Linq;
	using Xamarin.Forms;
	using static PritaVia.Shared.Controls.RadioGroupSheet;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Linq;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;


	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RadioGroupSheet : SheetViewBase {
		/// <summary>
		/// Changing the header fires HeaderPropertyChanged, which writes the new value back through
		/// Header.
		/// </summary>
		public static readonly BindableProperty HeaderProperty =
						BindableProperty.Create(nameof(Header),
							typeof(string), typeof(RadioGroupSheet), defaultBindingMode: BindingMode.OneWay, propertyChanged: HeaderPropertyChanged);
		public string Header {
			get { return GetValue(HeaderProperty).ToString(); }
			set { SetValue(HeaderProperty, value); }
		}

		public static readonly BindableProperty ListRadioButtonsProperty =
				BindableProperty.Create(nameof(ListRadioButtons),
					typeof(List<OdRadioButton>), typeof(RadioGroupSheet), defaultBindingMode: BindingMode.OneWay, propertyChanged: ListRadioButtonsPropertyChanged);
		public List<OdRadioButton> ListRadioButtons {
			get { return (List<OdRadioButton>)GetValue(ListRadioButtonsProperty); }
			set { SetValue(ListRadioButtonsProperty, value); }
		}

		public RadioGroupSheet() {
			InitializeComponent();
		}

		/// <summary>
		/// One option in the group; it reaches its group only through Parent.
		/// </summary>
		public class OdRadioButton : ExtendedBindableObject {
			public static readonly BindableProperty NameProperty =
									BindableProperty.Create(nameof(Name),
										typeof(string), typeof(OdRadioButton), defaultBindingMode: BindingMode.OneWay, propertyChanged: NamePropertyChanged);
			public string Name {
				get { return GetValue(NameProperty).ToString(); }
				set { SetValue(NameProperty, value); }
			}

			public static readonly BindableProperty IsSelectedProperty =
					BindableProperty.Create(nameof(IsSelected),
						typeof(bool), typeof(OdRadioButton), defaultBindingMode: BindingMode.OneWay, propertyChanged: IsSelectedPropertyChanged);
			public bool IsSelected {
				get { return (bool)GetValue(IsSelectedProperty); }
				set { SetValue(IsSelectedProperty, value); }
			}

			/// <summary>
			/// Set from the old value on each IsSelected change, then set to true by a click that
			/// selects the button.
			/// </summary>
			public bool WasSelected { get; set; }

			/// <summary>
			/// Trace: with A on, clicking B turns A and B off, then B on. Clicking A again turns A
			/// off and leaves nothing selected.
			/// </summary>
			private void OdRadioButtonOnClickMethod() {
				// Read before deselecting: DeselectAllButtons sets the chosen button's IsSelected
				// to false.
				var wasSelect = IsSelected;
				Parent?.DeselectAllButtons();
				if(!wasSelect) {
					IsSelected = true;
					WasSelected = true;
				}
				// Only behaviors that hold a RadioGroupValidator, have DoValidate set and are
				// visible are validated again.
				Parent?.GroupValidator?.ListBehaviorsInGroup?.Where(x => x.ListValidators.Any(y => y is RadioGroupValidator)
							&& x.DoValidate && x.IsViewVisible)
					?.ToList()?.ForEach(x => x.Validate());
			}

			public IAsyncCommand ClickCommand => SetCommand(() => ClickCommand, OdRadioButtonOnClickMethod);

			/// <summary>
			/// Assigned by ListRadioButtonsPropertyChanged; while it is null, clicks skip
			/// deselection and validation.
			/// </summary>
			public RadioGroupSheet Parent;

			public OdRadioButton() {
			}

			private static void NamePropertyChanged(BindableObject bindable, object oldValue, object newValue) {
				var odRadio = bindable as OdRadioButton;
				odRadio.Name = newValue.ToString();
			}

			private static void IsSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
				var odRadio = bindable as OdRadioButton;
				if(odRadio!=null) {
					odRadio.IsSelected = (bool)newValue;
					// Keeps the previous value.
					odRadio.WasSelected = (bool)oldValue;
				}
			}
		}

		/// <summary>
		/// Does nothing when the list is null. Each assignment goes through
		/// IsSelectedPropertyChanged, so WasSelected records the state before clearing.
		/// </summary>
		public void DeselectAllButtons() {
			ListRadioButtons?.ForEach(x => x.IsSelected = false);
		}

		private static void HeaderPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			var c = (bindable as RadioGroupSheet);
			c.Header = newValue.ToString();
		}

		/// <summary>
		/// Events for manual list selection.
		/// </summary>
		private static void ListRadioButtonsPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
			// Each button in the new list gets this sheet as Parent; a null list links nothing.
			var radioGroupCur = (bindable as RadioGroupSheet);
			radioGroupCur.ListRadioButtons = (List<OdRadioButton>)newValue;
			radioGroupCur.ListRadioButtons?.ForEach(x => x.Parent = radioGroupCur); ;
		}
	}
}
