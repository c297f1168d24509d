/*
 * Turns a send status into an image embedded in the assembly that holds ViewModelBase, for binding
 * a message's status icon. Failed, NotSent and Error share one icon, Blue gets another, and any
 * other status yields null, so no image is shown.
 */
using System;
using System.Reflection;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;


namespace PritaVia.Shared
{
	public class MessageStatusToIconConverter : ODConverterAbs
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A null value fails this check too, so it throws instead of falling through to null.
			if (!(value is RenneRen.SendStatus)) {
				throw new Exception("Value is not SendStatus in MessageStatusToIconConverter.");
			}

			switch ((RenneRen.SendStatus)value) {
			case RenneRen.SendStatus.Failed:
			case RenneRen.SendStatus.NotSent:
			case RenneRen.SendStatus.Error:
				return ImageSource.FromResource("PritaVia.Base.Resources.ic_close_36pt.png", Assembly.GetAssembly(typeof(PritaVia.Base.ViewModelBase))); 
			case RenneRen.SendStatus.Blue:
				return ImageSource.FromResource("PritaVia.Base.Resources.bluedot_36pt.png", Assembly.GetAssembly(typeof(PritaVia.Base.ViewModelBase)));
			default:
				return null;                   
			}
		}
	}
}
