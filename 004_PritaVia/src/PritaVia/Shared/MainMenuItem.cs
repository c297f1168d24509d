using System;
using Xamarin.Forms;
using System.Reflection;

namespace PritaVia.Shared
{
	public class MainMenuItem
	{
		public string Title {get;set;}
		public string IconSource {get;set;}
		/// <summary>
		/// The resource is loaded from the assembly holding Base.LoadingVM, so IconSource must name
		/// a resource embedded there.
		/// </summary>
		public ImageSource Icon { get { return ImageSource.FromResource(IconSource, Assembly.GetAssembly(typeof(Base.LoadingVM))); } }
		public Type TargetType {get;set;}
		public bool IsLogout {get;set;} //Checks to see if item chosen is logout in menu.
	}
}
