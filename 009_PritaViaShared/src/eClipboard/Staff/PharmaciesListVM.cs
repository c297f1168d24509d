/*
 * Holds a bindable list of pharmacies: either every cached pharmacy or only those linked to the
 * current clinic. Setting ShowAllPharmacies rebuilds the list, and signals rebuild it only when
 * the pharmacy cache reports modified keys.
 */
using System;
using System.Linq;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class PharmaciesListVM : ViewModelListBase<PharmacyX>
	{
		public bool ShowAllPharmacies
		{
			get
			{
				return GetBindableProperty( () => ShowAllPharmacies,false );
			}
			set
			{
				SetBindableProperty( () => ShowAllPharmacies,value );
				// Refills on every set, so the constructor's assignment also fills the initial
				// list.
				FillPharmacyList();
			}
		}

		public PharmaciesListVM() : base()
		{
			// Without clinics enabled, no clinic filter applies.
			ShowAllPharmacies = !CacheManager.Inst.MobileCacheX.HasClinicsEnabled;
		}

		public override async System.Threading.Tasks.Task HandleSignals()
		{
			if( CacheManager.Inst.PharmacyCache.ListModifiedPKs.IsNullOrEmpty() )
			{
				return;
			}
			FillPharmacyList();
		}

		private void FillPharmacyList()
		{
			if(ShowAllPharmacies)
			{
				ListItems = new CustomObservableCollection<PharmacyX>(Injection.ResolveCache<PharmacyCache>().GetAll());
				return;
			}
			ListItems = new CustomObservableCollection<PharmacyX>(Injection.ResolveCache<PharmacyCache>().GetWhere(x => x.ListClinicNums.Contains(PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.ClinicNum)));
		}
	}
}
