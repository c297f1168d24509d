/*
 * Caches providers keyed by ProvNum and lists them, with hidden providers left out unless
 * requested.
 */
using RenneRen;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Shared
{
	public class ProviderCache : CacheSignalX<ProviderX>
	{
		protected override SignalType _signalType => SignalType.Provider;

		protected override long GetPrimaryKey(ProviderX xamModel)
		{
			return xamModel.ProvNum;
		}

		public List<ProviderX> GetAllProviders(bool doIncludeHidden=false)
		{
			List<ProviderX> listReturn = GetAll();
			
			// Hidden providers are filtered out of the full list unless doIncludeHidden is true.
			if (!doIncludeHidden)
			{
				listReturn = listReturn.Where(x => !x.IsHidden).ToList();
			}
		
			return listReturn;
		}
	}
}
