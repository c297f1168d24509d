/*
 * Builds in code the list-cell template the popup uses to show each procedure as a card: a header
 * strip with description and procedure code, then a two-by-two detail grid holding tooth number,
 * surface, status and an Include toggle. CreateProcTemplate's factory calls CreateDetailCell for
 * each labelled field. Both look up colors and styles through GetStaticResource, which checks the
 * page's own resources before the application's. Every binding is a relative path, so each list
 * item must expose a Proc object and an AddToPlan boolean.
 */
using PritaVia.Base;
using PritaVia.Base.Controls;
using PritaVia.Base.Services;
using PritaVia.Base.Utils;
using PritaVia.Shared.Models;
using PritaVia.Shared.Pages.Charting;
using PritaVia.Shared.Pages.Patients;
using PritaVia.Shared.Pages.Patients.ChartModule;
using WeldaNex;
using WeldaNex.Mobile;
using xCodeBaseStandard.ExtensionMethods;
using xCodeBaseStandard.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatPlanModuleEditPlanAddProcPopup : PopupPageBase {

		private DataTemplate CreateProcTemplate() {
			// The factory runs once per realized cell, so each cell gets fresh views that bind to
			// its own item.
			return new DataTemplate(() => {
				Label labelDescription=new Label {
					TextColor=GetStaticResource<Color>("colorLight"),
					FontAttributes=FontAttributes.Bold,
					HorizontalOptions=LayoutOptions.StartAndExpand,
					VerticalOptions=LayoutOptions.StartAndExpand
				};
				labelDescription.SetBinding(Label.TextProperty,"Proc.Description");
				Frame frameDescription=new Frame {
					BackgroundColor=GetStaticResource<Color>("colorSecondary"),
					CornerRadius=0,
					Padding=new Thickness(3),
					HasShadow=false,
					Content=labelDescription
				};
				// Description spans columns 0–1 and the procedure code spans columns 2–3, so the
				// code sits to the right of the description in the header's single auto-height
				// row.
				Grid.SetColumn(frameDescription,0);
				Grid.SetColumnSpan(frameDescription,2);
				Label labelProcCode=new Label {
					TextColor=GetStaticResource<Color>("colorLight"),
					FontAttributes=FontAttributes.Bold,
					HorizontalOptions=LayoutOptions.EndAndExpand,
					VerticalOptions=LayoutOptions.StartAndExpand
				};
				labelProcCode.SetBinding(Label.TextProperty,"Proc.ProcCode");
				Frame frameProcCode=new Frame {
					BackgroundColor=GetStaticResource<Color>("colorSecondary"),
					CornerRadius=0,
					Padding=new Thickness(3),
					HasShadow=false,
					Content=labelProcCode
				};
				Grid.SetColumn(frameProcCode,2);
				Grid.SetColumnSpan(frameProcCode,2);
				Grid gridHeader=new Grid();
				gridHeader.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				gridHeader.Children.Add(frameDescription);
				gridHeader.Children.Add(frameProcCode);
				Frame frameHeader=new Frame {
					Padding=new Thickness(3),
					Margin=new Thickness(0),
					CornerRadius=0,
					BackgroundColor=GetStaticResource<Color>("colorSecondary"),
					IsClippedToBounds=true,
					HasShadow=false,
					Content=gridHeader
				};
				Grid gridDetails=new Grid {
					Style=GetStaticResource<Style>("GridStylized")
				};
				gridDetails.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				gridDetails.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				// Cells fill (0,0), (0,1) and (1,0); (1,1) is left for the Include button. The
				// first cell drops its left margin so it lines up with the card edge.
				gridDetails.Children.Add(CreateDetailCell("Tooth Number","Proc.ToothNum",new Thickness(0,1,1,1),0,0));
				gridDetails.Children.Add(CreateDetailCell("Surface","Proc.Surf",new Thickness(1),0,1));
				gridDetails.Children.Add(CreateDetailCell("Status","Proc.ProcStatus",new Thickness(1),1,0));
				ODButtonBool buttonInclude=new ODButtonBool {
					WidthRequest=200,
					HeightRequest=50,
					Margin=new Thickness(5)
				};
				Grid.SetRow(buttonInclude,1);
				Grid.SetColumn(buttonInclude,1);
				buttonInclude.SetValue(ODButton.TextProperty,"Include");
				// The SVG markup extension is invoked directly to get an ImageSource outside XAML,
				// one icon for each check state.
				buttonInclude.IconUnchecked=(ImageSource)((IMarkupExtension)new SvgResourceExtension { Source="PritaVia.Base.Resources.square_uncheck_regular.svg" }).ProvideValue(null);
				buttonInclude.IconChecked=(ImageSource)((IMarkupExtension)new SvgResourceExtension { Source="PritaVia.Base.Resources.square_check_regular.svg" }).ProvideValue(null);
				buttonInclude.IsCheckedColor=GetStaticResource<Color>("colorSecondary");
				// The toggle's checked state follows the item's AddToPlan value, which marks
				// whether this procedure is included.
				buttonInclude.SetBinding(ODButtonBool.IsCheckedProperty,"AddToPlan");
				gridDetails.Children.Add(buttonInclude);
				StackLayout stackLayout=new StackLayout {
					Spacing=0
				};
				stackLayout.Children.Add(frameHeader);
				stackLayout.Children.Add(gridDetails);
				// The outer frame rounds and clips the card, so the square-cornered header is
				// trimmed to the card's corners. The cornerRadius resource must be stored as a
				// float, or the unboxing cast fails.
				Frame frameCard=new Frame {
					Margin=new Thickness(10),
					Padding=new Thickness(0),
					CornerRadius=GetStaticResource<float>("cornerRadius"),
					IsClippedToBounds=true,
					Content=stackLayout
				};
				return new ViewCell { View=frameCard };
			});
		}

		/// <summary>
		/// Returns a frame already placed at the given row and column, so the caller only adds it
		/// to the grid. The header text is fixed while the value label binds to bindingPath.
		/// </summary>
		private Frame CreateDetailCell(string header,string bindingPath,Thickness margin,int row,int column) {
			Label labelHeader=new Label {
				Text=header,
				Style=GetStaticResource<Style>("GridHeaderLabel")
			};
			Label labelValue=new Label {
				TextColor=GetStaticResource<Color>("colorLabel"),
				Padding=new Thickness(3)
			};
			labelValue.SetBinding(Label.TextProperty,bindingPath);
			StackLayout stackLayout=new StackLayout {
				BackgroundColor=Color.White,
				Margin=margin,
				Padding=new Thickness(0)
			};
			stackLayout.Children.Add(labelHeader);
			stackLayout.Children.Add(labelValue);
			Frame frame=new Frame {
				Style=GetStaticResource<Style>("GridFrame"),
				Content=stackLayout
			};
			Grid.SetRow(frame,row);
			Grid.SetColumn(frame,column);
			return frame;
		}

		/// <summary>
		/// A key found in the page's resources wins. Otherwise the application dictionary's indexer
		/// is used, which throws if the key is missing. A stored value of a different type makes
		/// the cast throw.
		/// </summary>
		private T GetStaticResource<T>(string key) {
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return (T)value;
			}
			return (T)Application.Current.Resources[key];
		}
	}
}
