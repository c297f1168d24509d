using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamPage(11)]
    public class ExamSheetVM : ViewModelBase, ISingleSelectionView<SheetX>
    {
        #region Properties
        /// <summary>
        /// Will be feeded from the embedded list view
        /// </summary>
        public SheetX SelectedItem
        {
            get => GetBindableProperty(() => SelectedItem, null);
            set => SetBindableProperty(() => SelectedItem, value);
        }
        #endregion

        #region Commands
        /// <summary>
        /// Reentrance is blocked, so a double tap cannot push two editors.
        /// </summary>
        public IAsyncCommand EditExamSheetCommand => SetCommandReentranceBlockAsync(() => EditExamSheetCommand, async () =>
        {
            if (SelectedItem == null){ return; }


            // Sheets without a mobile layout cannot be edited here.
            if (!SelectedItem.HasMobileLayout)
            {
                await DisplayAlert("Attention", "Please add a mobile layout to the exam sheet definion of the selected exam sheet to edit it on mobile.", "OK");
                return;
            }


            //We must check to see if the user has alerady signed this exam.  Warn them that editing will cause sig to be overwritten.
            SheetFieldSignatureBox @field = (SheetFieldSignatureBox)SelectedItem.ListSheetFields.Find(x => x is SheetFieldSignatureBox);
            // The exam counts as signed when the first signature box has either a captured
            // FieldValue or an OutputValue; with no signature box it is not locked.
            var isLocked = false;
            if (@field != null)
            {
                //Could be captured by FieldValue(IsVolatileCapture) or base64 OutputValue(Doc Needs Signing).
                if (!@field.FieldValue.IsNullOrEmpty())
                {
                    isLocked = true;
                }
                else if (!@field.OutputValue.IsNullOrEmpty()) //Doc Sent to Doc Needs Signing
                {
                    isLocked = true;
                }
            }

            // Editing a signed exam needs confirmation because it must be signed again; Cancel
            // leaves the sheet unchanged.
            if (isLocked)
            {
                // If the user doesn't want to update it, return
                if (!await DisplayAlert("Exam is Locked", "This exam sheet has already been signed. If you edit the exam now, it will need to be signed again. Continue?", "OK", "Cancel"))
                {
                    return;
                }
            }

            // The copy holds the state before editing, while Tag below holds the live item the
            // editor changes.
            SheetX oldSelectedItem = SelectedItem.GetDeepCopy();
            var actionItemSheet = new ActionItem
            {
                ActionType = CheckinActionType.Sheet,
                Description = SelectedItem.Description,
                Tag = SelectedItem,
                Title = SelectedItem.Description
            };
            var vm = new SheetVM(actionItemSheet, oldSelectedItem);

            await NavigationManager.Inst.PushAsync(new SheetPage(vm));

        });
        #endregion
    }
}
