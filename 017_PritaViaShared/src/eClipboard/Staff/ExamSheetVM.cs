/*
 * Lets staff pick one exam sheet and open it for editing on mobile. The edit command stops when no
 * sheet is selected or the sheet lacks a mobile layout. It asks for confirmation when the first
 * signature box already holds a value or output, then pushes a sheet page built on a deep copy.
 */
using PritaVia.Base;
using PritaVia.Base.Navigation;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;
using WeldaNex;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamPage(XamPageName.ExamSheetSelect)]
	public class ExamSheetVM : ViewModelBase, ISingleSelectionView<SheetX>
	{
		public SheetX SelectedItem
		{
			get => GetBindableProperty(() => SelectedItem, null);
			set => SetBindableProperty(() => SelectedItem, value);
		}

		public IAsyncCommand EditExamSheetCommand => SetCommandReentranceBlockAsync(() => EditExamSheetCommand, async () =>
		{
			if(SelectedItem==null) {
				return;
			}
			if(!SelectedItem.HasMobileLayout) {
				await DisplayAlert("Attention","Please add a mobile layout to the exam sheet definion of the selected exam sheet to edit it on mobile.","OK");
				return;
			}
			// Find returns the first signature box field or null, so sheets without one are never
			// treated as locked.
			SheetFieldSignatureBox signatureBoxField=(SheetFieldSignatureBox)SelectedItem.ListSheetFields.Find(x=>x is SheetFieldSignatureBox);
			bool isSheetLocked=false;
			if(signatureBoxField!=null) {
				if(!signatureBoxField.FieldValue.IsNullOrEmpty()) {
					isSheetLocked=true;
				}
				else if(!signatureBoxField.OutputValue.IsNullOrEmpty()) {
					isSheetLocked=true;//Sheet is locked if SignatureBox Value or Output exists
				}			
			}
			if(isSheetLocked) {//Warn user if sheet is already signed
				var isConfirmed=await DisplayAlert("Exam is Locked","This exam sheet has already been signed. If you edit the exam now, it will need to be signed again. Continue?","OK","Cancel");
				if(!isConfirmed) {
					return;
				}
			}
			// The page edits this copy, while the action item's Tag still holds the original
			// selected sheet.
			SheetX newSheetX=SelectedItem.GetDeepCopy();//make a deep copy
			SheetVM VM=new SheetVM(new ActionItem() {
				ActionType=CheckinActionType.Sheet,
				Description=SelectedItem.Description,
				Tag=SelectedItem,
				Title=SelectedItem.Description,
			},newSheetX);
			await NavigationManager.Inst.PushAsync(new SheetPage(VM),false);
		});
	}
}
