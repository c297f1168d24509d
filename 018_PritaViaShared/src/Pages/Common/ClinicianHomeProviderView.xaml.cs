/*
 * Dashboard view for a clinician's home screen. Its XAML is compiled at build time. The class
 * exposes bindable properties that a parent page or view model fills in. These carry the async
 * commands behind refresh, settings, log out, appointments, eRx and reports buttons, plus the
 * provider name, the last refresh time and radial goal-graph data. The view only holds these
 * values for its XAML to bind to and has no logic of its own beyond building its layout.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls.Graphs;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClinicianHomeProviderView : ContentViewBase
    {
        /// <summary>
        /// Command properties default to null and are one-way, so the view never creates a command
        /// itself. Until the owner binds one, a control using it has nothing to run.
        /// </summary>
        public static readonly BindableProperty RefreshDashboardDataCommandProperty = BindableProperty.Create("RefreshDashboardDataCommand", typeof(IAsyncCommand), typeof(ClinicianHomeProviderView), null, BindingMode.OneWay);
        public IAsyncCommand RefreshDashboardDataCommand
        {
            get => (IAsyncCommand)GetValue(RefreshDashboardDataCommandProperty);
            set => SetValue(RefreshDashboardDataCommandProperty, value);
        }
        public static readonly BindableProperty SettingsButtonCommandProperty = BindableProperty.Create("SettingsButtonCommand", typeof(IAsyncCommand), typeof(ClinicianHomeProviderView), null, BindingMode.OneWay);
        public IAsyncCommand SettingsButtonCommand
        {
            get => (IAsyncCommand)GetValue(SettingsButtonCommandProperty);
            set => SetValue(SettingsButtonCommandProperty, value);
        }
        public static readonly BindableProperty LogOutButtonCommandProperty = BindableProperty.Create("LogOutButtonCommand", typeof(IAsyncCommand), typeof(ClinicianHomeProviderView), null, BindingMode.OneWay);
        public IAsyncCommand LogOutButtonCommand
        {
            get => (IAsyncCommand)GetValue(LogOutButtonCommandProperty);
            set => SetValue(LogOutButtonCommandProperty, value);
        }
        public static readonly BindableProperty OpenAppointmentsCommandProperty = BindableProperty.Create("OpenAppointmentsCommand", typeof(IAsyncCommand), typeof(ClinicianHomeProviderView), null, BindingMode.OneWay);
        public IAsyncCommand OpenAppointmentsCommand
        {
            get => (IAsyncCommand)GetValue(OpenAppointmentsCommandProperty);
            set => SetValue(OpenAppointmentsCommandProperty, value);
        }
        public static readonly BindableProperty ErxButtonCommandProperty = BindableProperty.Create("ErxButtonCommand", typeof(IAsyncCommand), typeof(ClinicianHomeProviderView), null, BindingMode.OneWay);
        public IAsyncCommand ErxButtonCommand
        {
            get => (IAsyncCommand)GetValue(ErxButtonCommandProperty);
            set => SetValue(ErxButtonCommandProperty, value);
        }
        /// <summary>
        /// Unlike the commands, this property is two-way, so a change made on the view side is
        /// written back to the bound source.
        /// </summary>
        public static readonly BindableProperty ProviderNameProperty = BindableProperty.Create("ProviderName", typeof(string), typeof(ClinicianHomeProviderView), "", BindingMode.TwoWay);
        public string ProviderName
        {
            get => (string)GetValue(ProviderNameProperty);
            set => SetValue(ProviderNameProperty, value);
        }
        /// <summary>
        /// Recomputed on every read from today's date, using the current culture's full month name
        /// (for example "March"). It is not backed by a bindable property.
        /// </summary>
        public string CurrentMonth => DateTime.Today.ToString("MMMM");
        public static readonly BindableProperty ReportsButtonCommandProperty = BindableProperty.Create("ReportsButtonCommand", typeof(IAsyncCommand), typeof(ClinicianHomeProviderView), null, BindingMode.OneWay);
        public IAsyncCommand ReportsButtonCommand
        {
            get => (IAsyncCommand)GetValue(ReportsButtonCommandProperty);
            set => SetValue(ReportsButtonCommandProperty, value);
        }
        public static readonly BindableProperty DateLastRefreshedProperty = BindableProperty.Create("DateLastRefreshed", typeof(DateTime), typeof(ClinicianHomeProviderView), null, BindingMode.OneWay);
        public DateTime DateLastRefreshed
        {
            get => (DateTime)GetValue(DateLastRefreshedProperty);
            set => SetValue(DateLastRefreshedProperty, value);
        }
        /// <summary>
        /// Change notification fires only when a different list instance is assigned. Adding to or
        /// removing from the same List&lt;T&gt; is not observed, so the owner must set a new list
        /// to update the graphs.
        /// </summary>
        public static readonly BindableProperty ListProviderGoalDataProperty = BindableProperty.Create("ListProviderGoalData", typeof(List<RadialGraphDataObject>), typeof(ClinicianHomeProviderView), null, BindingMode.OneWay);
        public List<RadialGraphDataObject> ListProviderGoalData
        {
            get => (List<RadialGraphDataObject>)GetValue(ListProviderGoalDataProperty);
            set => SetValue(ListProviderGoalDataProperty, value);
        }
        /// <summary>
        /// InitializeComponent must run first so the XAML-defined elements and their bindings exist
        /// before the view is used.
        /// </summary>
        public ClinicianHomeProviderView()
        {
            InitializeComponent();
        }
    }
}
