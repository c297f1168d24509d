/*
 * Keeps ProviderX models synced from Provider signals, keyed by ProvNum, and lists providers with
 * optional hidden filtering.
 */
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
	//Test case (CacheSignalXTests.Signal_Provider).
	public class ProviderCache : CacheSignalX<ProviderX>
	{
		protected override SignalType _signalType => SignalType.Provider;

		protected override long GetPrimaryKey(ProviderX xamModel)
		{
			return xamModel.ProvNum;
		}

		/// <summary>
		/// By default drops hidden providers from the full list. Passing true returns every cached
		/// provider.
		/// </summary>
		public List<ProviderX> GetAllProviders(bool doIncludeHidden=false)
		{
			List<ProviderX> listAll = GetAll();
			if (!doIncludeHidden)
			{
				listAll = listAll.Where(x => !x.IsHidden).ToList();
			}
			return listAll;
		}
	}
}
