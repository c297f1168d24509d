/*
 * Describes one menu entry: a title, the name of an embedded icon resource, and an async action to
 * run on selection, with Tag carrying data for that action.
 */
using PritaVia.Base;
using System;
using System.Reflection;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
	public class MenuItem
	{
		public string Title { get; set; }
		public string IconSource { get; set; }

		/// <summary>
		/// The icon is looked up in the assembly that defines LoadingVM, and a new ImageSource is
		/// built on each read.
		/// </summary>
		public ImageSource Icon { get { return ImageSource.FromResource(IconSource, Assembly.GetAssembly(typeof(LoadingVM))); } }
		public Func<Task> OnSelected { get; set; }

		//Used to pass data into OnSelected action
		public object Tag { get; set; }
	}
}
