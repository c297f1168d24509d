/*
 * A sheet of radio options under a header, where taps keep at most one option selected. Assigning
 * the option list points each option's Parent at the sheet, so an option's click command can clear
 * its siblings through DeselectAllButtons before selecting itself, while tapping the selected
 * option just clears it. After each tap, the parent's GroupValidator re-runs every enabled,
 * visible behavior that holds a RadioGroupValidator.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RadioGroupSheet : SheetViewBase
	{
		public string Header
		{
			get => GetValue(HeaderProperty).ToString();
			set => SetValue(HeaderProperty, value);
		}

		public List<OdRadioButton> ListRadioButtons
		{
			get => (List<OdRadioButton>)GetValue(ListRadioButtonsProperty);
			set => SetValue(ListRadioButtonsProperty, value);
		}

		public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
			propertyName: nameof(Header),
			returnType: typeof(string),
			declaringType: typeof(RadioGroupSheet),
			defaultValue: null,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: HeaderPropertyChanged);

		public static readonly BindableProperty ListRadioButtonsProperty = BindableProperty.Create(
			propertyName: nameof(ListRadioButtons),
			returnType: typeof(List<OdRadioButton>),
			declaringType: typeof(RadioGroupSheet),
			defaultValue: null,
			defaultBindingMode: BindingMode.OneWay,
			propertyChanged: ListRadioButtonsPropertyChanged);

		/// <summary>
		/// Without a Parent, a tap neither clears siblings nor triggers validation, and tapping a
		/// selected option leaves it selected.
		/// </summary>
		public class OdRadioButton : ExtendedBindableObject
		{
			public static readonly BindableProperty NameProperty = BindableProperty.Create(
				propertyName: nameof(Name),
				returnType: typeof(string),
				declaringType: typeof(OdRadioButton),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay,
				propertyChanged: NamePropertyChanged);

			public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(
				propertyName: nameof(IsSelected),
				returnType: typeof(bool),
				declaringType: typeof(OdRadioButton),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay,
				propertyChanged: IsSelectedPropertyChanged);

			public RadioGroupSheet Parent;

			public string Name
			{
				get => GetValue(NameProperty).ToString();
				set => SetValue(NameProperty, value);
			}

			public bool IsSelected
			{
				get => (bool)GetValue(IsSelectedProperty);
				set => SetValue(IsSelectedProperty, value);
			}

			/// <summary>
			/// IsSelectedPropertyChanged keeps this in step with IsSelected.
			/// </summary>
			public bool WasSelected { get; set; }

			public IAsyncCommand ClickCommand => SetCommand(() => ClickCommand, () =>
			{
				// The snapshot must come first, because DeselectAllButtons also resets WasSelected
				// on this option. Example: A selected, tap A gives true, so everything clears and
				// A stays off; tap B gives false, so A clears and B turns on.
				var curSelection = WasSelected;
				Parent?.DeselectAllButtons();
				if (!curSelection)
				{
					IsSelected = true;
					WasSelected = true;
				}
				// This runs after the selection changes, so the validators see the new state.
				Parent?.GroupValidator?.ListBehaviorsInGroup?
					.Where(x => x.ListValidators.Any(y => y is RadioGroupValidator)
						&& x.DoValidate
						&& x.IsViewVisible)?.ToList()?.ForEach(x => x.Validate());
			});


			private static void NamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
			{
				var curObject = (OdRadioButton)bindable;
				curObject.Name = newValue.ToString();
			}

			private static void IsSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
			{
				if (bindable is OdRadioButton curObject)
				{
					curObject.IsSelected = (bool)newValue;
					// Mirror the selection here because ClickCommand reads it to decide
					// whether a tap selects or clears.
					curObject.WasSelected = (bool)newValue;
				}
			}
		}

		public RadioGroupSheet()
		{
			InitializeComponent();
		}

		public void DeselectAllButtons()
		{
			// Only options that change from true raise IsSelectedPropertyChanged, which clears
			// their WasSelected too.
			ListRadioButtons?.ForEach(x => x.IsSelected = false);
		}

		private static void HeaderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var curGrid = (RadioGroupSheet)bindable;
			curGrid.Header = newValue?.ToString();
		}

		private static void ListRadioButtonsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var radioGroupCur = (RadioGroupSheet)bindable;
			// Setting the same value again raises no further change, so this does not recurse.
			radioGroupCur.ListRadioButtons = (List<OdRadioButton>)newValue;
			// Only options in the list when it is assigned get linked. Adding to that same list
			// later raises no change.
			radioGroupCur.ListRadioButtons?.ForEach(x => x.Parent = radioGroupCur);
		}
	}
}
