/*
 * Caches providers keyed by ProvNum and adds a lookup that returns every cached provider or only
 * those not flagged IsHidden.
 */
using PritaVia.Base;
using System.Collections.Generic;
using System.Linq;
using RenneRen;

namespace PritaVia.Shared
{
    public class ProviderCache : CacheSignalX<ProviderX>
    {
        protected override SignalType _signalType => SignalType.Provider;

        protected override long GetPrimaryKey(ProviderX xamModel)
        {
            return xamModel.ProvNum;
        }

        public List<ProviderX> GetAllProviders(bool doIncludeHidden = false)
        {
            List<ProviderX> listProv;
            listProv = GetAll();
            // With the default of false, hidden providers are filtered out into a new list.
            // Passing true returns the list from GetAll unfiltered.
            if (!doIncludeHidden)
            {
                listProv = listProv.Where(x => !x.IsHidden).ToList();
            }
            return listProv;
        }
    }
}
