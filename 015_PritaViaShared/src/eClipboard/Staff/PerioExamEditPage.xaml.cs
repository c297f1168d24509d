using System;
using System.Collections.Generic;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	public partial class PerioExamEditPage : PageBase{
		public int PeekSize{
			get{
				return (int)GetValue(PeekSizeProperty);
			}
			set{
				SetValue(PeekSizeProperty,value);
			}
		}
		private BindableProperty PeekSizeProperty = BindableProperty.Create(
			propertyName: nameof(PeekSize),
			returnType: typeof(int),
			declaringType: typeof(PerioExamEditPage),
			defaultValue: 60,
			defaultBindingMode: BindingMode.TwoWay
			);

		public PerioExamEditPage(PatientX patient,PerioExamX exam,List<PerioMeasureX> listMeasurements){
			InitializeComponent();
			var vm=new PerioExamEditVM(patient,exam,listMeasurements,ScrollToTooth);
			vm.AnimateRecordingStart=StartRecordingAnimation;//Occurs when VM says we should animate because recording starts
			vm.AnimateRecordingStop=StopRecordingAnimation;//Occurs when VM says we should stop animation because recording ends
			BindingContext=vm;
			_odFlipView.OnFlip=(IsInverted)=>{
				// Peek size is recomputed on every flip as a quarter of the page width, e.g. 800
				// wide gives 200.
				PeekSize=(int)Math.Floor(Width/4f);
			};
		}

		#region Voice Control Animations
		Animation _animationToRepeat;
		///<summary>This animation is bound to the Recording Label and starts off hidden, but then fades into view and then back out. Then this cycle repeats until animation is stopped.</summary>
		public void StartRecordingAnimation(){
			_animationToRepeat=new Animation();
			// Opacity runs 1 to 0 over the first half and 0 to 1 over the second; with a length of
			// 2000 ms at a 16 ms rate, each full blink takes two seconds.
			_animationToRepeat.Add(0, 0.5,new Animation(async input=>_recordingFrame.Opacity=input,1.0,0.0,Easing.CubicInOut));
			_animationToRepeat.Add(0.5, 1,new Animation(async input=>_recordingFrame.Opacity=input,0.0,1.0,Easing.CubicInOut));
			// The repeat callback always returns true, so the blink keeps cycling until the
			// animation named after the frame is aborted.
			_animationToRepeat.Commit(_recordingFrame, nameof(_recordingFrame),16,2000,null,(d,f)=>_recordingFrame.Opacity=1,()=>true);
		}
		public void StopRecordingAnimation(){
			// Opacity is set to 0 after the abort, whose finished callback sets it to 1, so the frame
			// ends up hidden whatever point the cycle had reached.
			_recordingFrame?.AbortAnimation(nameof(_recordingFrame));
			_recordingFrame.Opacity=0;
		}
		#endregion

		public Action<object> ScrollToTooth=>(object targetItem)=>{
			if(targetItem==null) return;
			var index=0;
			var foundIt=false;
			// Matching is by reference, not by value; an item that is not in the carousel's source
			// leaves the carousel where it is.
			foreach(var item in _ToothChartCarousel.ItemsSource){
				if(item==targetItem) {
					foundIt=true;
					break;
				}
				index++;
			}
			if(foundIt)
				_ToothChartCarousel.ScrollTo(index,position: ScrollToPosition.Center);
		};
	}




}
