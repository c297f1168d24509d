using RenneRen;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff {
	public partial class PatientInfoDemo {
		///<summary>The demo office has no eRx service: after the demo delay an empty navigation is returned.</summary>
		public async Task<NewCropNavigationX> GetNewCropNavigationForPat(long patNum) {
			await Delay();
			return new NewCropNavigationX();
		}
	}
}
