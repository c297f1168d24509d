/*
 * Caches definitions from the Defs signal, keyed by DefNum, and exposes the perio chart colors as
 * fixed positions within the MiscColors category. Each color property asks GetAllForCategory for
 * that category sorted by ItemOrder and picks one index. It throws ApplicationException when the
 * list is too short to reach that index.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Shared
{
    ///<summary>Do not instantiate.  Use DefCache.Inst</summary>
    public class DefCache:CacheSignalX<DefX>
    {
        protected override SignalType _signalType => SignalType.Defs;
        protected override long GetPrimaryKey(DefX xamModel) => xamModel.DefNum;

        public DefX MiscColorPerioBleeding
        {
            get
            {
                List<DefX> list = GetAllForCategory(DefCat.MiscColors);
                // Bleeding is the second MiscColors entry by ItemOrder (index 1), so fewer than
                // two entries throws.
                return list == null || list.Count < 2 ? throw new ApplicationException("Couldn't find MiscColorPerioBleeding.") : list[1];
            }
        }

        public DefX MiscColorPerioPlaque
        {
            get
            {
                List<DefX> list = GetAllForCategory(DefCat.MiscColors);
                // Plaque is at index 4, so at least five MiscColors entries are needed.
                return list == null || list.Count < 5 ? throw new ApplicationException("Couldn't find MiscColorPerioPlaque.") : list[4];
            }
        }

        public DefX MiscColorPerioCalculus
        {
            get
            {
                List<DefX> list = GetAllForCategory(DefCat.MiscColors);
                return list == null || list.Count < 6 ? throw new ApplicationException("Couldn't find MiscColorPerioCalculus.") : list[5];
            }
        }

        public DefX MiscColorPerioSuppuration
        {
            get
            {
                List<DefX> list = GetAllForCategory(DefCat.MiscColors);
                // Suppuration is at index 2, so fewer than three entries throws.
                return list == null || list.Count < 3 ? throw new ApplicationException("Couldn't find MiscColorPerioSuppuration.") : list[2];
            }
        }

        ///<summary>Get all defs for a given category, aka DefType</summary>
        public List<DefX> GetAllForCategory(DefCat category)
        {
            // Only the three color categories are handled; any other category throws
            // NotImplementedException.
            switch (category)
            {
                case DefCat.AccountColors:
                case DefCat.ChartGraphicColors:
                case DefCat.MiscColors:
                    // Sorting by ItemOrder is what gives the fixed indexes used by the color
                    // properties their meaning.
                    return GetWhere(x => x.Category == category).OrderBy(x => x.ItemOrder).ToList();
                default:
                    throw new NotImplementedException("Invalid def category");
            }
        }
    }
}
