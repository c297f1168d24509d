/*
 * Backs an options popup for a perio exam being edited, holding the patient, exam, per-tooth
 * bindables and settings passed in by the caller. Settings opens a settings popup built from the
 * same settings object. Graphical asks the server to build a chart PDF, downloads it to a
 * temporary file and opens it in the file viewer. Summary flattens every tooth's measurements into
 * one list for an overview page. The graphical and summary paths then run Close to pop this popup.
 */
using PritaVia.Base;
using RenneRen;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using System;
using Rg.Plugins.Popup.Pages;
using System.Linq;

namespace PritaVia.Shared.eClipboard.Staff
{
  public class PerioExamEditMoreOptionsVM : ViewModelBase
  {

    public PatientX Patient;
    public PerioExamX PerioExam;
    public List<PerioToothBindable> ListPerioToothBindables;
    public PerioExamSettings PerioExamSettings;

    public PerioExamEditMoreOptionsVM(PatientX patient,
      PerioExamX perioExam,
      List<PerioToothBindable> listPerioToothBindables,
      PerioExamSettings settings)
    {
      Patient = patient;
      PerioExam = perioExam;
      ListPerioToothBindables = listPerioToothBindables;
      PerioExamSettings = settings;
    }

    public IAsyncCommand SettingsCommand
    {
      get => SetCommandReentranceBlockAsync(() => SettingsCommand, async () =>
      {

        var vm = new PerioExamEditSettingsVM(PerioExamSettings);
        var page = new PerioExamEditSettingsPopup(vm);

        await NavigationManager.Inst.PushPopupAsync(page, true);

      });
    }

    public IAsyncCommand GraphicalCommand
    {
      get => SetCommandReentranceBlockAsync(() => GraphicalCommand, async () =>
      {

        await ShowLoadingPage("Loading...");

        // Stays 0 unless the web call succeeds, and the method returns before this value is used
        // if the call fails.
        long mobileDataByteNum = 0;

        // A false result means one of the error handlers has already shown its alert, so the
        // loading page is hidden before leaving.
        if (!await ConnectionManager.Inst.RunWebMethod(async () =>
        {

          // A missing patient or exam is sent as number 0 rather than throwing.
          mobileDataByteNum = await Injection.Resolve<IPerio>().CreatePerioChartPdf(Patient?.PatNum ?? 0, PerioExam?.PerioExamNum ?? 0);

        }, async (web) =>
        {

          await DisplayAlert("Connection Error", "Could not establish a connection. Please reload and try again.", "Ok");

        }, async (xam) =>
        {

          await DisplayAlert("Error", xam.Message, "Ok");

        }, async (ex) =>
        {

          await DisplayAlert("Unknown Error", "An unknown error occurred. Please try again.", "Ok");

        }, true))
        {
          await HideLoadingPage();
          return;
        }

        // The bytes for the returned number are downloaded first, then written out as a PDF in the
        // temp directory.
        var localFilePath = await StorageManager.GetPathForPdf(
          mobileDataByteNum,
          await ConnectionManager.Inst.RunWebGetMobileDataBytes(this, mobileDataByteNum),
          DirectoryType.Temp);

        // An empty path stops the flow before the viewer opens.
        if (localFilePath.IsNullOrEmpty())
        {
          await DisplayAlert("File Not Found", "The graphical perio chart could not be found.", "Ok");
          await HideLoadingPage();
          return;
        }

        await HideLoadingPage();
        await ViewManager.FileViewerVC.OpenSecondaryPage(new DocumentX
        {
          AppFilePath = localFilePath,
          Description = "Perio Chart"
        }, true);

        await CloseCommand.ExecuteAsync();

      });
    }

    public IAsyncCommand SummaryCommand
    {
      get => SetCommandReentranceBlockAsync(() => SummaryCommand, async () =>
      {

        await ShowLoadingPage($"Loading...");

        // Measurements keep the order of the tooth list, each tooth's entries kept together.
        var listMeasures  = ListPerioToothBindables.SelectMany(x => x.ListMeasurementsForTooth).ToList();

        await NavigationManager.Inst.PushAsync(new PerioExamOverviewPage(Patient, PerioExam, listMeasures), false);

        await HideLoadingPage();

        await CloseCommand.ExecuteAsync();
      });
    }

    public IAsyncCommand CloseCommand
    {
      get => SetCommandReentranceBlockAsync(() => CloseCommand, async () =>
      {
        await NavigationManager.Inst.PopPopupAsync();
      });
    }

  }

}
