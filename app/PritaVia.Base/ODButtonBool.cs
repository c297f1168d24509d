using System.Windows.Input;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>A toggle drawn as a button: its text beside IconChecked or IconUnchecked (in IsCheckedColor while checked). A tap flips
	///IsChecked and runs ConfirmChecked with the new value.</summary>
	public class ODButtonBool : ContentView {
		public static readonly BindableProperty TextProperty=BindableProperty.Create(nameof(Text),typeof(string),typeof(ODButtonBool),null);
		public static readonly BindableProperty IsCheckedProperty=BindableProperty.Create(nameof(IsChecked),typeof(bool),typeof(ODButtonBool),false,BindingMode.TwoWay,
			propertyChanged:(bindable,oldValue,newValue) => ((ODButtonBool)bindable).ShowState());
		public static readonly BindableProperty IconCheckedProperty=BindableProperty.Create(nameof(IconChecked),typeof(ImageSource),typeof(ODButtonBool),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODButtonBool)bindable).ShowState());
		public static readonly BindableProperty IconUncheckedProperty=BindableProperty.Create(nameof(IconUnchecked),typeof(ImageSource),typeof(ODButtonBool),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODButtonBool)bindable).ShowState());
		public static readonly BindableProperty IsCheckedColorProperty=BindableProperty.Create(nameof(IsCheckedColor),typeof(Color),typeof(ODButtonBool),Color.Default,
			propertyChanged:(bindable,oldValue,newValue) => ((ODButtonBool)bindable).ShowState());
		public static readonly BindableProperty ConfirmCheckedProperty=BindableProperty.Create(nameof(ConfirmChecked),typeof(ICommand),typeof(ODButtonBool),null);

		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty,value); }
		public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty,value); }
		public ImageSource IconChecked { get => (ImageSource)GetValue(IconCheckedProperty); set => SetValue(IconCheckedProperty,value); }
		public ImageSource IconUnchecked { get => (ImageSource)GetValue(IconUncheckedProperty); set => SetValue(IconUncheckedProperty,value); }
		public Color IsCheckedColor { get => (Color)GetValue(IsCheckedColorProperty); set => SetValue(IsCheckedColorProperty,value); }
		public ICommand ConfirmChecked { get => (ICommand)GetValue(ConfirmCheckedProperty); set => SetValue(ConfirmCheckedProperty,value); }

		private readonly Image _image=new Image { WidthRequest=24,HeightRequest=24,VerticalOptions=LayoutOptions.Center };
		private readonly Frame _frame;

		public ODButtonBool() {
			Label label=new Label { VerticalOptions=LayoutOptions.Center };
			label.SetBinding(Label.TextProperty,new Binding(nameof(Text),source:this));
			_frame=new Frame { Padding=8,HasShadow=false,Content=new StackLayout { Orientation=StackOrientation.Horizontal,Children={ _image,label } } };
			TapGestureRecognizer tap=new TapGestureRecognizer();
			tap.Tapped+=(sender,e) => {
				IsChecked=!IsChecked;
				if(ConfirmChecked?.CanExecute(IsChecked)==true) {
					ConfirmChecked.Execute(IsChecked);
				}
			};
			_frame.GestureRecognizers.Add(tap);
			Content=_frame;
			ShowState();
		}

		private void ShowState() {
			_image.Source=IsChecked ? IconChecked : IconUnchecked;
			_frame.BackgroundColor=IsChecked ? IsCheckedColor : Color.Default;
		}
	}
}
