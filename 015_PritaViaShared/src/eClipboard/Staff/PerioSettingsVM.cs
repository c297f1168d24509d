/*
 * Exposes two perio preference flags as bindable properties that read and write straight through
 * to PreferenceXamCache.Inst, raising change notification after each write so bound views refresh.
 */
using PritaVia.Base;
using WeldaNex;
using System.Linq.Expressions;
using PritaVia.Shared.eClipboard.Common;
namespace PritaVia.Shared.eClipboard.Staff{
	public class PerioSettingsVM:ViewModelBase{
		
        #region properties
		public bool ShowPerioVoiceText{
			get{
				// No backing field is kept here, so the value always reflects whatever the cache
				// currently holds.
				return PreferenceXamCache.Inst.ShowPerioVoiceText;
			}
			set{
				PreferenceXamCache.Inst.ShowPerioVoiceText=value;
				// Raised on every set, even when the value is unchanged, since no comparison is
				// made first.
				RaisePropertyChanged(()=>ShowPerioVoiceText);
			}
		}
        public bool UseAltPerioFlow {
            get
            {
                return PreferenceXamCache.Inst.UseAltPerioFlow;
            }
            set
            {
                PreferenceXamCache.Inst.UseAltPerioFlow = value;
                RaisePropertyChanged(() => UseAltPerioFlow);
            }
        }
        #endregion
        #region constructors.
        public PerioSettingsVM()
            : base() {
        }
		
        #endregion 
	}
	
}
