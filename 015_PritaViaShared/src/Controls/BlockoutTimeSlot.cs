/*
 * Wraps a blockout record as a time slot whose times, label and color are read live from
 * BlockoutCur, so BlockoutCur must be set before they are read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.Controls
{
    public class BlockoutTimeSlot : EmptyTimeSlot
    {
        public override DateTime StartTime
        {
            get
            {
                return BlockoutCur.StartDateTime;
            }
        }

        public override DateTime EndTime
        {
            get
            {
                return BlockoutCur.EndDateTime;
            }
        }

        public bool BlockoutAllowScheduling
        {
            get
            {
                // False when there is no blockout or no type definition, or when the type's
                // ItemValue contains "NS"; otherwise scheduling into this slot is allowed.
                return (BlockoutCur != null && BlockoutCur.BlockoutTypeDef != null && !BlockoutCur.BlockoutTypeDef.ItemValue.Contains("NS"));
            }
        }

        public BlockoutX BlockoutCur { get; set; }

        public string Descr
        {
            get
            {
                // Joins the name and note on separate lines; a null note leaves the second line
                // empty.
                string retVal = BlockoutCur.BlockoutName + "\r\n" + BlockoutCur.Note;
                return retVal;
            }
        }

        public Xamarin.Forms.Color BlockoutColor
        {
            get
            {
                // Treats the stored integer as packed ARGB, so its alpha byte also sets opacity.
                return System.Drawing.Color.FromArgb(BlockoutCur.Color);
            }
        }

        public override OperatoryX OpCur { get; set; }


        public List<EmptyTimeSlot> ListEmptyTimeSlots { get; set; }

        public bool ShowSolidBlockouts
        {
            get
            {
                // Read from the resolved cache on every access rather than stored per slot.
                return Injection.ResolveCache<MobileCacheX>().ShowSolidBlockouts;
            }
        }
    }
}
