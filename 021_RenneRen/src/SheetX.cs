/*
 * Sheet record with public fields; its field list holds any SheetFieldAbs subclass.
 */
using System.Collections.Generic;

namespace RenneRen
{
    public class SheetX : XamModel
    {
        public long SheetNum;
        public long SheetDefNum;
        public string Description;
        public long PatNum;
        public long ClinicNum;
        public List<SheetFieldAbs> ListSheetFields;
    }
}
