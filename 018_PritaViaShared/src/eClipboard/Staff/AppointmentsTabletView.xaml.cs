/*
 * Keeps a tablet appointment grid and its row of operatory name headers aligned: horizontal
 * scrolling in either scroll view is copied to the other, and each header frame's width follows
 * the operatory at the same position. Size hooks go on operatories present after
 * InitializeComponent and on any added later.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using PritaVia.Shared.Controls;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsTabletView : ContentViewBase
    {
        /// <summary>
        /// Defaults to 1680.0 and binds one way.
        /// </summary>
        public static readonly BindableProperty TotalHeightProperty =
           BindableProperty.Create(nameof(TotalHeight), typeof(double), typeof(AppointmentsPage), 1680.0, BindingMode.OneWay);

        public double TotalHeight
        {
            get { return (double)GetValue(TotalHeightProperty); }
            set { SetValue(TotalHeightProperty, value); }
        }        

        public AppointmentsTabletView()
        {
            InitializeComponent();

            _rootScrollView.Scrolled += async (obj, args) =>
                {
                    // The ScrollX check stops the two views from re-triggering each other's
                    // Scrolled handlers without end; the header row stays at vertical offset 0.
                    if (_opNameScrollView.ScrollX != args.ScrollX)
                    {
                        await _opNameScrollView.ScrollToAsync(args.ScrollX, 0, false);
                    }
                };

            _opNameScrollView.Scrolled += async (obj, args) =>
            {
                if (_rootScrollView.ScrollX != args.ScrollX)
                {
                    // Only the horizontal offset is copied; the grid keeps its own vertical
                    // position.
                    await _rootScrollView.ScrollToAsync(args.ScrollX, _rootScrollView.ScrollY, false);
                }
            };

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

            // Operatories added after construction get the same size hook as the existing ones.
            listOps.ChildAdded += (obj, args) =>
                {
                    var child = args.Element;

                    if (child is Operatory op)
                    {
                        op.SizeChanged += (s, a) =>
                        {
                            SyncOpHeaderWidth(op);
                        };
                    }
                };
        }

        void SyncOpHeaderWidth(Operatory op)
        {
            // Headers are matched by position, so the header StackLayout must list frames in
            // listOps order; a missing or non-Frame header is left unchanged.
            var index = listOps.Children.IndexOf(op);

            if (_opNameScrollView.Children.FirstOrDefault() is StackLayout opsHeaderContainer &&
                opsHeaderContainer.Children.Count > index &&
                opsHeaderContainer.Children[index] is Frame opName)
            {
                opName.WidthRequest = op.Width;
            }
        }
    }
}
