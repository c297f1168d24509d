/*
 * Presents a blockout as a schedule time slot; times, description and color are read from
 * BlockoutCur on each access, so it must be set first.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using RenneRen;

namespace PritaVia.Shared.Controls {
	public class BlockoutTimeSlot:EmptyTimeSlot {
		public override DateTime StartTime { get { return BlockoutCur.StartDateTime;} }
		public override DateTime EndTime { get { return BlockoutCur.EndDateTime; } }

		public BlockoutX BlockoutCur { get; set; }
		public string Descr { get { return BlockoutCur.BlockoutName+"\r\n"+BlockoutCur.Note; } }

		/// <summary>
		/// The blockout's integer color is read as ARGB.
		/// </summary>
		public Color BlockoutColor { get { return System.Drawing.Color.FromArgb(BlockoutCur.Color); } }

		public override OperatoryX OpCur { get; set; }

		public List<EmptyTimeSlot> ListEmptyTimeSlots { get; set; }

		public Boolean ShowSolidBlockouts {
			get {
				// Read from the shared cache on every access, not stored per slot.
				return PritaVia.Shared.eClipboard.Staff.CacheManager.Inst.MobileCacheX.ShowSolidBlockouts;
			}
		}
	}
}
