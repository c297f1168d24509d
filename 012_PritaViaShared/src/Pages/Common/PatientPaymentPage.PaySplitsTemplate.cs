using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using PritaVia.Base.Common;
using PritaVia.Base;
using System.ComponentModel.Design;
using Xamarin.Forms.Internals;
using PritaVia.Base.Logic;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Animations;
using PritaVia.Base.Common.Controls;
using PritaVia.Shared.Pages.Common.HQ;
using static PritaVia.Shared.Pages.Common.PatientBalancePage;
using static PritaVia.Shared.Pages.Common.LangingPage;
using PritaVia.Base.Logic.DevCore;
using static PritaVia.Base.Logic.LogicYupyNetPayment;
using static PritaVia.Base.Logic.YupyNetAPI.ConnectAPI.Model.YupyNetModel;
#if __ANDROID_29__
using PritaVia.Shared.Droid;
#endif
using PritaVia.Base.Logic.YupyNetAPI.ConnectAPI.RESTApi;
using Xamarin.Forms.Xaml;
using PritaVia.Base.Logic.YupyNetAPI.XamForms.XamComposition;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		private LogicPaysplits _LogicPaysplits;

		public object selectedrowevent { get; set; }    //Used to know which item has been selected
		FEView FEViewL { get; set; } = new FEView();
		
		BaseViewModel VM;
		LogicYupyNetPayment LogicYupyNetPayment = new LogicYupyNetPayment();
		MakePaymentPage MakePaymentPage;

		public PatientPaymentPage()
		{
			InitializeComponent();

			FEViewL.Init(this, "PatientPayment", true);
		}
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			VM = new BaseViewModel(FEViewL);
			VM.GetServerTime();

			VM.VMAdd("_LogicPaySplits", new LogicPaysplits(FEViewL));
			_LogicPaysplits = VM.VMGetValue("_LogicPaySplits") as LogicPaysplits;

			PatientPaymentVM PatientPaymentVM = new PatientPaymentVM()
			{
				_LogicPaySplits = _LogicPaysplits,
				ScheduledPaymentDate = MobileAppSettingsHelper.GetServerTime(),
				PmtNotes ="",
			};
			ControlNono(PatientPaymentVM);

			if (PatientPaymentVM._LogicPaySplits.info.yny_level == TypeYupyNetLevel.yn_card)
			{
				PatientPaymentVM.CardID = PatientPaymentVM._LogicPaySplits.info.pCard.CardId;
			}
			else if (PatientPaymentVM._LogicPaySplits.info.yny_level == TypeYupyNetLevel.yn_family)
			{
				PatientPaymentVM.FamID = PatientPaymentVM._LogicPaySplits.info.pCard.FamId;
			}
			else if (PatientPaymentVM._LogicPaySplits.info.yny_level == TypeYupyNetLevel.yn_profit_center)
			{
				PatientPaymentVM.ClinicNum = PatientPaymentVM._LogicPaySplits.info.pCard.ClinicNum;
			}

			PatientPaymentVM.LoadReasonsList();
			PatientPaymentVM.LoadCardsList();
			PatientPayment.BindingContext = PatientPaymentVM;
		}

		public override void GoBackScreen(ListFEView1 Detail)
		{
			PatientPaymentVM PatientPaymentVM = PatientPayment.BindingContext as PatientPaymentVM;

			PatientPaymentVM.UpdateData(Detail);
		}

		private sealed partial class PaySplitsTemplate
		{
			internal object[] parentValues;
			internal PatientPaymentPage root;

			internal object LoadDataTemplate()
			{
				ODSelectableStackLayout paySplitsLayout = new ODSelectableStackLayout();
				paySplitsLayout.BackgroundColor = (Color)FindStaticResource("colorLight2");
				paySplitsLayout.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
				paySplitsLayout.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty, new TemplateBinding("BindingContext.ListPaySplits"));
				paySplitsLayout.SetValue(ODSelectableStackLayout.IsSelectionEnabledProperty, false);
				paySplitsLayout.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty, false);
				paySplitsLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);

				PaySplitRowTemplate rowTemplate = new PaySplitRowTemplate();
				DataTemplate paySplitTemplate = new DataTemplate(rowTemplate.LoadDataTemplate);
				rowTemplate.parentValues = new object[] { paySplitTemplate, paySplitsLayout }.Concat(parentValues).ToArray();
				rowTemplate.root = root;
				paySplitsLayout.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty, paySplitTemplate);
				return paySplitsLayout;
			}

			private object FindStaticResource(string key)
			{
				foreach (object parent in parentValues)
				{
					VisualElement element = parent as VisualElement;
					object value;
					if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
					{
						return value;
					}
				}
				return Application.Current.Resources[key];
			}

			internal sealed partial class PaySplitRowTemplate
			{
				internal object[] parentValues;
				internal PatientPaymentPage root;
			}
		}
	}
}
