/*
 * Keeps an operatory header strip aligned with the main appointments grid. Each scroll view's
 * Scrolled handler copies its horizontal offset to the other. Each Operatory in listOps resizes
 * the header Frame at the same index, so header and body children must stay in matching order.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using PritaVia.Shared.Controls;
using WeldaNex;


using Xamarin.Essentials;
using PritaVia.Shared.Managers;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsTabletView : ContentViewBase
    {
        /// <summary>
        /// Defaults to 1680.0 and binds two-way.
        /// </summary>
        public static readonly BindableProperty TotalHeightProperty = BindableProperty.Create("TotalHeight", typeof(double), typeof(AppointmentsPage), 1680.0, BindingMode.TwoWay, null, null, null, null);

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
                // The equality check stops the mirrored scroll from echoing back once both offsets
                // match.
                if(_opNameScrollView.ScrollX != args.ScrollX)
                {
                    // The header scrolls only sideways, so its vertical offset is pinned to 0.
                    await _opNameScrollView.ScrollToAsync(args.ScrollX, 0, false);
                }
            };
            _opNameScrollView.Scrolled += async (obj, args) =>
            {
                if(_rootScrollView.ScrollX != args.ScrollX)
                {
                    // Keeps the grid's own vertical position, so only the horizontal offset
                    // follows the header.
                    await _rootScrollView.ScrollToAsync(args.ScrollX, _rootScrollView.ScrollY, false);
                }
            };
            // Covers operatories present after InitializeComponent; the ChildAdded handler below
            // covers ones added later.
            listOps.Children.ToList().ForEach(x =>
            {
                if (x is Controls.Operatory op)
                {
                    op.SizeChanged += (s, a) =>
                    {
                        SyncOpHeaderWidth(op);
                    };
                }
            });
            listOps.ChildAdded += (obj, args) =>
            {
                var child = args.Element;
                if (child is Controls.Operatory op)
                {
                    op.SizeChanged += (s, a) =>
                    {
                        SyncOpHeaderWidth(op);
                    };
                }
            };
        }
        
        private void SyncOpHeaderWidth(Controls.Operatory op)
        {
            var opIndex = listOps.Children.IndexOf(op);
            // The header is read as the first child StackLayout; if it is missing or holds too few
            // children, nothing is resized.
            var opHeader = _opNameScrollView.Children
                .FirstOrDefault() as StackLayout;
            if (opHeader != null && opHeader.Children.Count > opIndex)
            {
                var opHeaderFrame = opHeader.Children[opIndex] as Frame;
                if (opHeaderFrame != null)
                {
                    opHeaderFrame.WidthRequest = op.Width;
                }
            }
        }
    }
}
