/*
 * Represents a blocked-out schedule slot whose start, end, description and color are all read live
 * from BlockoutCur, so BlockoutCur must be set before any of them is read. The solid-display flag
 * comes from the shared mobile cache.
 */
using System;
using System.Collections.Generic;
using PritaVia.Shared.MobileWeb;
using RenneRen;
using WeldaNex;
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
	public class BlockoutTimeSlot : EmptyTimeSlot
	{
		public override DateTime StartTime {
			get {
				return BlockoutCur.StartDateTime;
			}
		}
		public override DateTime EndTime {
			get {
				return BlockoutCur.EndDateTime;
			}
		}

		public BlockoutX BlockoutCur {
			get;
			set;
		}

		public string Descr {
			get {
				// The name and the note sit on separate lines, joined by CRLF.
				return BlockoutCur.BlockoutName + "\r\n" + BlockoutCur.Note;
			}
		}

		public Color BlockoutColor {
			get {
				// The stored integer is read as ARGB and then cast to a Xamarin.Forms color.
				return (Color)System.Drawing.Color.FromArgb(BlockoutCur.Color);
			}
		}

		public override OperatoryX OpCur {
			get;set;
		}

		public List<EmptyTimeSlot> ListEmptyTimeSlots {
			get;set;
		}

		public bool ShowSolidBlockouts {
			get { return CacheManager.Inst.MobileCacheX.ShowSolidBlockouts; }
		}

		public BlockoutTimeSlot()
		{
		}
	}
}
