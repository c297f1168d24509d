/*
 * Loads and holds the eClipboard definition and provider caches. OnInit fetches one cache result
 * from the registered ICheckinStart, registers both caches with Injection, and then seeds each one
 * from that result. Unregister and ClearCacheChanges undo the registration and the pending
 * changes.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Shared.eClipboard.Patient;
using System.Linq;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared.eClipboard.Patient
{
    public class eClipCacheManager : CacheManagerAbs<eClipCacheManager>
    {
        DefCache _defCache { get; } = new DefCache();
        ProviderCache _provCache { get; } = new ProviderCache();

        protected override async Task OnInit()
        {
            // Sets this manager as the handler that repairs XamModel foreign keys.
            ProcessXamarin.SetRepairXamModelFKHandler(this);

            var cache = await Injection.Resolve<ICheckinStart>().GetEclipCache();
            
            // Registration comes before Init, and ClearCacheChanges later reaches these same
            // instances through Injection.ResolveCache rather than the fields.
            Injection.RegisterCaches(GetCacheClasses().ToArray());

            _defCache.Init(cache);
            _provCache.Init(cache);
        }

        protected override async Task OnEnd()
        {
            Unregister();
        }

        IEnumerable<object> GetCacheClasses()
        {
            return new List<object>()
            {
                _defCache, _provCache
            };
        }

        public override void Unregister()
        {
            Injection.UnregisterCaches(new object[] { GetCacheClasses() });
        }

        /// <summary>
        /// Asks only for SignalType values whose SignalTypeAttribute sets IsValidForEclipboard,
        /// then delegates to the overload that takes that list.
        /// </summary>
        public List<Tuple<SignalType, DateTime>> GetLastSignalTimes()
        {
            var listSignalTypes = Enum.GetValues(typeof(SignalType)).Cast<SignalType>()
                .Where(x => x.GetAttributeOfType<SignalTypeAttribute>()
                    .IsValidForEclipboard).ToList();
            return GetLastSignalTimes(listSignalTypes);
        }

        public override void ClearCacheChanges()
        {
            Injection.ResolveCache<DefCache>().ClearCacheChanges();
            Injection.ResolveCache<ProviderCache>().ClearCacheChanges();
        }
    }
}
