/*
 * Presents a blockout record as a time slot, taking its start, end, text and color from that
 * record and reading a display setting from a shared cache.
 */
using WeldaNex;
using RenneRen;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using PritaVia.Base;
using System.Drawing;


namespace PritaVia.Shared.Controls
{
	public class BlockoutTimeSlot : EmptyTimeSlot
	{
		public override DateTime StartTime
		{
			// BlockoutCur must be set before the times are read.
			get { return BlockoutCur.StartDateTime; }
		}

		public override DateTime EndTime
		{
			get { return BlockoutCur.EndDateTime; }
		}

		public BlockoutX BlockoutCur { get; set; }

		public string Descr
		{
			get
			{
                // CR LF puts the name and the note on separate lines.
                return BlockoutCur.BlockoutName + "\r\n" + BlockoutCur.Note;
            }
		}

		public Xamarin.Forms.Color BlockoutColor
		{
			get
			{
				// The stored int is read as ARGB and then cast to a Xamarin.Forms color.
				return (Xamarin.Forms.Color)System.Drawing.Color.FromArgb(BlockoutCur.Color);
			}
		}

		public override OperatoryX OpCur { get; set; }

		public List<EmptyTimeSlot> ListEmptyTimeSlots { get; set; }

		public bool ShowSolidBlockouts
		{
			get
			{
				// The cache is read on each access, so changes to the setting show without
				// rebuilding the slot.
				return Injection.ResolveCache<MobileCacheX>().ShowSolidBlockouts;
			}
		}



	}
}
