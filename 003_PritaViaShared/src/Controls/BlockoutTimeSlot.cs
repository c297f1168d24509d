using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Shared.Controls
{
    /// <summary>
    /// Represents blockout time slot
    /// </summary>
    public partial class BlockoutTimeSlot:EmptyTimeSlot
    {
        /// <summary>
        /// Start and end come from BlockoutCur, so BlockoutCur must be set before these are read.
        /// </summary>
        public override DateTime StartTime => BlockoutCur.StartDateTime;
        public override DateTime EndTime => BlockoutCur.EndDateTime;
        public RenneRen.BlockoutX BlockoutCur { get; set; }
        ///<summary>Gets the description of the blockout.</summary>
        public string Descr { get { return BlockoutCur.BlockoutName + "\r\n" + BlockoutCur.Note; } }
        /// <summary>
        /// The stored Color integer is read as ARGB, so its top byte sets the alpha.
        /// </summary>
        public Xamarin.Forms.Color BlockoutColor { get { return ColorToXamColor(System.Drawing.Color.FromArgb(BlockoutCur.Color)); } }
        public override RenneRen.OperatoryX OpCur { get; set; }
        /// <summary>
        /// List of empty time slots including any empty time slots which have not been displayed yet.
        /// </summary>
        public List<EmptyTimeSlot> ListEmptyTimeSlots { get; set; }
        /// <summary>
        /// Gets if we are configured to show solid blockouts.
        /// </summary>
        public bool ShowSolidBlockouts { get { return PritaVia.Base.Injection.ResolveCache<RenneRen.MobileCacheX>().ShowSolidBlockouts; } }
        /// <summary>
        /// True to allow patients to be scheduled over this blockout.
        /// </summary>
        public bool BlockoutAllowScheduling
        {
            // Scheduling is allowed only when a blockout and its type definition are both present
            // and the type's ItemValue lacks "NS"; with no type definition, patients cannot be
            // booked over it.
            get { return BlockoutCur != null && BlockoutCur.BlockoutTypeDef != null && !BlockoutCur.BlockoutTypeDef.ItemValue.Contains("NS"); }
        }
    }//End BlockoutTimeSlot
}
