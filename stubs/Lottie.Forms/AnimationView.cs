// Stands in for Lottie.Forms' AnimationView (package not served here): a view for a Lottie animation file. With no
// renderer here it draws no frames; it holds its settings and tells when it was asked to play.
using System;
using Xamarin.Forms;

namespace Lottie.Forms {
	///<summary>What the animation does when it reaches its end.</summary>
	public enum RepeatMode {
		///<summary>Starts again from the beginning.</summary>
		Restart,
		///<summary>Plays backwards to the beginning, then forwards again.</summary>
		Reverse,
		///<summary>Keeps playing forwards without end.</summary>
		Infinite,
	}

	public class AnimationView : View {
		public static readonly BindableProperty AnimationProperty = BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView), null);
		public static readonly BindableProperty AutoPlayProperty = BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), true);
		public static readonly BindableProperty RepeatModeProperty = BindableProperty.Create(nameof(RepeatMode), typeof(RepeatMode), typeof(AnimationView), RepeatMode.Restart);
		public static readonly BindableProperty IsAnimatingProperty = BindableProperty.Create(nameof(IsAnimating), typeof(bool), typeof(AnimationView), false);

		///<summary>The animation file, e.g. the name of a bundled .json asset.</summary>
		public string Animation {
			get { return (string)GetValue(AnimationProperty); }
			set { SetValue(AnimationProperty, value); }
		}

		///<summary>When true the animation plays as soon as it is loaded.</summary>
		public bool AutoPlay {
			get { return (bool)GetValue(AutoPlayProperty); }
			set { SetValue(AutoPlayProperty, value); }
		}

		public RepeatMode RepeatMode {
			get { return (RepeatMode)GetValue(RepeatModeProperty); }
			set { SetValue(RepeatModeProperty, value); }
		}

		///<summary>True once the animation was asked to play.</summary>
		public bool IsAnimating {
			get { return (bool)GetValue(IsAnimatingProperty); }
			private set { SetValue(IsAnimatingProperty, value); }
		}

		///<summary>Plays the animation from its start.</summary>
		public void PlayAnimation() {
			IsAnimating = true;
		}
	}
}
