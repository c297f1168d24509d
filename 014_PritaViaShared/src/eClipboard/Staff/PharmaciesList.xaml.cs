using PritaVia.Shared.eClipboard.Converters;
using PritaVia.Base;

using System.CodeDom.Compiler;
using System.Collections.Generic;

using WeldaNex;

using xCodeBaseStandard;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	/// <summary>
    /// This content view will contain a Pharmacy List View
    /// Each item will be a pharmacy with name. 
    /// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PharmaciesList : PritaVia.Base.ContentViewBase
    {
		/// <summary>
		/// The view has no logic of its own; the switch, list items and two-way SelectedItem all
		/// bind to whatever BindingContext the page supplies.
		/// </summary>
		public PharmaciesList (){			
			InitializeComponent ();
		}//End of the class constructor
    }//End of the PharmaciesList class    
}//End of the namespace
