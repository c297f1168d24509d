using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	///<summary>What the tooth's cell colors and its side of the chart read and no part holds.</summary>
	public partial class PerioToothBindable {
		///<summary>The page's background and the selection's colors, from the app's resources (set by the constructor).</summary>
		private Color _backGroundColor;
		private Color _selectedColor;

		///<summary>True when the selected surface is on the facial side of the tooth (the whole tooth's value counts as facial).</summary>
		public bool IsFrontalSurface => SurfaceCur.In(PerioSurf.Facial_global,PerioSurf.MesialFacial,PerioSurf.Facial,PerioSurf.DistalFacial);
	}
}
