/*
 * Holds a bindable start and end date and an OK command that closes the topmost modal page.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
  public class ExamSheetFilterVM:ViewModelBase {
    public DateTime DateTimeStart {
      get=>GetBindableProperty(()=>DateTimeStart);
      set => SetBindableProperty(()=>DateTimeStart,value);
    }

    public DateTime DateTimeEnd {
      get=>GetBindableProperty(()=>DateTimeEnd);
      set => SetBindableProperty(()=>DateTimeEnd,value);
    }

    public IAsyncCommand OkCommand {
      // Tapping OK only pops the modal page, and the dates keep whatever values were set.
      get => SetCommandReentranceBlockAsync(()=>OkCommand,async () => {
        await NavigationManager.Inst.PopModalAsync();
      });
    }
    
    public ExamSheetFilterVM() {

    }

  }
}
