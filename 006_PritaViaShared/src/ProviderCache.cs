/*
 * Caches providers from the Providers signal, keyed by ProvNum. GetAllProviders leaves out hidden
 * providers unless doIncludeHidden is true.
 */
using PritaVia.Base;
using RenneRen;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Shared
{
    ///<summary>Do not instantiate.  Use ProviderCache.Inst</summary>
    public class ProviderCache : CacheSignalX<ProviderX>
    {
        protected override SignalType _signalType => SignalType.Providers;
        protected override long GetPrimaryKey(ProviderX xamModel) => xamModel.ProvNum;

        public List<ProviderX> GetAllProviders(bool doIncludeHidden = false)
        {
            List<ProviderX> list = GetAll();
            if (!doIncludeHidden)
            {
                // Filtering builds a new list, so the cached providers are left untouched.
                list = list.Where(x => !x.IsHidden).ToList();
            }
            return list;
        }
    }
}
