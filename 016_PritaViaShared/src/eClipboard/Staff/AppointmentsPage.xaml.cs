/*
 * Keeps a horizontally scrolling header row of operatory names aligned with the main scrolling
 * area of operatories. Each scroll view's Scrolled handler copies its horizontal offset onto the
 * other, and every Operatory child's size change copies its width onto the header Frame at the
 * same index. HourHeight, TotalHeight and OpWidth read and write bindable property values.
 */
using System;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using FFImageLoading.Cache;
using Device = Xamarin.Forms.Device;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPage : PageBase
	{
		public const int MIN_OP_WIDTH = 200;

		bool _hasScrolledToStartTime = false;

		public AppointmentsPage()
		{
			InitializeComponent();

			_rootScrollView.Scrolled += async (obj, args) =>
			{
				// Skipping when offsets already match stops the two handlers from bouncing the
				// same scroll back and forth.
				if (_opNameScrollView.ScrollX != args.ScrollX) {
					await _opNameScrollView.ScrollToAsync(args.ScrollX, 0, false);
				}
			};
			_opNameScrollView.Scrolled += async (obj, args) =>
			{
				if (_rootScrollView.ScrollX != args.ScrollX) {
					// Passing the current ScrollY keeps the vertical position, so only the
					// horizontal offset follows the header.
					await _rootScrollView.ScrollToAsync(args.ScrollX, _rootScrollView.ScrollY, false);
				}
			};

			// Only the operatories present now are wired here; the ChildAdded handler below wires
			// any added later.
			listOps.Children.ToList().ForEach(x => {
				if (x is  Operatory op) {
					op.SizeChanged += (s, a) => SyncOpHeaderWidth(op);
				}
			});	

			listOps.ChildAdded += (obj, args) => {
				var view = args.Element;
				if (view is Operatory op) {
					op.SizeChanged += (s, a) => SyncOpHeaderWidth(op);
				}
			};	
		}

		void SyncOpHeaderWidth(Operatory op)
		{
			var index = listOps.Children.IndexOf(op);
			var stack = _opNameScrollView.Children.FirstOrDefault() as StackLayout;
			// Headers are matched by position, so header frames must appear in the same order as
			// the operatories; an operatory with no header at its index is skipped.
			if (stack != null && stack.Children.Count > index) {
				if (stack.Children[index] is Frame frame) {
					frame.WidthRequest = op.Width;
				}
			}
		}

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
	}
}
