/*
 * Shows operatory columns under a scrollable header row and keeps the two aligned. The constructor
 * links the horizontal scrolling of _rootScrollView and _opNameScrollView in both directions. It
 * also hooks SizeChanged on each Operatory in listOps, both current and later-added, so each
 * matching header frame takes that column's width. On first appearance, scrollView scrolls to hour
 * 8 after one second.
 */
using System;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages\\Staff\\Appointments\\AppointmentsPage\\AppointmentsPage.xaml")]
    public partial class AppointmentsPage : PageBase
    {
        public const int MIN_OP_WIDTH = 200;

        private bool _hasScrolledToStartTime;

        public double HourHeight
        {
            get => (double) GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        public double TotalHeight
        {
            get => (double) GetValue(TotalHeightProperty);
            set => SetValue(TotalHeightProperty, value);
        }

        public double OpWidth
        {
            get => (double) GetValue(OpWidthProperty);
            set => SetValue(OpWidthProperty, value);
        }

        public AppointmentsPage()
        {
            InitializeComponent();

            //Binds both the operatories header and the body.
            _rootScrollView.Scrolled += async (obj, args) =>
            {
                // Comparing ScrollX first stops each handler from re-triggering the other in an
                // endless loop. The header moves only horizontally.
                if (_opNameScrollView.ScrollX != args.ScrollX)
                    await _opNameScrollView.ScrollToAsync(args.ScrollX, 0, false);
            };

            _opNameScrollView.Scrolled += async (obj, args) =>
            {
                if (_rootScrollView.ScrollX != args.ScrollX)
                    await _rootScrollView.ScrollToAsync(args.ScrollX, _rootScrollView.ScrollY, false);
            };

            //Sync operatories' columns widths.
            listOps.Children.ToList().ForEach(x =>
            {
                if (x is Operatory op)
                    op.SizeChanged += (s, a) => SyncOpHeaderWidth(op);
            });

            listOps.ChildAdded += (obj, args) =>
            {
                if (args.Element is Operatory op)
                    op.SizeChanged += (s, a) => SyncOpHeaderWidth(op);
            };
        }

        private void SyncOpHeaderWidth(Operatory op)
        {
            // Header frames are matched to columns by position, so header i belongs to listOps
            // child i. If the header row has fewer children, nothing changes.
            var i = listOps.Children.IndexOf(op);

            if (_opNameScrollView.Children.FirstOrDefault() is StackLayout opHeaderLayout &&
                opHeaderLayout.Children.Count > i &&
                opHeaderLayout.Children[i] is Frame frame)
            {
                frame.WidthRequest = op.Width;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_hasScrolledToStartTime)
            {
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    // With HourHeight 60, for example, the target offset is 60 * 8 = 480.
                    int curHourOfDay = 8;
                    scrollView.ScrollToAsync(0, HourHeight * curHourOfDay, true);
                    // Returning false makes the timer fire only once.
                    return false;
                });

                // The flag is set right away, not when the timer fires, so later appearances never
                // schedule the scroll again.
                _hasScrolledToStartTime = true;
            }
        }
    }
}
