/*
 * Exposes two perio preferences as bindable booleans that read and write straight through to the
 * shared PreferenceXamCache instance, so the values persist beyond this view model.
 */
using Xamarin.Forms;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class PerioSettingsVM : ViewModelBase
	{
		#region Property - Bool - ShowPerioVoiceText
		public bool ShowPerioVoiceText { 
			get => PreferenceXamCache.Inst.ShowPerioVoiceText;
			set
			{
				PreferenceXamCache.Inst.ShowPerioVoiceText = value;
				// Raised after the cache is written, and on every set even when unchanged, so
				// bindings re-reading the getter see the stored value.
				RaisePropertyChanged((() => ShowPerioVoiceText));
			}
		}
		#endregion

		#region Property - Bool - UseAltPerioFlow
		public bool UseAltPerioFlow { 
			get => PreferenceXamCache.Inst.UseAltPerioFlow;
			set
			{
				PreferenceXamCache.Inst.UseAltPerioFlow = value;
				RaisePropertyChanged((() => UseAltPerioFlow));
			}
		}
		#endregion
	}
}
