/*
 * Builds the view in code by merging styles and row templates, binding a StackLayout to its own
 * TpRows, and switching between horizontal and vertical template selectors as orientation changes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.Pages.Staff
{
	public partial class TpRowGroupTemplate : ContentViewBase
	{
		/// <summary>
		/// 
		/// https://docs.microsoft.com/en-us/xamarin/xamarin-forms/app-fundamentals/visual-state-manager
		/// </summary>
		private void InitializeComponent()
		{
			_tpRows = this;
			var templates = new ResourceDictionary
			{
				{ "GridHeaderLabel", new Style(typeof(Label))
				{
					Setters = {
						new Setter{ Property = Label.PaddingProperty, Value=new Thickness(0)},
						new Setter{ Property = Label.FontAttributesProperty, Value=FontAttributes.Bold},
						new Setter{ Property = Label.TextColorProperty, Value=Color.SlateGray}
					},
				} },
				{ "GridFrame", new Style(typeof(Frame))
				{
					Setters = {
						new Setter{ Property = Frame.MarginProperty, Value=new Thickness(0,1,1,1)},
						new Setter{ Property = Frame.PaddingProperty, Value=new Thickness(5)},
						new Setter{ Property = Frame.HeightRequestProperty, Value=60d},
						new Setter{ Property = Frame.CornerRadiusProperty, Value=5f}
					},
				} },
			};
			#region DataTemplate LoadTemplate
			var tpRowTotalTablet = new DataTemplate(LoadTpRowTotalTablet);
			templates.Add("tpRowTotalTablet", tpRowTotalTablet);
			var tpRowProcMobile = new DataTemplate(LoadTpRowProcMobile);
			templates.Add("tpRowProcMobile", tpRowProcMobile);
			var tpRowTotalMobile = new DataTemplate(LoadTpRowTotalMobile);
			templates.Add("tpRowTotalMobile", tpRowTotalMobile);
			var tpRowProcTabletHorizontal = new DataTemplate(LoadTpRowProcTabletHorizontal);
			templates.Add("tpRowProcTabletHorizontal", tpRowProcTabletHorizontal);
			var tpRowProcTabletVertical = new DataTemplate(LoadTpRowProcTabletVertical);
			templates.Add("tpRowProcTabletVertical", tpRowProcTabletVertical);
			var tpRowTotalTabletHorizontal = new DataTemplate(LoadTpRowTotalTabletHorizontal);
			templates.Add("tpRowTotalTabletHorizontal", tpRowTotalTabletHorizontal);
			var tpRowTotalTabletVertical = new DataTemplate(LoadTpRowTotalTabletVertical);
			templates.Add("tpRowTotalTabletVertical", tpRowTotalTabletVertical);

			templates.Add("TpRowTemplateSelectorHorizontal", new TpRowTemplateSelector(){
				TpRowProc=ForIdiom(tpRowProcMobile, tpRowProcTabletHorizontal),
				TpRowSubTotal=ForIdiom(tpRowTotalMobile, tpRowTotalTabletHorizontal),
				TpRowTotal=ForIdiom(tpRowTotalMobile, tpRowTotalTabletHorizontal),
			});
			templates.Add("TpRowTemplateSelectorVertical", new TpRowTemplateSelector(){
				TpRowProc=ForIdiom(tpRowProcMobile, tpRowProcTabletVertical),
				TpRowSubTotal=ForIdiom(tpRowTotalMobile, tpRowTotalTabletVertical),
				TpRowTotal=ForIdiom(tpRowTotalMobile, tpRowTotalTabletVertical),
			});
			#endregion
			Resources = new ResourceDictionary
			{
				MergedDictionaries = { templates, new PritaViaResourceDictionary() }
			};
			BackgroundColor = (Color)this.Resources["colorPageBackground"];
			var stackLayout = new StackLayout()
			{
				BackgroundColor = (Color)this.Resources["colorPageBackground"],
			};
			stackLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("TpRows", source: _tpRows));
			BindableLayout.SetItemTemplateSelector(stackLayout, (DataTemplateSelector)this.Resources["TpRowTemplateSelectorHorizontal"]);
			VisualStateManager.GetVisualStateGroups(stackLayout).Add(
				new VisualStateGroup(){
					States ={
						new VisualState(){
							Name="Landscape",
							StateTriggers={
								new OrientationStateTrigger{ Orientation = DeviceOrientation.Landscape}
							},
							Setters={
								new Setter{ Property=BindableLayout.ItemTemplateSelectorProperty, Value=Resources["TpRowTemplateSelectorHorizontal"]}

							}
						},
						new VisualState(){
							Name="Portrait",
							StateTriggers={
								new OrientationStateTrigger{ Orientation=DeviceOrientation.Portrait},
							},
							Setters={
								new Setter{ Property=BindableLayout.ItemTemplateSelectorProperty, Value=Resources["TpRowTemplateSelectorVertical"]}

							}
						}
					}
				});
			Content = stackLayout;
		}

		/// <summary>
		/// Tablets get the tablet template; phones, desktops and all other idioms fall back to the
		/// default. The choice is fixed when each selector is built.
		/// </summary>
		private static DataTemplate ForIdiom(DataTemplate defaultTemplate, DataTemplate tabletTemplate)
		{
			return Device.Idiom == TargetIdiom.Tablet ? tabletTemplate : defaultTemplate;
		}
	}
}
