/*
 * Holds the data for one menu entry. Icon loads the embedded resource named by IconSource from the
 * assembly containing LoadingVM, and JSON serialization skips Icon and OnSelected.
 */
using System;
using PritaVia.Base;
using System.Reflection;
using PritaVia.Shared.eClipboard.Common;
using Newtonsoft.Json;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace PritaVia.Shared
{
	public class MenuItem
	{
		public string 				Title		{get;set;}
		public string 				IconSource	{get;set;}
		[JsonIgnore]
		public ImageSource			Icon	=>	ImageSource.FromResource(IconSource, Assembly.GetAssembly(typeof(LoadingVM)));
		[JsonIgnore]
		public Func<Task>			OnSelected	{get;set;}
		public object				Tag			{get;set;}
	}
}
