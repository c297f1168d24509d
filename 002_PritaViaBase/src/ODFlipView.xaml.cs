/*
 * A Xamarin.Forms content view with a top and a bottom child that keeps an IsViewStacked flag in
 * step with the page orientation from PageBase.IsPortrait. The flag follows portrait directly, or
 * is reversed when IsInverse is set. On every size change the handler checks whether the flag
 * disagrees with the current orientation. When it does, the handler updates the flag, swaps each
 * child's horizontal and vertical layout options, and raises OnFlip.
 */
using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace PritaVia.Base
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ODFlipView : ContentViewBase
	{
		#region Properties
		/// <summary>
		/// Defaults to true, so a view first sized in landscape with IsInverse false flips on its
		/// first size change.
		/// </summary>
		public static BindableProperty IsViewStackedProperty = BindableProperty.Create("IsViewStacked", typeof(bool),
			typeof(ODFlipView), true, propertyChanged: null, propertyChanging: null, validateValue: null,
			defaultBindingMode: BindingMode.OneWay, coerceValue: null, defaultValueCreator: null);
		public bool IsViewStacked
		{
			get { return (bool)GetValue(IsViewStackedProperty); }
			set { SetValue(IsViewStackedProperty, value); }
		}


		public static BindableProperty DoShowSeparatorProperty = BindableProperty.Create("DoShowSeparator", typeof(bool),
			typeof(ODFlipView), true, propertyChanged: null, propertyChanging: null, validateValue: null,
			defaultBindingMode: BindingMode.OneWay, coerceValue: null, defaultValueCreator: null);
		public bool DoShowSeparator
		{
			get { return (bool)GetValue(DoShowSeparatorProperty); }
			set { SetValue(DoShowSeparatorProperty, value); }
		}


		public static BindableProperty ViewTopProperty = BindableProperty.Create("ViewTop", typeof(View),
			typeof(ODFlipView), null, propertyChanged: null, propertyChanging: null, validateValue: null,
			defaultBindingMode: BindingMode.OneWay, coerceValue: null, defaultValueCreator: null);
		public View ViewTop
		{
			get { return (View)GetValue(ViewTopProperty); }
			set { SetValue(ViewTopProperty, value); }
		}


		public static BindableProperty ViewBottomProperty = BindableProperty.Create("ViewBottom", typeof(View),
			typeof(ODFlipView), null, propertyChanged: null, propertyChanging: null, validateValue: null,
			defaultBindingMode: BindingMode.OneWay, coerceValue: null, defaultValueCreator: null);
		public View ViewBottom
		{
			get { return (View)GetValue(ViewBottomProperty); }
			set { SetValue(ViewBottomProperty, value); }
		}


		/// <summary>
		/// When true, the expected state is reversed: stacked in landscape, side by side in
		/// portrait.
		/// </summary>
		public static BindableProperty IsInverseProperty = BindableProperty.Create("IsInverse", typeof(bool),
			typeof(ODFlipView), false, propertyChanged: null, propertyChanging: null, validateValue: null,
			defaultBindingMode: BindingMode.OneWay, coerceValue: null, defaultValueCreator: null);
		public bool IsInverse
		{
			get { return (bool)GetValue(IsInverseProperty); }
			set { SetValue(IsInverseProperty, value); }
		}


		/// <summary>
		/// Receives the IsInverse value, not the new IsViewStacked value.
		/// </summary>
		public Action<bool> OnFlip = null;
		#endregion //Properties


		public ODFlipView()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Acts only when the flag disagrees with the orientation, so repeated size events in one
		/// orientation change nothing.
		/// </summary>
		private void ODFlipView_SizeChanged(object sender, EventArgs e)
		{
			bool isInverse = IsInverse;
			// Example: IsInverse false, IsViewStacked true, landscape (IsPortrait false): true !=
			// false, so the view flips and IsViewStacked becomes false.
			if ((!isInverse && IsViewStacked != PageBase.IsPortrait) || (isInverse && IsViewStacked == PageBase.IsPortrait))
			{
				if (isInverse)
					IsViewStacked = !PageBase.IsPortrait;
				else if (!isInverse)
					IsViewStacked = PageBase.IsPortrait;

				// Options are swapped, not set, so each flip toggles them, and the children's
				// initial options must match the initial IsViewStacked.
				if (ViewTop != null)
				{
					LayoutOptions tempLO = ViewTop.HorizontalOptions;
					ViewTop.HorizontalOptions = ViewTop.VerticalOptions;
					ViewTop.VerticalOptions = tempLO;
				}

				if (ViewBottom != null)
				{
					LayoutOptions tempLO = ViewBottom.HorizontalOptions;
					ViewBottom.HorizontalOptions = ViewBottom.VerticalOptions;
					ViewBottom.VerticalOptions = tempLO;
				}

				OnFlip?.Invoke(isInverse);
			}
		}
	}
}
