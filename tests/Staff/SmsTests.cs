using System;
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Tests.ODMobile;
using Xamarin.Forms;
using Xunit;

namespace Tests.Staff {
	///<summary>The staff app's text messages (demo office): the conversations read from the device database, a reply sent, a new
	///conversation composed to a patient found by name.</summary>
	public class SmsTests {
		[Fact]
		public void Sms_AConversationIsRead_AReplySentAndKept_AndANewOneComposedToAPatient() {
			ODMobileApp.Start(container => {
				container.Register<ISms,SmsDemo>();
				container.Register<IPatientInfo,PatientInfoDemo>();
			});
			Injection.RegisterCaches(new MobileCacheX { HasTextingEnabled=true,UserCur=new UserOdX() });
			//The staff sign-in's database of the device (a file of this test's own) and the SMS manager it starts.
			DatabaseAbs.Inst=new TelbeTixDatabase("SmsTests"+Guid.NewGuid().ToString("N"),0,new Version(22,4),"");
			Platform.MainLoop.Run(DatabaseAbs.Inst.Initialize());
			Platform.MainLoop.Run(SmsManager.Inst.End());
			Platform.MainLoop.Run(SmsManager.Inst.Init());
			//The master page's Messages tab.
			Page page=PritaVia.Shared.eClipboard.ViewManager.SmsMessagesVC.GetPrimaryPage(out SmsConversationListVM vmList);
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page));
			Assert.NotEmpty(vmList.ListItems);
			//A conversation with a patient shows the patient's name.
			Assert.Contains("[row] John Smith |",new Platform.Screen().Render());
			ConversationItem conversation=vmList.ListItems[0];
			Platform.MainLoop.Run(vmList.OnSelectedConversationCommand.ExecuteAsync(conversation));
			SmsConversationVM vm=SmsManager.Inst.ConversationVM;
			Assert.NotEmpty(vm.ListMessages);
			Assert.All(vm.ListMessages,x => Assert.Equal(conversation.ConversationItemNum,x.ConversationItemNum));
			vm.ComposeText="See you soon";
			Platform.MainLoop.Run(vm.SendCommand.ExecuteAsync());
			Assert.Equal("",vm.ComposeText);
			Assert.Equal("See you soon",vm.ListMessages.Last().Message);
			Assert.Equal("See you soon",vmList.ListItems.First().NewestMessage.Message);
			//Compose: a patient found by name opens the conversation with the patient's phone.
			Platform.MainLoop.Run(vmList.ComposeCommand.ExecuteAsync());
			SmsComposeNewVM vmCompose=(SmsComposeNewVM)NavigationManager.Inst.GetModalStack().Last().BindingContext;
			//Typing the name searches (after a short delay, in the background).
			vmCompose.SearchText="smith";
			Platform.MainLoop.Pump(1000);
			SmsComposeNewVM.ComposeSearchResult result=vmCompose.ListSearchResults.First();
			Platform.MainLoop.Run(vmCompose.ItemSelectedCommand.ExecuteAsync(result));
			Assert.Empty(NavigationManager.Inst.GetModalStack());
			Assert.Equal(result.ConversationItem?.PhoneNumber??PhoneNumberUtils.FormatPhoneNumber(result.PhoneNumber,true),vm.SelectedItem.PhoneNumber);
		}

		[Fact]
		public void Sms_AMessageSignalledForAnOpenConversation_ShowsInIt() {
			ODMobileApp.Start(container => container.Register<ISms,SmsDemo>());
			Injection.RegisterCaches(new MobileCacheX { HasTextingEnabled=true,UserCur=new UserOdX() });
			DatabaseAbs.Inst=new TelbeTixDatabase("SmsTests"+Guid.NewGuid().ToString("N"),0,new Version(22,4),"");
			Platform.MainLoop.Run(DatabaseAbs.Inst.Initialize());
			Platform.MainLoop.Run(SmsManager.Inst.End());
			Platform.MainLoop.Run(SmsManager.Inst.Init());
			Page page=PritaVia.Shared.eClipboard.ViewManager.SmsMessagesVC.GetPrimaryPage(out SmsConversationListVM vmList);
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page));
			ConversationItem conversation=vmList.ListItems[0];
			Platform.MainLoop.Run(vmList.OnSelectedConversationCommand.ExecuteAsync(conversation));
			//The office signals a new text from the patient of the open conversation.
			SmsIncomingX sms=new SmsIncomingX { SmsIncomingNum=9001,PatNum=conversation.PatNum,PatPhoneNumber=conversation.PhoneNumber,
				DateTimeMessage=DateTime.Now,Message="Running late" };
			Platform.MainLoop.Run(SmsManager.Inst.HandleSmsSignal(new SignalX { SignalType=SignalType.SmsMessage,ListTags=new List<XamModel> { sms },TimeRefreshed=DateTime.Now }));
			Platform.MainLoop.Pump();
			Assert.Equal("Running late",SmsManager.Inst.ConversationVM.ListMessages.Last().Message);
		}
	}
}
