using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>A color fade, which the perio keypad's keys run when tapped.</summary>
	public static class ColorAnimationExtensions {
		///<summary>Fades from fromColor to toColor over length milliseconds, handing each step's color to callback. The task tells whether
		///the fade was cancelled.</summary>
		public static Task<bool> ColorTo(this VisualElement self,Color fromColor,Color toColor,Action<Color> callback,uint length=250,Easing easing=null) {
			TaskCompletionSource<bool> taskCompletionSource=new TaskCompletionSource<bool>();
			Func<double,Color> transform=t => Color.FromRgba(
				fromColor.R+t*(toColor.R-fromColor.R),
				fromColor.G+t*(toColor.G-fromColor.G),
				fromColor.B+t*(toColor.B-fromColor.B),
				fromColor.A+t*(toColor.A-fromColor.A));
			self.Animate(nameof(ColorTo),transform,callback,16,length,easing,(color,isCancelled) => taskCompletionSource.SetResult(isCancelled));
			return taskCompletionSource.Task;
		}
	}
}
