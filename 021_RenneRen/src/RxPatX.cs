/*
 * Plain data record of two long keys, a start date and two text fields.
 */
using SQLite;
using System;

namespace RenneRen
{
    public class RxPatX : XamModel
    {
        public long RxNum { get; set; }
        public long PatNum { get; set; }
        public DateTime RxDateStart { get; set; }
        public string DrugName { get; set; }
        public string DispenseAmount { get; set; }
    }
}
