/*
 * Builds a list-row template in which each item shows its start date on the left and its drug name
 * and dispense amount, joined by a comma, on the right.
 */
using CommonLibrary;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.MobileWeb
{
	public partial class PatientView : PritaVia.Base.ContentViewBase
	{
		private DataTemplate LoadDataTemplate()
		{
			// The factory runs once for each row created, so each row gets its own grid, labels
			// and spans, bound to that row's item.
			return new DataTemplate(()=>
			{
				Grid grid=new Grid
				{
					RowDefinitions=
					{
						new RowDefinition{Height=new GridLength(1,GridUnitType.Auto)}
					},
					ColumnDefinitions=
					{
						new ColumnDefinition{Width=new GridLength(125,GridUnitType.Absolute)},
						new ColumnDefinition{Width=new GridLength(1,GridUnitType.Star)}
					}
				};
				Label labelDate=new Label
				{
					FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
					TextColor=(Color)Application.Current.Resources["colorLabelDark"],
					HorizontalTextAlignment=TextAlignment.Start,
					VerticalTextAlignment=TextAlignment.Center
				};
				// Application resources must hold this converter and colorLabelDark, or the
				// resource lookup throws while a row is being built.
				labelDate.SetBinding(Label.TextProperty,new Binding("RxDateStart",BindingMode.Default,(IValueConverter)Application.Current.Resources["ToShortDateConverter"]));
				grid.Children.Add(labelDate,0,0);
				Span spanDrugName=new Span{TextColor=(Color)Application.Current.Resources["colorLabelDark"]};
				spanDrugName.SetBinding(Span.TextProperty,new Binding("DrugName"));
				Span spanDispenseAmount=new Span{TextColor=(Color)Application.Current.Resources["colorLabelDark"]};
				spanDispenseAmount.SetBinding(Span.TextProperty,new Binding("DispenseAmount"));
				// Because the spans share one label, the three pieces wrap as one text, so a name
				// A with amount 30 reads "A, 30".
				grid.Children.Add(new Label
				{
					FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
					TextColor=(Color)Application.Current.Resources["colorLabelDark"],
					HorizontalTextAlignment=TextAlignment.Start,
					VerticalTextAlignment=TextAlignment.Center,
					FormattedText=new FormattedString
					{
						Spans=
						{
							spanDrugName,
							new Span{Text=", ",TextColor=(Color)Application.Current.Resources["colorLabelDark"]},
							spanDispenseAmount
						}
					}
				},1,0);
				return grid;
			});
		}
	}
}
