/*
 * Plain data record of long keys, a sent date, text fields and three double amounts; it has no
 * logic and computes no balance from the others.
 */
using System;

namespace RenneRen
{
    public class StatementX : XamModel
    {
        public long StatementNum { get; set; }
        public long PatNum { get; set; }
        public long Guarantor { get; set; }
        public long DocNum { get; set; }
        public long PayNum { get; set; }
        public string PatName { get; set; }
        public DateTime DateSent { get; set; }
        public string Desc { get; set; }
        public double BalTotal { get; set; }
        public double InsEst { get; set; }
        public double BalanceEst { get; set; }
        public string DocumentCurNote { get; set; }
    }
}
