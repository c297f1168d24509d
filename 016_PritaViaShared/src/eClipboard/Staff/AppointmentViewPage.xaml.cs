/*
 * Builds the row template for the procedure list on a staff appointment page. Each row is an
 * eight-column grid whose controls bind to properties of the row's item. The selection box is the
 * exception: its enabled state follows the page's own binding context. The fee column is formatted
 * by a converter taken from page resources, or from application resources as a fallback.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentViewPage : Base.PageBase	{

		///<summary>Row of the procedure list: a selection box that is enabled while the page is editing, followed by status, priority, tooth, surface, code, description and fee.</summary>
		private DataTemplate CreateProcedureTemplate() {
			// The factory runs once for every row created, so each row gets its own controls and
			// repeats the resource lookup below.
			return new DataTemplate(() => {
				Grid grid=new Grid {
					HorizontalOptions=LayoutOptions.FillAndExpand
				};
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				// The description column gets 5 stars and the other seven get 1 each, for 12 in
				// all, so the description takes 5/12 of the row width and every other column 1/12.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(5,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				CheckBox checkSelected=new CheckBox();
				Grid.SetColumn(checkSelected,0);
				// The source is pageRoot because a row's binding context is its item, so this path
				// would otherwise resolve against the item.
				checkSelected.SetBinding(VisualElement.IsEnabledProperty,new Binding("BindingContext.IsEditing",source:pageRoot));
				// TwoWay writes a tick back to the item's IsSelected.
				checkSelected.SetBinding(CheckBox.IsCheckedProperty,new Binding("IsSelected",BindingMode.TwoWay));
				grid.Children.Add(checkSelected);
				Label labelProcStatus=new Label();
				Grid.SetColumn(labelProcStatus,1);
				labelProcStatus.SetBinding(Label.TextProperty,"ProcStatus");
				grid.Children.Add(labelProcStatus);
				Label labelPriority=new Label();
				Grid.SetColumn(labelPriority,2);
				labelPriority.SetBinding(Label.TextProperty,"PriorityDefName");
				grid.Children.Add(labelPriority);
				Label labelToothNum=new Label();
				Grid.SetColumn(labelToothNum,3);
				labelToothNum.SetBinding(Label.TextProperty,"ToothNum");
				grid.Children.Add(labelToothNum);
				Label labelSurf=new Label();
				Grid.SetColumn(labelSurf,4);
				labelSurf.SetBinding(Label.TextProperty,"Surf");
				grid.Children.Add(labelSurf);
				Label labelProcCode=new Label();
				Grid.SetColumn(labelProcCode,5);
				labelProcCode.SetBinding(Label.TextProperty,"ProcCode");
				grid.Children.Add(labelProcCode);
				Label labelDescription=new Label();
				Grid.SetColumn(labelDescription,6);
				labelDescription.SetBinding(Label.TextProperty,"Description");
				grid.Children.Add(labelDescription);
				Label labelProcFee=new Label();
				Grid.SetColumn(labelProcFee,7);
				object currencyFormat;
				// If neither resource set holds a converter, the cast below yields null and the
				// fee shows unformatted.
				if(!Resources.TryGetValue("CurrencyFormat",out currencyFormat)) {
					Application.Current?.Resources.TryGetValue("CurrencyFormat",out currencyFormat);
				}
				labelProcFee.SetBinding(Label.TextProperty,new Binding("ProcFee",converter:currencyFormat as IValueConverter));
				grid.Children.Add(labelProcFee);
				return grid;
			});
		}
	}

}
