/*
 * Serves definition records from the synced cache, grouped by category and sorted by ItemOrder.
 * GetAllForCategory is the single lookup path: it filters on Category, orders the matches, and
 * rejects any category outside its allowed list. The color properties build on it by picking fixed
 * positions from the sorted MiscColors list. The list properties return whole categories. Both
 * throw ApplicationException when the category has too few entries.
 */
using PritaVia.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneRen;

namespace PritaVia.Shared
{
    public class DefCache : CacheSignalX<DefX>
    {
        protected override SignalType _signalType => SignalType.Def;

        protected override long GetPrimaryKey(DefX xamModel)
        {
            return xamModel.DefNum;
        }

        public DefX MiscColorPerioBleeding
        {
            get
            {
                var items = GetAllForCategory(DefCat.MiscColors);
                // Position 1 of the ItemOrder-sorted MiscColors list is read, so at least two
                // entries are needed. With only one entry the count check throws before the index
                // is reached.
                if (items == null || items.Count < 2) throw new ApplicationException("Couldn't find MiscColorPerioBleeding.");
                return items[1];
            }
        }

        public DefX MiscColorPerioPlaque
        {
            get
            {
                var items = GetAllForCategory(DefCat.MiscColors);
                // This follows the same pattern at position 4. A list of four colors fails the
                // Count < 5 check and throws ApplicationException instead of an index error.
                if (items == null || items.Count < 5) throw new ApplicationException("Couldn't find MiscColorPerioPlaque.");
                return items[4];
            }
        }

        public DefX MiscColorPerioCalculus
        {
            get
            {
                var items = GetAllForCategory(DefCat.MiscColors);
                if (items == null || items.Count < 6) throw new ApplicationException("Couldn't find MiscColorPerioCalculus.");
                return items[5];
            }
        }

        public DefX MiscColorPerioSuppuration
        {
            get
            {
                var items = GetAllForCategory(DefCat.MiscColors);
                if (items == null || items.Count < 3) throw new ApplicationException("Couldn't find MiscColorPerioSuppuration.");
                return items[2];
            }
        }
        /// <summary>
        /// OrderBy(ItemOrder).
        /// </summary>
        public List<DefX> ListImageCategories
        {
            get
            {
                var categories = GetAllForCategory(DefCat.ImageCats);
                // GetAllForCategory returns a list even when nothing matches, so an empty list,
                // meaning no ImageCats definitions are cached, is what triggers this throw.
                if (categories.IsNullOrEmpty()) throw new ApplicationException("Couldn't find ListImageCategories.");
                return categories;
            }
        }

        public List<DefX> ListTxPlanPriority
        {
            get
            {
                var categories = GetAllForCategory(DefCat.TxPriorities);
                if (categories.IsNullOrEmpty()) throw new ApplicationException("Couldn't find ListTxPlanPriority.");
                return categories;
            }
        }

        public List<DefX> ListPayPlanCategory
        {
            get
            {
                var categories = GetAllForCategory(DefCat.PayPlanCategories);
                if (categories.IsNullOrEmpty()) throw new ApplicationException("Couldn't find ListPayPlanCategory.");
                return categories;
            }
        }

        /// <summary>
        /// Only valid on Def categories. Like colored definitions, images categories, etc.
        /// </summary>
        public List<DefX> GetAllForCategory(DefCat category)
        {
            // Only the listed categories are accepted. Any other DefCat throws
            // NotImplementedException instead of returning an empty list.
            switch (category)
            {
                case DefCat.LetterMergeCats:
                case DefCat.AccountColors:
                case DefCat.MiscColors:
                case DefCat.ImageCats:
                case DefCat.TxPriorities:
                case DefCat.PayPlanCategories:
                case DefCat.ApptConfirmed:
                case DefCat.AppointmentColors:
                    // Sorting by ItemOrder gives the color properties above stable positions.
                    // Because OrderBy is stable, entries with equal ItemOrder keep the order that
                    // GetWhere returned them in.
                    return GetWhere(x => x.Category == category).OrderBy(x => x.ItemOrder).ToList();
                default:
                    // Callers, including the properties above, get this exception for an
                    // unsupported category, not an empty list.
                    throw new NotImplementedException("Invalid def category");
            }
        }
    }
}
