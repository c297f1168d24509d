/*
 * Attribute holding three independent boolean flags, with no logic.
 */
using System;

namespace RenneRen
{
    public class SignalTypeAttribute : Attribute
    {
        public bool IsValidForEclipboard { get; set; }
        public bool IsValidForODM { get; set; }
        public bool IsValidForELVOVEL { get; set; }
    }
}
