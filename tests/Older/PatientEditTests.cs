/*
 * Runs the older patient edit view model against a fake patient service registered through
 * Injection, with no screen. The fake's offline flag decides whether the update throws a
 * WebException or succeeds, and the test checks that the patient passed in is changed only by a
 * save that succeeds.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.MobileWeb;
using RenneRen;
using TinyIoC;
using Xamarin.Forms;
using Xunit;

namespace Tests.Older {
	///<summary>The older mobile web's patient edit: the patient that the other pages show changes only once the office takes the edit.</summary>
	public class PatientEditTests {
		///<summary>The office's patient service, reachable or not.</summary>
		private class PatientInfoFake : IPatientInfo {
			/// <summary>
			/// When set, UpdatePatient throws a WebException; the fake's other members throw
			/// NotSupportedException, so any call to them fails the test.
			/// </summary>
			public bool IsOffline;
			public Task<bool> UpdatePatient(PatientX patUpdated,PatientX patOld) => IsOffline ? throw new WebException("offline") : Task.FromResult(true);
			public Task<List<PatientX>> GetPatientsForSearch(string searchText,int amount,int offset) => throw new NotSupportedException();
			public Task<PatientInfoX> GetPatientInfoForPat(PatientX pat) => throw new NotSupportedException();
			public Task<Tuple<byte[],string>> GetPatientPicture(long patNum,string previousPatPicName) => throw new NotSupportedException();
			public Task<string> GetDoseSpotUrlForPat(long patNum) => throw new NotSupportedException();
			public Task<PatientX> GetPatient(long patNum) => throw new NotSupportedException();
		}

		private class Registration : Injection.InjectionRegistrationWebAbs {
			public PatientInfoFake PatientInfo=new PatientInfoFake();
			public override void Register(bool useDemoServices,TinyIoCContainer container) {
				container.Register<IPageNavigation,PageNavigation>();
				// The one fake instance is registered, so the flag that the test sets on it
				// reaches the view model's calls.
				container.Register<IPatientInfo>(PatientInfo);
			}
		}

		[Fact]
		public void PatientEditVM_KeepsTheEditOnlyOnceTheOfficeTakesIt() {
			TestPlatform.Init();
			Injection.IsUnitTesting=true;
			// Creating the Application sets Application.Current before Injection and the
			// navigation manager are set up.
			new Application();
			Registration registration=new Registration();
			Injection.Init(registration,false);
			NavigationManager.Inst.SetRootNavgation(new ContentPage());
			NavigationManager.Inst.MainPage=NavigationManager.Inst.GetNavigationPage();
			PatientX patient=new PatientX { PatNum=1,FName="John",LName="Smith" };
			// The edit goes to vm.Patient; the asserts below show the patient passed in keeps its
			// name until a save succeeds.
			PatientEditVM vm=new PatientEditVM(patient);
			vm.Patient.FName="Jon";
			registration.PatientInfo.IsOffline=true;
			Platform.MainLoop.Run(vm.SaveCommand.ExecuteAsync());
			// The WebException comes back as one network error in Errors, and the first name stays
			// the old one.
			Assert.Equal("A network error occurred. Please check your Internet connection.",Assert.Single(vm.Errors));
			Assert.Equal("John",patient.FName);
			registration.PatientInfo.IsOffline=false;
			Platform.MainLoop.Run(vm.SaveCommand.ExecuteAsync());
			// Once the fake is back online the same command saves, and the patient passed in gets
			// both names from the edit.
			Assert.Equal(("Jon","Smith"),(patient.FName,patient.LName));
		}
	}
}
