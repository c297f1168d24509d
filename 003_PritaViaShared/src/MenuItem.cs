/*
 * Holds one menu entry's title, icon resource name, async selection action and free-form tag. The
 * clinical variant adds two flags, both true by default.
 */
using FFImageLoading.Svg.Forms;
using PritaVia.Base;
using System;
using System.Threading.Tasks;

namespace PritaVia.Shared {
	public class MenuItem {
		public string Title { get; set; }
		public string IconSource { get; set; }
		/// <summary>
		/// A new image source is built from the embedded resource on every read.
		/// </summary>
		public SvgImageSource Icon => SvgImageSource.FromResource(IconSource,typeof(LoadingVM).Assembly);
		public Func<Task> OnSelected { get; set; }
		public object Tag { get; set; }
	}

	public class MenuItemClinical : MenuItem {
		public bool ShowInClinical = true;
		public bool NeedsClinicalValidation = true;
	}
}
