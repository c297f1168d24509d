/*
 * Caches definitions keyed by DefNum. It exposes the periodontal chart colors as fixed positions
 * within the MiscColors category, ordered by ItemOrder. Only three categories can be queried.
 */
using System;
using RenneRen;
using System.Collections.Generic;
using System.Linq;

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
				List<DefX> listDefX = GetAllForCategory(DefCat.MiscColors);
				// Position 1 is the second def by ItemOrder, so at least two MiscColors defs are
				// needed; with fewer it throws ApplicationException.
				if (listDefX == null || listDefX.Count < 2)
				{
					throw new ApplicationException("Couldn't find MiscColorPerioBleeding.");
				}
				return listDefX[1];
			}
		}

		public DefX MiscColorPerioPlaque
		{
			get
			{
				List<DefX> listDefX = GetAllForCategory(DefCat.MiscColors);
				if (listDefX == null || listDefX.Count < 5)
				{
					throw new ApplicationException("Couldn't find MiscColorPerioPlaque.");
				}
				return listDefX[4];
			}
		}

		public DefX MiscColorPerioCalculus
		{
			get
			{
				List<DefX> listDefX = GetAllForCategory(DefCat.MiscColors);
				if (listDefX == null || listDefX.Count < 6)
				{
					throw new ApplicationException("Couldn't find MiscColorPerioCalculus.");
				}
				return listDefX[5];
			}
		}

		public DefX MiscColorPerioSuppuration
		{
			get
			{
				List<DefX> listDefX = GetAllForCategory(DefCat.MiscColors);
				if (listDefX == null || listDefX.Count < 3)
				{
					throw new ApplicationException("Couldn't find MiscColorPerioSuppuration.");
				}
				return listDefX[2];
			}
		}

		/// <summary>
		/// ApptConfirmed, ApptProcsQuickAdd and MiscColors are the only accepted categories; any
		/// other throws NotImplementedException. Results are sorted by ItemOrder, which the
		/// MiscColorPerio positions depend on.
		/// </summary>
		public List<DefX> GetAllForCategory(DefCat category)
		{
			switch (category)
			{
				case DefCat.ApptConfirmed:
				case DefCat.ApptProcsQuickAdd:
				case DefCat.MiscColors:
					return GetWhere(x => x.Category == category).OrderBy(x => x.ItemOrder).ToList();
				default:
					throw new NotImplementedException("Invalid def category");
			}

		}
	}
}
