/*
 * Lets staff pick an exam sheet definition and create a new exam sheet for a patient, shown as a
 * modal page. When the page is pushed, it loads the definitions through the resolved IExamSheet
 * service, drops those without a mobile layout, and closes the modal if none remain. The add
 * command creates a sheet for PatNum and the selected definition and stores it in SheetXNew.
 * Cancel sets SheetXNew to null. Both commands then pop the modal, so SheetXNew holds the outcome
 * once the page closes.
 */
using PritaVia.Base;
using RenneRen;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff {
	public class ExamSheetAddVM:ViewModelBase {
		public RenneRen.SheetX SheetXNew;
		public long PatNum;
		public SheetDefX SelectedItem {
			get { return GetBindableProperty<SheetDefX>(()=>SelectedItem); }
			set { SetBindableProperty<SheetDefX>(()=>SelectedItem,value); }
		}
		public CustomObservableCollection<SheetDefX> ListSheetDefs {
			// The getter supplies an empty collection as its default, so the filtering in
			// OnPagePushed still has a collection to loop over if loading never assigned one.
			get { return GetBindableProperty<CustomObservableCollection<SheetDefX>>(()=>ListSheetDefs,new CustomObservableCollection<SheetDefX>()); }
			set { SetBindableProperty<CustomObservableCollection<SheetDefX>>(()=>ListSheetDefs,value); }
		}

		public IAsyncCommand AddCommand {
			get => SetCommandReentranceBlockAsync(()=>AddCommand,async ()=> {
				// Resetting to an empty SheetX before the selection check means an unselected add
				// leaves SheetXNew empty rather than null, unlike cancel.
				SheetXNew=new SheetX();
				if(SelectedItem==null){
					await DisplayAlert("Attention","Please select an exam sheet definition.","OK");
					return;
				}
				await ConnectionManager.Inst.RunWebMethodShowLoading(this,"Adding new exam sheet...",async ()=> {
					SheetXNew=await Injection.Resolve<IExamSheet>().CreateOneSheetForPatient(PatNum,SelectedItem.SheetDefNum);
				},async (System.Net.WebException webEx)=> {
					await DisplayAlert("Error","A connection error has occurred while trying to save the new exam sheet. Please make sure your device is connected to the Internet.","OK");
				},async (XamException xamEx)=> {
					await DisplayAlert("Error",xamEx.Message,"OK");
				},async (System.Exception ex)=> {
					await DisplayAlert("Error","An unknown error has occurred while trying to save the new exam sheet.","OK");
				},true);
				// If the web call did not assign a result, SheetXNew still holds the empty
				// instance set at the start.
				await NavigationManager.Inst.PopModalAsync();
			});
		}

		public IAsyncCommand CancelCommand {
			get => SetCommandReentranceBlockAsync(()=>CancelCommand,async ()=> {
				// Null marks a cancelled add, which sets it apart from the empty SheetX that the
				// add command leaves.
				SheetXNew=null;
				await NavigationManager.Inst.PopModalAsync();
			});
		}


		public override async Task OnPagePushed() {
			await ConnectionManager.Inst.RunWebMethodShowLoading(this,"Getting Exam Sheet Definitions...",async ()=> {
				ListSheetDefs=new CustomObservableCollection<SheetDefX>(await Injection.Resolve<IExamSheet>().GetExamSheetDefs());
			},async (System.Net.WebException webEx)=> {
				await DisplayAlert("Error","A connection error occurred while getting exam shet definitions. Make sure you're device is connected to the internet.","OK");
			},async (XamException xamEx)=> {
				await DisplayAlert("Error",xamEx.Message,"OK");
			},async (System.Exception ex)=> {
				await DisplayAlert("Error","An unknown error occurred while trying to get exam sheet definitions.","OK");
			},true);
			//Filter out sheet definitions that don't have a mobile layout.
			List<SheetDefX> listSheetDefsToRemove=new List<SheetDefX>();
			// Removal waits for a second loop, because removing items from a collection while a
			// foreach enumerates it throws.
			foreach(SheetDefX sheetDef in ListSheetDefs) {
				if(sheetDef.HasMobileLayout) {
					continue;
				}
				listSheetDefsToRemove.Add(sheetDef);
			}
			foreach(SheetDefX sheetDef in listSheetDefsToRemove) {
				ListSheetDefs.Remove(sheetDef);
			}
			// For example, if all three loaded definitions lack a mobile layout, the list ends up
			// empty and the modal closes right after the alert.
			if(ListSheetDefs.Count<1) {
				await DisplayAlert("No Exam Sheet Definitions","Please make a custom exam sheet definition with a mobile layout.","OK");
				await NavigationManager.Inst.PopModalAsync();
				return;
			}
		}
	}
}
