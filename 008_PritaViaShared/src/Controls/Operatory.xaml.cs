/*
 * Declares a compiled XAML content view with a bindable hour height, defaulting to 70, presumably
 * used for laying out content per hour.
 */
using PritaVia.Base;
using PritaVia.Shared.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Operatory : ContentViewBase
	{
		/// <summary>
		/// Two-way binding by default, so a value set on the control also updates the bound source.
		/// </summary>
		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(nameof(HourHeight), typeof(Double), typeof(Operatory), 70.0, BindingMode.TwoWay);

		public Double HourHeight
		{
			get { return (Double)GetValue(HourHeightProperty); }
			set { SetValue(HourHeightProperty, value); }
		}

		public Operatory()
		{
			// Builds the child views defined in the XAML.
			InitializeComponent();
		}
	}
}
