/*
 * Holds the state of a two-pane page: a primary and a secondary child view model, the star width
 * of the primary column, and a full-screen toggle. The constructor reads an optional
 * SplitPageAttribute from the secondary view model's runtime type. That attribute decides whether
 * full screen is offered, where its button goes and how wide the primary column is. Page lifecycle
 * calls go to both child view models together.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Xamarin.Forms;

using Device = Xamarin.Forms.Device;

namespace PritaVia.Base {
	public class SplitPageVM<VM1, VM2> : ViewModelBase
		where VM1 : ViewModelBase
		where VM2 : ViewModelBase {
		/// <summary>
		/// Star width of the primary column. It is 2* unless the attribute overrides it, and an
		/// absolute 0 while full screen is on.
		/// </summary>
		public GridLength PrimaryGridWidth { get => GetBindableProperty(() => PrimaryGridWidth, new GridLength(2, GridUnitType.Star)); set => SetBindableProperty(() => PrimaryGridWidth, value); }

		public VM1 ViewModelPrimary { get => GetBindableProperty(() => ViewModelPrimary, default(VM1)); set => SetBindableProperty(() => ViewModelPrimary, value); }
		public VM2 ViewModelSecondary { get => GetBindableProperty(() => ViewModelSecondary, default(VM2)); set => SetBindableProperty(() => ViewModelSecondary, value); }

		public bool CanFullScreen { get => GetBindableProperty(() => CanFullScreen, false); set => SetBindableProperty(() => CanFullScreen, value); }
		public bool IsFullScreen { get => GetBindableProperty(() => IsFullScreen, false); set => SetBindableProperty(() => IsFullScreen, value); }
		public ButtonLocation FullScreenButtonLocation { get => GetBindableProperty(() => FullScreenButtonLocation, ButtonLocation.TopRight); set => SetBindableProperty(() => FullScreenButtonLocation, value); }

		public SplitPageVM(VM1 viewModelPrimary, VM2 viewModelSecondary) {
			ViewModelPrimary = viewModelPrimary;
			ViewModelSecondary = viewModelSecondary;

			// The attribute is looked up on the secondary view model's actual type, so each
			// secondary screen sets up its own split. With no attribute, every default stays.
			SplitPageAttribute attr = (SplitPageAttribute)Attribute.GetCustomAttribute(ViewModelSecondary.GetType(), typeof(SplitPageAttribute));
			if (attr != null) {
				// Full screen is offered only when IsRunningOnTablet is true and the attribute
				// allows it.
				CanFullScreen = IsRunningOnTablet && attr.CanFullScreen;
				FullScreenButtonLocation = attr.FullScreenButtonLocation;
				if (attr.PrimaryGridWidthOverride != 0) {
					PrimaryGridWidth = new GridLength(attr.PrimaryGridWidthOverride, GridUnitType.Star);
				}
			}
		}

		/// <summary>
		/// Entering full screen collapses the primary column to zero width. Leaving it reads the
		/// attribute again to restore the width. The width is chosen from the old IsFullScreen
		/// value, and only then is the flag flipped.
		/// </summary>
		public IAsyncCommand ToggleFullScreen => SetCommandReentranceBlockAsync(() => ToggleFullScreen, async () => {
			if (IsFullScreen) {
				SplitPageAttribute attr = (SplitPageAttribute)Attribute.GetCustomAttribute(ViewModelSecondary.GetType(), typeof(SplitPageAttribute));
				if (attr != null && attr.PrimaryGridWidthOverride != 0) {
					// Restores the attribute's width; as in the constructor, an override of
					// 0 falls back to the default of 2.
					PrimaryGridWidth = new GridLength(attr.PrimaryGridWidthOverride, GridUnitType.Star);
				} else {
					PrimaryGridWidth = new GridLength(2, GridUnitType.Star);
				}
			} else {
				PrimaryGridWidth = new GridLength(0);
			}
			IsFullScreen = !IsFullScreen;
		});
		/// <summary>
		/// Starts the appearing commands of both children and returns one task that combines them.
		/// </summary>
		public override Task OnAppearing() => TaskEx.WhenAll(
			ViewModelPrimary.AppearingCommand.ExecuteAsync(),
			ViewModelSecondary.AppearingCommand.ExecuteAsync()
		);
		public override Task OnDisappearing() => TaskEx.WhenAll(
			ViewModelPrimary.DisappearingCommand.ExecuteAsync(),
			ViewModelSecondary.DisappearingCommand.ExecuteAsync()
		);
		public override Task OnPagePopped() => TaskEx.WhenAll(
			ViewModelPrimary.InvokePagePopped(),
			ViewModelSecondary.InvokePagePopped()
		);
	}

	public class SplitPageAttribute : Attribute {
		public bool CanFullScreen { get; set; }
		/// <summary>
		/// Defaults to 2, which matches the view model's own default. A value of 0 counts as no
		/// override.
		/// </summary>
		public double PrimaryGridWidthOverride { get; set; } = 2;
		public ButtonLocation FullScreenButtonLocation { get; set; } = ButtonLocation.TopRight;

		public SplitPageAttribute() { }
		public SplitPageAttribute(bool canFullScreen) {
			CanFullScreen = canFullScreen;
		}
	}
}
