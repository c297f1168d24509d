/*
 * Holds a bindable pharmacy list of either every cached pharmacy or only those linked to the
 * current clinic. Each assignment of the show-all flag, including the constructor's, rebuilds it,
 * and cache signals rebuild it only after pharmacy changes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class PharmaciesListVM : ViewModelListBase<RenneRen.PharmacyX>
	{

		#region Props
		public bool ShowAllPharmacies
		{
			get
			{
				return GetBindableProperty(() => ShowAllPharmacies, false);
			}
			set
			{
				// set the flag
				SetBindableProperty(() => ShowAllPharmacies, value);

				// Runs on every assignment, so setting the same value again still rebuilds the
				// list.
				FillPharmacyList();
			}
		}
		#endregion Props



		#region Constructors

		public PharmaciesListVM() : base()
		{
			// Without clinics enabled, every pharmacy is shown.
			ShowAllPharmacies = !CacheManager.Inst.MobileCacheX.HasClinicsEnabled;
		}

		#endregion Constructors



		#region Methods
		public override async Task HandleSignals()
		{
			if (CacheManager.Inst.PharmacyCache.ListModifiedPKs.IsNullOrEmpty())
				return;

			FillPharmacyList();
		}

		private void FillPharmacyList()
		{
			if (ShowAllPharmacies)
			{
				ListItems = new CustomObservableCollection<RenneRen.PharmacyX>(Injection.ResolveCache<PharmacyCache>().GetAll());
				return;
			}

			ListItems = new CustomObservableCollection<RenneRen.PharmacyX>(Injection.ResolveCache<PharmacyCache>().GetWhere(x => x.ListClinicNums.Contains(PreferenceXamCache.Inst.ClinicNum)));
		}
		#endregion Methods
	}
}
