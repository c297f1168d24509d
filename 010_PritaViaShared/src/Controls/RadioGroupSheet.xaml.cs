/*
 * A sheet control that shows a header and a list of radio buttons acting as one exclusive group.
 * Setting the list gives each button a back reference to the sheet. Clicking a button clears every
 * button in the group, then selects the clicked one unless it was already selected. After each
 * click, matching behaviors in the sheet's group validator are validated again.
 */
using PritaVia.Base;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RadioGroupSheet : SheetViewBase
	{

		public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(string), typeof(RadioGroupSheet), null, BindingMode.OneWay, null, HeaderPropertyChanged);
		public string Header
		{
			get { return GetValue(HeaderProperty).ToString(); }
			set { SetValue(HeaderProperty, value); }
		}
		private static void HeaderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			(bindable as RadioGroupSheet).Header = newValue.ToString();
		}


		public static readonly BindableProperty ListRadioButtonsProperty = BindableProperty.Create(nameof(ListRadioButtons), typeof(List<OdRadioButton>), typeof(RadioGroupSheet), null, BindingMode.OneWay, null, ListRadioButtonsPropertyChanged);
		public List<OdRadioButton> ListRadioButtons
		{
			get { return (List<OdRadioButton>)GetValue(ListRadioButtonsProperty); }
			set { SetValue(ListRadioButtonsProperty, value); }
		}

		private static void ListRadioButtonsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var radioGroupCur = bindable as RadioGroupSheet;
			radioGroupCur.ListRadioButtons = (List<OdRadioButton>)newValue;

			// Without this Parent, ClickCommand could not clear the other buttons or reach the
			// validator. Buttons in a replaced list keep their old Parent.
			radioGroupCur.ListRadioButtons?.ForEach(x => x.Parent = radioGroupCur);
		}

		/// <summary>
		/// One selectable entry in the sheet, holding a name, its current selection and the
		/// selection it had before the last change.
		/// </summary>
		public class OdRadioButton : ExtendedBindableObject
		{
			public static readonly BindableProperty NameProperty = BindableProperty.Create(nameof(Name), typeof(string), typeof(OdRadioButton), null, BindingMode.OneWay, null, NamePropertyChanged);
			public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(OdRadioButton), null, BindingMode.OneWay, null, IsSelectedPropertyChanged);
			public RadioGroupSheet Parent;

			public string Name
			{
				get { return GetValue(NameProperty).ToString(); }
				set { SetValue(NameProperty, value); }
			}

			public bool IsSelected
			{
				get { return (bool)GetValue(IsSelectedProperty); }
				set { SetValue(IsSelectedProperty, value); }
			}
			public bool WasSelected { get; set; } = false;

			private static void NamePropertyChanged(BindableObject bindable, object oldValue, object newValue)
			{
				(bindable as OdRadioButton).Name = newValue.ToString();
			}

			private static void IsSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
			{
				var odRadioButton = bindable as OdRadioButton;

				if (odRadioButton != null)
				{
					odRadioButton.IsSelected = (bool)newValue;
					// WasSelected keeps the value IsSelected held before this change.
					odRadioButton.WasSelected = (bool)oldValue;
				}
			}

			public IAsyncCommand ClickCommand => SetCommand(() => ClickCommand, () =>
			{
				// Read IsSelected before clearing the group, because clearing sets it to false.
				bool wasSelected = IsSelected;

				Parent?.DeselectAllButtons();

				// Example: clicking a button that is already selected clears it through
				// DeselectAllButtons and leaves it cleared, so a second click leaves no button
				// selected.
				if (!wasSelected)
				{	// Select the current button if it was not selected
					IsSelected = true;
					// Setting IsSelected to true made the change handler store the old false in
					// WasSelected, so this line sets it back to true.
					WasSelected = true;
				}

				// This runs after the selection changes, so validation sees the new state. Only
				// behaviors that have a RadioGroupValidator, have DoValidate set and have a
				// visible view are validated.
				Parent?.GroupValidator?.ListBehaviorsInGroup?.Where(x => x.ListValidators.Any(y => y is RadioGroupValidator) && x.DoValidate && x.IsViewVisible)?.ToList()?.ForEach(x => x.Validate());
			});
		}

		public RadioGroupSheet()
		{

			InitializeComponent();
		}

		public void DeselectAllButtons()
		{
			// Each button that was selected goes through its change handler, which records true in
			// WasSelected.
			ListRadioButtons?.ForEach(x => x.IsSelected = false);
		}
	}
}
