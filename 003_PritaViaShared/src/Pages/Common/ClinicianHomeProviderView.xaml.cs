/*
 * Code-behind for a compiled XAML clinician home panel with no logic of its own. A parent page
 * binds values into it: commands for the refresh, settings, log out, appointments, Erx and reports
 * actions, plus the provider's name, the last refresh time and the goal data for the radial
 * graphs. Each value is stored through a static BindableProperty, so it moves through
 * Xamarin.Forms bindings rather than plain fields, and the XAML markup reads it from there.
 */
using PritaVia.Base;
using PritaVia.Base.Controls;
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
        public ClinicianHomeProviderView()
        {
            // Builds the element tree from the XAML, so it must run before any element named in
            // the markup is used.
            InitializeComponent();
        }
        public IAsyncCommand RefreshDashboardDataCommand
        {
            get { return (IAsyncCommand)GetValue(RefreshDashboardDataCommandProperty); }
            set { SetValue(RefreshDashboardDataCommandProperty, value); }
        }
        /// <summary>
        /// Command properties default to null, so the XAML has nothing to run until a parent binds
        /// a command here.
        /// </summary>
        public static readonly BindableProperty RefreshDashboardDataCommandProperty =
            BindableProperty.Create(nameof(RefreshDashboardDataCommand), typeof(IAsyncCommand), typeof(ClinicianHomeProviderView), null);
        public IAsyncCommand SettingsButtonCommand
        {
            get { return (IAsyncCommand)GetValue(SettingsButtonCommandProperty); }
            set { SetValue(SettingsButtonCommandProperty, value); }
        }
        public static readonly BindableProperty SettingsButtonCommandProperty =
            BindableProperty.Create(nameof(SettingsButtonCommand), typeof(IAsyncCommand), typeof(ClinicianHomeProviderView), null);

        public IAsyncCommand LogOutButtonCommand
        {
            get { return (IAsyncCommand)GetValue(LogOutButtonCommandProperty); }
            set { SetValue(LogOutButtonCommandProperty, value); }
        }
        public static readonly BindableProperty LogOutButtonCommandProperty =
            BindableProperty.Create(nameof(LogOutButtonCommand), typeof(IAsyncCommand), typeof(ClinicianHomeProviderView), null);

        public IAsyncCommand OpenAppointmentsCommand
        {
            get { return (IAsyncCommand)GetValue(OpenAppointmentsCommandProperty); }
            set { SetValue(OpenAppointmentsCommandProperty, value); }
        }
        public static readonly BindableProperty OpenAppointmentsCommandProperty =
            BindableProperty.Create(nameof(OpenAppointmentsCommand), typeof(IAsyncCommand), typeof(ClinicianHomeProviderView), null);

        public IAsyncCommand ErxButtonCommand
        {
            get { return (IAsyncCommand)GetValue(ErxButtonCommandProperty); }
            set { SetValue(ErxButtonCommandProperty, value); }
        }
        public static readonly BindableProperty ErxButtonCommandProperty =
            BindableProperty.Create(nameof(ErxButtonCommand), typeof(IAsyncCommand), typeof(ClinicianHomeProviderView), null);

        public string ProviderName
        {
            get { return (string)GetValue(ProviderNameProperty); }
            set { SetValue(ProviderNameProperty, value); }
        }
        /// <summary>
        /// The default is an empty string rather than null, and the two-way mode means a change
        /// made through the view's bindings is also written back to the parent's source property.
        /// </summary>
        public static readonly BindableProperty ProviderNameProperty =
            BindableProperty.Create(nameof(ProviderName), typeof(string), typeof(ClinicianHomeProviderView), "", BindingMode.TwoWay);

        public IAsyncCommand ReportsButtonCommand
        {
            get { return (IAsyncCommand)GetValue(ReportsButtonCommandProperty); }
            set { SetValue(ReportsButtonCommandProperty, value); }
        }
        public static readonly BindableProperty ReportsButtonCommandProperty =
            BindableProperty.Create(nameof(ReportsButtonCommand), typeof(IAsyncCommand), typeof(ClinicianHomeProviderView), null);

        public DateTime DateLastRefreshed
        {
            get { return (DateTime)GetValue(DateLastRefreshedProperty); }
            set { SetValue(DateLastRefreshedProperty, value); }
        }
        public static readonly BindableProperty DateLastRefreshedProperty =
            BindableProperty.Create(nameof(DateLastRefreshed), typeof(DateTime), typeof(ClinicianHomeProviderView), null);

        /// <summary>
        /// Adding items to the same List instance raises no change, because List&lt;T&gt; has no
        /// change notification. To update the graphs, assign a new list.
        /// </summary>
        public List<RadialGraphDataObject> ListProviderGoalData
        {
            get { return (List<RadialGraphDataObject>)GetValue(ListProviderGoalDataProperty); }
            set { SetValue(ListProviderGoalDataProperty, value); }
        }
        public static readonly BindableProperty ListProviderGoalDataProperty =
            BindableProperty.Create(nameof(ListProviderGoalData), typeof(List<RadialGraphDataObject>), typeof(ClinicianHomeProviderView), null);
        /// <summary>
        /// Recomputed on every read as the full month name in the current culture, for example
        /// "March" under en-US. It is not a bindable property and raises no change notice, so a
        /// binding keeps the month it read when it was evaluated.
        /// </summary>
        public string CurrentMonth { get { return DateTime.Today.ToString("MMMM"); } }
    }
}
