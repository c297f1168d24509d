/*
 * Lays out a staff appointments view as a grid of operatory columns under a horizontally
 * scrollable row of header frames. The body and header scroll views mirror each other's horizontal
 * offset. Every operatory column, whether present at construction or added later, copies its width
 * to the header frame at the same child index whenever it resizes. On first appearance, a one-shot
 * timer scrolls the timeline down by eight hour-heights.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsPage : PageBase
    {
        #region Fields
        public const int MIN_OP_WIDTH = 200;
        /// <summary>
        /// Set on the first OnAppearing so the auto-scroll happens once per page instance, not
        /// every time the page reappears.
        /// </summary>
        bool _hasScrolledToStartTime;
        #endregion

        #region Ctor
        public AppointmentsPage()
        {
            InitializeComponent();

            // Sync scroll views to eachother
            _rootScrollView.Scrolled += async (obj, args) =>
            {
                // Each ScrollToAsync raises Scrolled on the other view, so comparing offsets first
                // stops the two handlers from calling each other once both views agree.
                if (_opNameScrollView.ScrollX != args.ScrollX)
                {
                    await _opNameScrollView.ScrollToAsync(args.ScrollX, 0, false);
                }
            };
            _opNameScrollView.Scrolled += async (obj, args) =>
            {
                if (_rootScrollView.ScrollX != args.ScrollX)
                {
                    // Passing the current ScrollY keeps the body's vertical position while syncing
                    // only the horizontal offset.
                    await _rootScrollView.ScrollToAsync(args.ScrollX, _rootScrollView.ScrollY, false);
                }
            };

            // Hooks the operatories already built by InitializeComponent, and ChildAdded below
            // covers ones added later.
            listOps.Children.ToList().ForEach(x =>
            {
                if (x is Operatory op)
                {
                    op.SizeChanged += (s, a) =>
                    {
                        SyncOpHeaderWidth(op);
                    };
                }
            });

            listOps.ChildAdded += (obj, args) =>
            {
                Element c = args.Element;
                if (c is Operatory op)
                {
                    op.SizeChanged += (s, a) =>
                    {
                        SyncOpHeaderWidth(op);
                    };
                }
            };

        }

        private void SyncOpHeaderWidth(Operatory op)
        {
            // Headers are matched to operatories by position, so the header stack must keep the
            // same order as listOps; a header that is not a Frame is left alone.
            int index = listOps.Children.IndexOf(op);
            StackLayout opHeaderParent = (_opNameScrollView.Children.FirstOrDefault() as StackLayout);
            if (opHeaderParent != null && opHeaderParent.Children.Count > index)
            {
                Frame header = opHeaderParent.Children[index] as Frame;
                if (header != null)
                {
                    header.WidthRequest = op.Width;
                }
            }
        }

        #endregion Ctor

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if(!_hasScrolledToStartTime)
            {
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    // For example, with HourHeight 60 this scrolls to y = 480, with animation.
                    scrollView.ScrollToAsync(0, this.HourHeight * 8, true);
                    return false; // True = Repeat again, False = Stop the timer
                });
                _hasScrolledToStartTime = true;
            }
        }

        #region Bindable Properties
        public double HourHeight
        {
            get { return (double)GetValue(HourHeightProperty); }
            set { SetValue(HourHeightProperty, value); }
        }

        public double TotalHeight
        {
            get { return (double)GetValue(TotalHeightProperty); }
            set { SetValue(TotalHeightProperty, value); }
        }
        public double OpWidth
        {
            get { return (double)GetValue(OpWidthProperty); }
            set { SetValue(OpWidthProperty, value); }
        }

        #endregion

    }
}
