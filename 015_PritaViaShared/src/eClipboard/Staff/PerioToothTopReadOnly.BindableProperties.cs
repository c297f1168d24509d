/*
 * Declares three bindable properties for the read-only top tooth view: frame width and height as
 * floats and a flag for showing labels, all bound one-way by default.
 */
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    public partial class PerioToothTopReadOnly : ContentViewBase
    {
		#region Bindable Properties
		/// <summary>
		/// Defaults to 20 when nothing sets or binds it.
		/// </summary>
		public static BindableProperty FrameWidthProperty = BindableProperty.Create
			(
				propertyName: "FrameWidth",
				returnType: typeof(float),
				declaringType: typeof(PerioToothTopReadOnly),
				defaultValue: 20f,
				defaultBindingMode: BindingMode.OneWay
			);

		/// <summary>
		/// Defaults to 30, so an unbound frame is 20 wide by 30 tall.
		/// </summary>
		public static BindableProperty FrameHeightProperty = BindableProperty.Create
			(
				propertyName: "FrameHeight",
				returnType: typeof(float),
				declaringType: typeof(PerioToothTopReadOnly),
				defaultValue: 30f,
				defaultBindingMode: BindingMode.OneWay
			);

		/// <summary>
		/// Labels stay hidden unless a binding or setter turns this on.
		/// </summary>
		public static BindableProperty DoShowLabelsProperty = BindableProperty.Create
			(
				propertyName: "DoShowLabels",
				returnType: typeof(bool),
				declaringType: typeof(PerioToothTopReadOnly),
				defaultValue: false,
				defaultBindingMode: BindingMode.OneWay
			);
		#endregion
	}
}
