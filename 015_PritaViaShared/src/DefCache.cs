/*
 * Keeps DefX models synced from DefXs signals, keyed by DefNum, and serves them by category.
 * Definitions come back ordered by ItemOrder, and the misc color properties pick fixed positions
 * out of the ordered MiscColors list. Those properties throw when the list is too short.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	//Test case (CacheSignalXTests.Signal_DefinitionXs)
	public class DefCache : CacheSignalX<DefX>
	{
		protected override SignalType _signalType => SignalType.DefXs;

		protected override long GetPrimaryKey(DefX xamModel)
		{
			return xamModel.DefNum;
		}

		#region Misc Colors
		/// <summary>
		/// Takes the second MiscColors entry by ItemOrder, so the list needs at least two entries.
		/// </summary>
		public DefX MiscColorPerioBleeding
		{
			get
			{
				List<DefX> listDefXs = GetAllForCategory(DefCat.MiscColors);
				if (listDefXs == null || listDefXs.Count < 2)
				{
					throw new ApplicationException("Couldn't find MiscColorPerioBleeding.");
				}
				return listDefXs[1];
			}
		}

		/// <summary>
		/// Needs at least five MiscColors entries and returns index 4. With four entries, Count
		/// &lt; 5 holds and it throws.
		/// </summary>
		public DefX MiscColorPerioPlaque
		{
			get
			{
				List<DefX> listDefXs = GetAllForCategory(DefCat.MiscColors);
				if (listDefXs == null || listDefXs.Count < 5)
				{
					throw new ApplicationException("Couldn't find MiscColorPerioPlaque.");
				}
				return listDefXs[4];
			}
		}

		/// <summary>
		/// Needs at least six MiscColors entries and returns index 5.
		/// </summary>
		public DefX MiscColorPerioCalculus
		{
			get
			{
				List<DefX> listDefXs = GetAllForCategory(DefCat.MiscColors);
				if (listDefXs == null || listDefXs.Count < 6)
				{
					throw new ApplicationException("Couldn't find MiscColorPerioCalculus.");
				}
				return listDefXs[5];
			}
		}

		/// <summary>
		/// Needs at least three MiscColors entries and returns index 2.
		/// </summary>
		public DefX MiscColorPerioSuppuration
		{
			get
			{
				List<DefX> listDefXs = GetAllForCategory(DefCat.MiscColors);
				if (listDefXs == null || listDefXs.Count < 3)
				{
					throw new ApplicationException("Couldn't find MiscColorPerioSuppuration.");
				}
				return listDefXs[2];
			}
		}
		#endregion

		/// <summary>
		/// Handles only ApptConfirmed, MiscColors and HappyPhone, sorted by ItemOrder. Any other
		/// category throws NotImplementedException.
		/// </summary>
		public List<DefX> GetAllForCategory(DefCat category)
		{
			switch (category)
			{  //Add the other categories as they become available.
				case DefCat.ApptConfirmed:
				case DefCat.MiscColors:
				case DefCat.HappyPhone:
					return GetWhere(x => x.Category == category).OrderBy(x => x.ItemOrder).ToList();
			}
			throw new NotImplementedException("Invalid def category");
		}
	}
}
