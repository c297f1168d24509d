using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	///<summary>The six probing cells of a perio tooth (its binding context, a PerioToothBindable) in the tooth views (part 003's and 015's teeth have no
	///layout): the upper row's and the lower row's, each named "Probing|Direction". Through part 003's converters, each told the tooth (BindableCur), a
	///cell shows its surface's value, red where the office's limits say so, the surface's bleeding marks in the marks' colors, and a darker border while
	///it is the cell being entered; a tap selects it.</summary>
	public class PerioToothCells : Grid {
		public static readonly BindableProperty CellWidthProperty=BindableProperty.Create(nameof(CellWidth),typeof(double),typeof(PerioToothCells),-1d);
		public static readonly BindableProperty CellHeightProperty=BindableProperty.Create(nameof(CellHeight),typeof(double),typeof(PerioToothCells),-1d);
		public static readonly BindableProperty BleedingColorProperty=BindableProperty.Create(nameof(BleedingColor),typeof(Color),typeof(PerioToothCells),Color.Red);
		public static readonly BindableProperty SuppurationColorProperty=BindableProperty.Create(nameof(SuppurationColor),typeof(Color),typeof(PerioToothCells),Color.Red);
		public static readonly BindableProperty PlaqueColorProperty=BindableProperty.Create(nameof(PlaqueColor),typeof(Color),typeof(PerioToothCells),Color.Red);
		public static readonly BindableProperty CalculusColorProperty=BindableProperty.Create(nameof(CalculusColor),typeof(Color),typeof(PerioToothCells),Color.Red);

		public double CellWidth { get => (double)GetValue(CellWidthProperty); set => SetValue(CellWidthProperty,value); }
		public double CellHeight { get => (double)GetValue(CellHeightProperty); set => SetValue(CellHeightProperty,value); }
		public Color BleedingColor { get => (Color)GetValue(BleedingColorProperty); set => SetValue(BleedingColorProperty,value); }
		public Color SuppurationColor { get => (Color)GetValue(SuppurationColorProperty); set => SetValue(SuppurationColorProperty,value); }
		public Color PlaqueColor { get => (Color)GetValue(PlaqueColorProperty); set => SetValue(PlaqueColorProperty,value); }
		public Color CalculusColor { get => (Color)GetValue(CalculusColorProperty); set => SetValue(CalculusColorProperty,value); }

		private readonly GetPerioValueConverter _value=new GetPerioValueConverter();
		private readonly IsValueRedConverter _isRed=new IsValueRedConverter();
		private readonly HasBleedingFlagConverter _hasFlag=new HasBleedingFlagConverter();
		private readonly IsPerioCellSelectedConverter _isSelected=new IsPerioCellSelectedConverter();

		public PerioToothCells() {
			ColumnSpacing=RowSpacing=1;
			string[] listDirections={ "TopLeft","TopCenter","TopRight","BottomLeft","BottomCenter","BottomRight" };
			for(int i=0;i<listDirections.Length;i++) {
				Children.Add(Cell(listDirections[i]),i%3,i/3);
			}
		}

		///<summary>The converters read the new tooth before the cells do.</summary>
		protected override void OnBindingContextChanged() {
			_value.BindableCur=_isRed.BindableCur=_hasFlag.BindableCur=_isSelected.BindableCur=BindingContext as PerioToothBindable;
			base.OnBindingContextChanged();
		}

		private View Cell(string direction) {
			string cell="Probing|"+direction;
			Label value=new Label { HorizontalTextAlignment=TextAlignment.Center,TextColor=Color.Black };
			value.SetBinding(Label.TextProperty,new Binding(nameof(PerioToothBindable.ListMeasurementsForTooth),converter:_value,converterParameter:cell));
			While(value,nameof(PerioToothBindable.ListMeasurementsForTooth),_isRed,cell,Label.TextColorProperty,Color.Red);
			StackLayout marks=new StackLayout { Orientation=StackOrientation.Horizontal,Spacing=1,HorizontalOptions=LayoutOptions.Center,HeightRequest=4 };
			foreach((BleedingFlags flag,BindableProperty color) in new[] { (BleedingFlags.Blood,BleedingColorProperty),(BleedingFlags.Suppuration,SuppurationColorProperty),
				(BleedingFlags.Plaque,PlaqueColorProperty),(BleedingFlags.Calculus,CalculusColorProperty) })
			{
				BoxView mark=new BoxView { WidthRequest=4,HeightRequest=4 };
				mark.SetBinding(BoxView.ColorProperty,new Binding(color.PropertyName,source:this));
				//The bleeding converter's parameter is "Direction|Flag".
				mark.SetBinding(IsVisibleProperty,new Binding(nameof(PerioToothBindable.ListMeasurementsForTooth),converter:_hasFlag,converterParameter:direction+"|"+flag));
				marks.Children.Add(mark);
			}
			Frame frame=new Frame { Padding=0,HasShadow=false,BorderColor=Color.Gray,Content=new StackLayout { Spacing=0,VerticalOptions=LayoutOptions.Center,Children={ value,marks } } };
			frame.SetBinding(WidthRequestProperty,new Binding(nameof(CellWidth),source:this));
			frame.SetBinding(HeightRequestProperty,new Binding(nameof(CellHeight),source:this));
			frame.SetBinding(BackgroundColorProperty,nameof(PerioToothBindable.CellBackgroundColor));
			While(frame,nameof(PerioToothBindable.IsSelected),_isSelected,cell,Frame.BorderColorProperty,Color.Black);
			TapGestureRecognizer tap=new TapGestureRecognizer { CommandParameter=cell };
			tap.SetBinding(TapGestureRecognizer.CommandProperty,nameof(PerioToothBindable.CellTappedCommand));
			frame.GestureRecognizers.Add(tap);
			return frame;
		}

		///<summary>Sets the view's property to the value while the converter, given the tooth's path and the cell, says true.</summary>
		private static void While(View view,string path,IValueConverter converter,string cell,BindableProperty property,object value) {
			view.Triggers.Add(new DataTrigger(view.GetType()) { Binding=new Binding(path,converter:converter,converterParameter:cell),Value=true,
				Setters={ new Setter { Property=property,Value=value } } });
		}
	}
}
