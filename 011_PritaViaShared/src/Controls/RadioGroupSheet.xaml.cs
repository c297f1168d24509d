/*
 * Shows a header and a list of radio-style options in a sheet, where selecting one option clears
 * the others. Setting ListRadioButtons links each option back to the sheet through its Parent
 * field. That link lets an option's ClickCommand clear the group through DeselectAllButtons, then
 * select itself only if it was not already selected. It then re-validates the group's radio
 * behaviors. Clicking an already selected option therefore leaves no option selected.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RadioGroupSheet : SheetViewBase
	{
		public static readonly BindableProperty HeaderProperty = 
			BindableProperty.Create("Header", typeof(string), typeof(RadioGroupSheet), null, propertyChanged: HeaderPropertyChanged);

		public string Header {
			get => GetValue(HeaderProperty)?.ToString();
			set => SetValue(HeaderProperty, value); 
		}

		public static readonly BindableProperty ListRadioButtonsProperty =
			BindableProperty.Create("ListRadioButtons", typeof(List<OdRadioButton>), typeof(RadioGroupSheet), null, propertyChanged: ListRadioButtonsPropertyChanged);

		public List<OdRadioButton> ListRadioButtons {
			get => (List<OdRadioButton>)GetValue(ListRadioButtonsProperty);
			set => SetValue(ListRadioButtonsProperty, value); 
		}

		public RadioGroupSheet()
		{
			InitializeComponent();
		}

		public void DeselectAllButtons()
        {
			// Does nothing when no list is set; each option switched from true to false gets
			// WasSelected true through IsSelectedPropertyChanged.
			ListRadioButtons?.ForEach(x => x.IsSelected = false);
		}

#region PROPERTY CHANGED
		static void HeaderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var cur = bindable as RadioGroupSheet;
			cur.Header = newValue?.ToString();
		}

		static void ListRadioButtonsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var cur = bindable as RadioGroupSheet;
			cur.ListRadioButtons = (List<OdRadioButton>)newValue;

			cur.ListRadioButtons?.ForEach(x =>
			{
				// Each option keeps this sheet as Parent so its ClickCommand can clear the whole
				// group and reach the group validator.
				x.Parent = cur;
			});
		}
#endregion

		public class OdRadioButton : ExtendedBindableObject
        {
			public static readonly BindableProperty NameProperty =
				BindableProperty.Create("Name", typeof(string), typeof(OdRadioButton), null, propertyChanged: NamePropertyChanged);

			public string Name
			{
				get => GetValue(NameProperty)?.ToString();
				set => SetValue(NameProperty, value);
			}

			public static readonly BindableProperty IsSelectedProperty =
				BindableProperty.Create("IsSelected", typeof(bool), typeof(OdRadioButton), null, propertyChanged: IsSelectedPropertyChanged);

			public bool IsSelected
			{
				get => (bool)GetValue(IsSelectedProperty);
				set => SetValue(IsSelectedProperty, value);
			}

			public bool WasSelected { get; set; }

			public RadioGroupSheet Parent;

			public IAsyncCommand ClickCommand => SetCommand(
				() => ClickCommand, () =>
				{
					// IsSelected must be read before DeselectAllButtons, which sets every
					// IsSelected false.
					bool wasSelected = IsSelected;
					Parent?.DeselectAllButtons();
					if(!wasSelected)
                    {
						IsSelected = true;
						WasSelected = true;
					}

					// Only behaviors that include a RadioGroupValidator, have DoValidate set and
					// whose view is visible are validated again, after the selection has changed.
					Parent?.GroupValidator?.ListBehaviorsInGroup?.Where(x => x.ListValidators.Any(y => y is RadioGroupValidator) && x.DoValidate && x.IsViewVisible)?.ToList()?.ForEach(x =>
					{
						x.Validate();
					});
				});

#region PROPERTY CHANGED
			static void NamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
			{
				var cur = bindable as OdRadioButton;
				cur.Name = newValue?.ToString();
			}

			static void IsSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
			{
				if (bindable is OdRadioButton rb)
				{
					rb.IsSelected = (bool)newValue;
					rb.WasSelected = (bool)oldValue;
				}

			}
#endregion
		}
	}
}
