/*
 * Exposes commands from the appointment list control as bindable properties, so a bound view model
 * can be told about touch down, move and up events, asked to show a light-signal dialog, or asked
 * to refresh the list. The constructor loads the XAML layout and then may adjust the hour height
 * used by the appointment height converter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using Xamarin.Essentials;
using WeldaNex.FormulaHelper;
using WeldaNex.WebTypes.Appointment;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentListView : ContentViewBase
	{
		public AppointmentListView()
		{
			// The layout has to be loaded first, because the converter it names can only be
			// adjusted after that.
			InitializeComponent();
			// Only medical practices change the hour height; otherwise the converter keeps
			// whatever value it already had.
			if(AppModel.PracticeIsMedical)
				AppointmentHeightConverter.HourHeight = 85;
			
		}

		/// <summary>
		/// Setting one-way binding here matches the usual default, so values flow from the view
		/// model into the control.
		/// </summary>
		public static readonly BindableProperty ShowLightAppointmentDialogCommandProperty = BindableProperty.Create(
			nameof(ShowLightAppointmentDialogCommand), typeof(Command<LightSignalWithId>), typeof(AppointmentListView),defaultBindingMode:BindingMode.OneWay);
		public Command<LightSignalWithId> ShowLightAppointmentDialogCommand {
			get { return (Command<LightSignalWithId>)GetValue(ShowLightAppointmentDialogCommandProperty); }
			set { SetValue(ShowLightAppointmentDialogCommandProperty, value); }
		}

		/// <summary>
		/// No default value is given, so each getter returns null until a command is bound.
		/// </summary>
		public static readonly BindableProperty TouchDownHandlerCommandProperty = BindableProperty.Create(
			nameof(TouchDownHandlerCommand), typeof(Command<double>), typeof(AppointmentListView));
		public Command<double> TouchDownHandlerCommand {
			get { return (Command<double>)GetValue(TouchDownHandlerCommandProperty); }
			set { SetValue(TouchDownHandlerCommandProperty, value); }
		}

		public static readonly BindableProperty TouchMoveHandlerCommandProperty = BindableProperty.Create(
			nameof(TouchMoveHandlerCommand), typeof(Command<double>), typeof(AppointmentListView));
		public Command<double> TouchMoveHandlerCommand {
			get { return (Command<double>)GetValue(TouchMoveHandlerCommandProperty); }
			set { SetValue(TouchMoveHandlerCommandProperty, value); }
		}

		public static readonly BindableProperty TouchUpHandlerCommandProperty = BindableProperty.Create(
			nameof(TouchUpHandlerCommand), typeof(Command<double>), typeof(AppointmentListView));
		public Command<double> TouchUpHandlerCommand {
			get { return (Command<double>)GetValue(TouchUpHandlerCommandProperty); }
			set { SetValue(TouchUpHandlerCommandProperty, value); }
		}

		public static readonly BindableProperty RefreshAppointmentListCommandProperty =
			BindableProperty.Create(nameof(RefreshAppointmentListCommand), typeof(Command), typeof(AppointmentListView));
		public Command RefreshAppointmentListCommand {
			get { return (Command)GetValue(RefreshAppointmentListCommandProperty); }
			set { SetValue(RefreshAppointmentListCommandProperty, value); }
		}
	}

}
