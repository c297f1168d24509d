/*
 * Replaces the office web service with a fake registered through Injection, then checks requests
 * and replies from end to end. Each test sets the XML reply the fake gives, calls a DTO method or
 * ProcessXamarin, and reads back the JSON request that the fake kept. The name of the reply's node
 * decides the outcome. A "result" node carries the serialized value, a "xamError" node carries a
 * JSON error, and a "msg" node carries a plain message that is thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml;
using PritaVia.Base;
using PritaVia.Shared;
using RenneRen;
using TinyIoC;
using Xunit;

namespace Tests.Shared {
	public class ProcessXamarinTests {
		///<summary>The office's web service as the test sets it: answers each request with the reply given, keeping the request.</summary>
		private class WebServiceMainFake : IWebServiceMain {
			/// <summary>
			/// Reply must be set before a request is made, since LoadXml parses it on every call.
			/// </summary>
			public string Reply;
			public string RequestLast;
			/// <summary>
			/// serviceURL is not used, and the root element of the reply comes back as a task that
			/// has already finished.
			/// </summary>
			public Task<XmlNode> ProcessXamarinRequest(string dtoString,string serviceURL) {
				RequestLast=dtoString;
				XmlDocument doc=new XmlDocument();
				doc.LoadXml(Reply);
				return Task.FromResult<XmlNode>(doc.DocumentElement);
			}
		}

		private class Registration : Injection.InjectionRegistrationWebAbs {
			public WebServiceMainFake WebService=new WebServiceMainFake();
			/// <summary>
			/// The fake is registered as the IWebServiceMain instance whatever useDemoServices is.
			/// </summary>
			public override void Register(bool useDemoServices,TinyIoCContainer container) {
				container.Register<IWebServiceMain>(WebService);
			}
		}

		private static WebServiceMainFake InitFake() {
			Registration registration=new Registration();
			// Each test calls this first, so each test gets a new fake registered with demo
			// services off.
			Injection.Init(registration,false);
			return registration.WebService;
		}

		///<summary>The reply's node named nodeName, holding text.</summary>
		private static string Reply(string nodeName,string text) {
			XmlDocument doc=new XmlDocument();
			XmlElement root=doc.CreateElement("Result");
			XmlElement node=doc.CreateElement(nodeName);
			// InnerText escapes the text, so a message holding "&" still parses and reads back
			// unchanged.
			node.InnerText=text;
			root.AppendChild(node);
			return root.OuterXml;
		}

		[Fact]
		public async Task PatientRequest_GoesToTheWebService_AndReadsThePatientBack() {
			WebServiceMainFake webService=InitFake();
			webService.Reply=Reply("result",XamConvert.SerializeObject(new List<PatientX> { new PatientX { PatNum=8,LName="Lee" } }));
			List<PatientX> listPats=await PatientXsDto.GetMatchingPatsByPhone_19_3_1("555",10,2);
			Assert.Equal("Lee",Assert.Single(listPats).LName);
			// The kept request is a serialized XamarinRequest, and its XamarinDtoInfoJson is
			// itself JSON. Each parameter is serialized on its own, so the phone "555" arrives as
			// the JSON string "\"555\"".
			XamarinRequest request=XamConvert.DeserializeObject<XamarinRequest>(webService.RequestLast);
			XamarinDtoInfo info=XamConvert.DeserializeObject<XamarinDtoInfo>(request.XamarinDtoInfoJson);
			Assert.Equal(("GetMatchingPatsByPhone_19_3_1","\"555\""),(info.MethodName,info.ListSerializedParameters[0]));
		}

		[Fact]
		public async Task ErrorReplies_AreThrown_AsInputXamOrPlainExceptions() {
			WebServiceMainFake webService=InitFake();
			// An error that carries an Identifier is thrown as XamInputException, keeping both the
			// message and the identifier.
			webService.Reply=Reply("xamError","{\"Message\":\"Send the form now?\",\"Identifier\":\"SendForm\"}");
			XamInputException exIn=await Assert.ThrowsAsync<XamInputException>(() => ProcessXamarin.ProcessOrThrowRequest<string>("{}"));
			Assert.Equal(("Send the form now?","SendForm"),(exIn.Message,exIn.Identifier));
			//Without an identifier the same node is a server error, thrown with the server's exception inside.
			webService.Reply=Reply("xamError","{\"Message\":\"No patient selected.\"}");
			XamException ex=await Assert.ThrowsAsync<XamException>(() => ProcessXamarin.ProcessOrThrowRequest<string>("{}"));
			Assert.Equal(("No patient selected.",EServiceLogEnumX.eServiceAction.RpcXamMessage),(ex.Message,ex.EServiceActionUsed));
			Assert.Equal("No patient selected.",Assert.IsType<XamException>(ex.InnerException).Message);
			// A "msg" node is thrown as a plain Exception with the node's text, and the "&" checks
			// that the escaping round-trips.
			webService.Reply=Reply("msg","Server & office are busy");
			Exception exMsg=await Assert.ThrowsAsync<Exception>(() => ProcessXamarin.ProcessOrThrowRequest<string>("{}"));
			Assert.Equal("Server & office are busy",exMsg.Message);
		}

		[Fact]
		public async Task EServiceLog_NewSessionWaitsForItsGuid_AContinuingOneReturnsAtOnce() {
			WebServiceMainFake webService=InitFake();
			webService.Reply=Reply("result","\"guid-1\"");
			EServiceLogger logger=new EServiceLogger();
			// With no session guid a session is started, and the call returns the guid from the
			// reply.
			Assert.Equal("guid-1",await logger.MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.eSignIn_NextButtonClicked,EServiceLogEnumX.eServiceType.eClipboard,EServiceLogEnumX.FKeyType.PatNum,1,8,8,"",""));
			// Given "guid-1" as the running session, the call returns an empty string rather than
			// the reply's guid.
			Assert.Equal("",await logger.MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.eSignIn_NextButtonClicked,EServiceLogEnumX.eServiceType.eClipboard,EServiceLogEnumX.FKeyType.PatNum,1,8,8,"guid-1",""));
		}
	}
}
