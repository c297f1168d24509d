using System.Collections.Generic;

namespace RenneRen
{
    public class SheetX : XamModel
    {
        public long SheetNum;
        public long SheetDefNum;
        public string Description { get; set; }
        public long PatNum;
        public long ClinicNum;
        /// <summary>
        /// Fields are held by their base type. The concrete types are rebuilt from the type names
        /// in the JSON.
        /// </summary>
        public List<SheetFieldAbs> ListSheetFields;
        public bool HasMobileLayout;
        ///<summary>Where the sheet's file is saved on the device.</summary>
        public string LocalPath { get; set; }
    }
}
