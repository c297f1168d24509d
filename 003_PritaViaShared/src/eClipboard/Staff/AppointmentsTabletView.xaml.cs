/*
 * Keeps a tablet appointment grid and its row of operatory headers aligned. Each of the two scroll
 * views copies the other's horizontal offset when it scrolls. Each header frame takes the width of
 * the Operatory at the same index in listOps. Size handlers are hooked to operatories already
 * present after InitializeComponent and to any added later.
 */
using FFImageLoading.Svg.Forms;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using PritaVia.Shared.Pages.Staff;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentsTabletView : PritaVia.Base.ContentViewBase
    {
        /// <summary>
        /// Holds 1680 until a value is assigned.
        /// </summary>
        public static readonly BindableProperty TotalHeightProperty = BindableProperty.Create(
                                                  propertyName: nameof(TotalHeight),
                                                  returnType: typeof(double),
                                                  declaringType: typeof(AppointmentsPage),
                                                  defaultValue: (double)1680);

        public double TotalHeight
        {
            get
            {
                return (double)GetValue(TotalHeightProperty);
            }
            set
            {
                SetValue(TotalHeightProperty, value);
            }
        }

        public AppointmentsTabletView()
        {
            InitializeComponent();

            _rootScrollView.Scrolled += async (obj, args) =>
            {

                // The inequality check ends the echo between the two handlers: once both offsets
                // match, the mirrored Scrolled event does not scroll again.
                if (_opNameScrollView.ScrollX != args.ScrollX)
                {
                    await _opNameScrollView.ScrollToAsync(args.ScrollX, 0, false);
                }
            };

            _opNameScrollView.Scrolled += async (obj, args) =>
            {

                if (_rootScrollView.ScrollX != args.ScrollX)
                {
                    // The grid keeps its current vertical offset, so horizontal scrolling of the
                    // header never jumps the grid up or down. The header itself always scrolls
                    // back to Y 0.
                    await _rootScrollView.ScrollToAsync(args.ScrollX, _rootScrollView.ScrollY, false);
                }
            };

            // ChildAdded fires only for later additions, so operatories created by the XAML are
            // wired here.
            listOps.Children.ToList().ForEach(x =>
            {
                if (x is Operatory op)
                {
                    op.SizeChanged += (s, a) =>
                    {
                        SyncOpHeaderWidth(op);
                    };
                }
            }
                );

            listOps.ChildAdded += (obj, args) =>
            {
                var newOp = args.Element;

                if (newOp is Operatory op)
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
            //Find what index of op we are in listOps
            int index = listOps.Children.IndexOf(op);
            // Find child at that index and modify widthrequest of that child
            if (_opNameScrollView.Children.FirstOrDefault() is StackLayout headerOpStack && headerOpStack.Children.Count > index && headerOpStack.Children[index] is Frame opHeader)
            {
                // The header frames must share listOps' order. When the header has too few
                // children or the slot is not a Frame, nothing is resized.
                opHeader.WidthRequest = op.Width;
            }
        }
    }
}
