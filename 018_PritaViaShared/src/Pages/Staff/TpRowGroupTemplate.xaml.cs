/*
 * A reusable content view that takes a list of TpRowX rows and a color through two bindable
 * properties, both two-way by default, so a parent page can bind and update them.
 */
using System.Collections.Generic;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TpRowGroupTemplate : ContentViewBase
	{
		#region p-fields
		/// <summary>
		/// The default list is built once when this static field initializes, so every instance
		/// that never gets TpRows set returns that same list object.
		/// </summary>
		public static new BindableProperty TpRowsProperty = BindableProperty.Create(
			propertyName: nameof(TpRows),
			returnType: typeof(List<TpRowX>),
			declaringType: typeof(TpRowGroupTemplate),
			defaultValue: new List<TpRowX>(),
			defaultBindingMode: BindingMode.TwoWay);
		public static new BindableProperty TpRowsColorProperty = BindableProperty.Create(
			propertyName: nameof(TpRowsColor),
			returnType: typeof(System.Drawing.Color),
			declaringType: typeof(TpRowGroupTemplate),
			defaultValue: System.Drawing.Color.Black,
			defaultBindingMode: BindingMode.TwoWay);
		#endregion

		#region Methods - Life Cycle
		public TpRowGroupTemplate()
		{
			// Builds the child elements declared in the XAML, which the XamlCompilation attribute
			// compiles ahead of time.
			InitializeComponent();
		}
		#endregion

		#region Properties
		public List<TpRowX> TpRows
		{
			get => (List<TpRowX>)GetValue(TpRowsProperty);
			set => SetValue(TpRowsProperty, value);
		}
		public System.Drawing.Color TpRowsColor
		{
			// Unboxes the stored value; an instance whose color was never set yields Black.
			get => (System.Drawing.Color)GetValue(TpRowsColorProperty);
			set => SetValue(TpRowsColorProperty, value);
		}
		#endregion
	}
}
