/*
 * Builds the data template for one production row: a card whose coloured header shows the item's
 * description and status, above a six-column details strip of titled cells. Each value is a
 * binding to a property of the row item. The amount override entry is the only editable field, and
 * its change callback is bound to the page's view model rather than the row. Styling values are
 * looked up in the page's resources first, then in the application's.
 */
#pragma warning disable RECS0092 // Convert field to readonly
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.Business.Staff;
using WeldaNex;
using WeldaNex.WebTypes.Shared.PaymentPlanModule;
using WeldaNex.WebTypes.Shared.PaymentPlanModule.Response;
using System;
using System.Drawing;
using WeldaNex.WebTypes.Shared.CanadianElectronicBenefits.EB834.Common;
using WeldaNex.WebTypes.Shared.PaymentPlanModule.ErrorResponse;
using WeldaNex.WebTypes.Shared.PaymentPlanModule.Request;
using WeldaNex.WebTypes.Shared.Statements;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Util = PritaVia.Base.Util;

namespace PritaVia.Shared.Pages.Staff {
	public partial class PaymentPlanModuleEditPage {

		private DataTemplate CreateProductionTemplate() {
			return new DataTemplate(() => {
				// Checks the page's own dictionary first so a page can override an
				// application-wide resource; any other key is read from the application's
				// dictionary.
				object GetResource(string key) {
					if(Resources!=null && Resources.TryGetValue(key,out object value)) {
						return value;
					}
					return Application.Current.Resources[key];
				}
				// Only iOS and Android get a named size; on any other platform the header labels
				// keep their default font size.
				void SetHeaderFontSize(Label label) {
					if(Device.RuntimePlatform==Device.iOS) {
						label.FontSize=Device.GetNamedSize(NamedSize.Large,typeof(Label));
					}
					else if(Device.RuntimePlatform==Device.Android) {
						label.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
					}
				}
				Label CreateTitleLabel(string text) {
					return new Label {
						Text=text,
						TextColor=(Xamarin.Forms.Color)GetResource("colorLabel"),
						FontAttributes=FontAttributes.Bold,
						Padding=new Thickness(5,0),
					};
				}
				// The value goes in row 1 of its cell, under the title label in row 0.
				Label CreateValueLabel(Binding binding) {
					Label label=new Label {
						TextColor=(Xamarin.Forms.Color)GetResource("colorLabel"),
						Padding=new Thickness(5,0),
					};
					Grid.SetRow(label,1);
					label.SetBinding(Label.TextProperty,binding);
					return label;
				}
				// Each white cell has margins that leave gaps around it. The dark grid background
				// and column spacing show through those gaps as separator lines.
				Grid CreateCell(int column,string title,View viewValue) {
					Grid gridCell=new Grid {
						BackgroundColor=Xamarin.Forms.Color.White,
						Margin=new Thickness(0,1,1,1),
						Padding=new Thickness(0),
					};
					Grid.SetRow(gridCell,0);
					Grid.SetColumn(gridCell,column);
					Label labelTitle=CreateTitleLabel(title);
					Grid.SetRow(labelTitle,0);
					gridCell.Children.Add(labelTitle);
					gridCell.Children.Add(viewValue);
					return gridCell;
				}
				// The cornerRadius resource must be stored as a float, because unboxing a boxed
				// double with this cast would throw InvalidCastException.
				Frame frameCard=new Frame {
					Margin=new Thickness(5),
					Padding=new Thickness(0),
					CornerRadius=(float)GetResource("cornerRadius"),
					IsClippedToBounds=true,
				};
				StackLayout stackLayout=new StackLayout { Spacing=0 };
				//Header
				Label labelDescription=new Label {
					Padding=new Thickness(3),
					TextColor=(Xamarin.Forms.Color)GetResource("colorLight"),
					FontAttributes=FontAttributes.Bold,
				};
				Grid.SetColumn(labelDescription,0);
				Grid.SetColumnSpan(labelDescription,2);
				labelDescription.SetBinding(Label.TextProperty,"Description");
				SetHeaderFontSize(labelDescription);
				// The status label shares the description's cell but is aligned to the end, so the
				// two texts sit at opposite sides of the header.
				Label labelStatus=new Label {
					Padding=new Thickness(3),
					TextColor=(Xamarin.Forms.Color)GetResource("colorLight"),
					FontAttributes=FontAttributes.Bold,
					HorizontalTextAlignment=TextAlignment.End,
				};
				Grid.SetColumn(labelStatus,0);
				Grid.SetColumnSpan(labelStatus,2);
				labelStatus.SetBinding(Label.TextProperty,"ProductionStatus");
				SetHeaderFontSize(labelStatus);
				Grid gridHeader=new Grid();
				gridHeader.Children.Add(labelDescription);
				gridHeader.Children.Add(labelStatus);
				Frame frameHeader=new Frame {
					BackgroundColor=(Xamarin.Forms.Color)GetResource("colorSecondary"),
					Padding=new Thickness(0,5,0,5),
					Margin=new Thickness(0),
					CornerRadius=0,
					HasShadow=false,
					Content=gridHeader,
				};
				stackLayout.Children.Add(frameHeader);
				//Details
				Grid gridDetails=new Grid {
					ColumnSpacing=2,
					BackgroundColor=Xamarin.Forms.Color.DarkSlateGray,
					Padding=new Thickness(0),
					Margin=new Thickness(0),
				};
				// Six equal star columns give each cell one sixth of the card's width.
				for(int i=0;i<6;i++) {
					gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				}
				// The converter is looked up once per card and shared by both date bindings.
				IValueConverter converterShortDate=(IValueConverter)GetResource("ToShortDateConverter");
				gridDetails.Children.Add(CreateCell(0,"Date Added",CreateValueLabel(new Binding("CreditDate",converter:converterShortDate))));
				gridDetails.Children.Add(CreateCell(1,"Date",CreateValueLabel(new Binding("ProductionDate",converter:converterShortDate))));
				gridDetails.Children.Add(CreateCell(2,"Clinic",CreateValueLabel(new Binding("ClinicDescription"))));
				// The C format string renders the amount as currency using the current culture.
				gridDetails.Children.Add(CreateCell(3,"Amount",CreateValueLabel(new Binding("AmountOriginal",stringFormat:"{0:C}"))));
				ODEntryDouble entryAmountOverride=new ODEntryDouble();
				Grid.SetRow(entryAmountOverride,1);
				// The override uses a two-way-capable entry bound to AmountOverride instead of a
				// label, so the user can edit it in place.
				entryAmountOverride.SetBinding(ODEntryDouble.DoubleValueProperty,"AmountOverride");
				entryAmountOverride.SetValue(ODEntryDouble.LeadingCharacterProperty,"$");
				entryAmountOverride.TextColor=(Xamarin.Forms.Color)GetResource("colorLabel");
				// Because the source is the page, this path resolves against the page's
				// BindingContext, so the entry calls the view model's RefreshAction rather than
				// something on the row item.
				entryAmountOverride.SetBinding(ODEntryDouble.OnDoubleChangedProperty,new Binding("BindingContext.RefreshAction",source:this));
				entryAmountOverride.Margin=new Thickness(5,0);
				gridDetails.Children.Add(CreateCell(4,"Amount Override",entryAmountOverride));
				gridDetails.Children.Add(CreateCell(5,"Amount Remaining",CreateValueLabel(new Binding("AmountRemaining",stringFormat:"{0:C}"))));
				stackLayout.Children.Add(gridDetails);
				frameCard.Content=stackLayout;
				return frameCard;
			});
		}
	}
}
