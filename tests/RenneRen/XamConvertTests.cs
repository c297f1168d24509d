/*
 * Checks XamConvert and Compression as requests and replies use them: a compressed request read
 * back with its subtypes and dates, type names from other assemblies refused, a server error read
 * as XamException, compression without its indicator, and report params merged from the server,
 * sent through XamConvert and read back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RenneRen;
using RenneRen.Extensions;
using Xunit;

namespace Tests.RenneRen {
	public class XamConvertTests {
		[Fact]
		public void CompressedRequest_ReadsBack_WithSubtypesAndUtcDates() {
			SheetX sheet=new SheetX { SheetNum=4,ListSheetFields=new List<SheetFieldAbs> { new SheetFieldTextBox { FieldName="FName",FieldValue="Ann" } } };
			DateTime date=new DateTime(2022,4,1,9,30,0,DateTimeKind.Local);
			// The request takes the register key 7, clinic 3 and request key "key"; the method's
			// name and its two parameters go into XamarinDtoInfoJson, which carries the
			// compression indicator.
			string json=XamConvert.SerializeObject(new XamarinRequest("SheetXs","SaveSheet",new object[] { sheet,date },7,3,"key",true));
			XamarinRequest request=XamConvert.DeserializeObject<XamarinRequest>(json);
			Assert.Equal((7L,3L,"key"),(request.RegKeyNum,request.ClinicNum,request.RequestKey));
			Assert.True(Compression.HasIndicator(request.XamarinDtoInfoJson));
			// The info is decompressed first, then read; each parameter in it is a JSON string of
			// its own.
			XamarinDtoInfo info=XamConvert.DeserializeObject<XamarinDtoInfo>(Compression.Decompress(request.XamarinDtoInfoJson));
			Assert.Equal("SaveSheet",info.MethodName);
			SheetX sheetRead=XamConvert.DeserializeObject<SheetX>(info.ListSerializedParameters[0]);
			// The field comes back as SheetFieldTextBox, not the abstract field type of the list,
			// so the subtype is carried in the JSON.
			Assert.Equal("Ann",Assert.IsType<SheetFieldTextBox>(sheetRead.ListSheetFields.Single()).FieldValue);
			//Dates go out with the same clock time, marked as UTC.
			Assert.Equal("\"2022-04-01T09:30:00Z\"",info.ListSerializedParameters[1]);
		}

		[Fact]
		public void Deserialize_RefusesTypeNamesFromOtherAssemblies() {
			// The type named lives in the core library, not in RenneRen, and XamConvert throws
			// instead of building it.
			string json="{\"$type\":\"System.Collections.Generic.List`1[[System.Int32, System.Private.CoreLib]], System.Private.CoreLib\",\"$values\":[1]}";
			Assert.Throws<JsonSerializationException>(() => XamConvert.DeserializeObject<object>(json));
		}

		[Fact]
		public void ServerError_ReadsBackAsXamException() {
			//As the server's xamError node carries it (ProcessXamarin reads it back this way).
			string json="{\"Message\":\"No patient selected.\",\"EServiceActionUsed\":"+(int)EServiceLogEnumX.eServiceAction.DemoModeUnsupported+",\"ClinicNum\":2,\"PatNum\":9}";
			// The action arrives as its number and reads back as the enum, with the clinic and
			// patient as longs.
			XamException ex=XamConvert.DeserializeObject<XamException>(json);
			Assert.Equal("No patient selected.",ex.Message);
			Assert.Equal((EServiceLogEnumX.eServiceAction.DemoModeUnsupported,2L,9L),(ex.EServiceActionUsed,ex.ClinicNum,ex.PatNum));
		}

		[Fact]
		public async Task Compression_WithoutIndicator_RoundTrips() {
			// Compressed with false, the text carries no indicator, yet DecompressAsync still
			// reads it back with its non-ASCII letter.
			string zipped=Compression.Compress("ÅBC {\"a\":1}",false);
			Assert.False(Compression.HasIndicator(zipped));
			Assert.Equal("ÅBC {\"a\":1}",await Compression.DecompressAsync(zipped));
			Assert.Equal("",Compression.Compress("",true));
		}

		[Fact]
		public void ReportParams_MergeServerOptions_ThenReadKeysAndOrderedUi() {
			ReportRequestX report=new ReportRequestX { InternalType=InternalReportType.RpActivePatients };
			report.ReportParams.InitReportParams(report.InternalType);
			SelectableReportParam fromServer=new SelectableReportParam(ReportParamType.ListProvNums) { IsSingleSelection=false };
			// Options -1, 5 and 7 are offered with -1 and 7 selected; after the round trip the
			// keys are only {7} and isAllSelected is true.
			fromServer.ListAllOptions.AddRange(new[] { new ReportParamOption { Key=-1,IsSelected=true },new ReportParamOption { Key=5 },new ReportParamOption { Key=7,IsSelected=true } });
			report.ReportParams.MergeSelectableReportParams(new ConcurrentDictionary<ReportParamType,IReportParam>(new[] { new KeyValuePair<ReportParamType,IReportParam>(ReportParamType.ListProvNums,fromServer) }));
			//The request travels to the server and back through XamConvert.
			ReportRequestX read=XamConvert.DeserializeObject<ReportRequestX>(XamConvert.SerializeObject(report));
			read.ReportParams.TryGetSelectableListKeys(ReportParamType.ListProvNums,out List<long> listKeys,out bool isAllSelected);
			Assert.Equal(new List<long> { 7 },listKeys);
			Assert.True(isAllSelected);
			//Selectable params that got no options stay out of the UI; the rest keep the report's declared order.
			List<ReportParamType> listUi=read.ReportParams.GetOrderedBindableUI(read.InternalType,x => (ReportParamType?)x.Key).Select(x => x.Value).ToList();
			Assert.Equal(new[] { ReportParamType.DateTimeFrom,ReportParamType.DateTimeTo,ReportParamType.ListProvNums },listUi);
			//The page labels each param by its description, else by its name.
			Assert.Equal(("Date From:","IsClinicsEnabled"),(ReportParamType.DateTimeFrom.GetDescription(),ReportParamType.IsClinicsEnabled.GetDescription()));
		}
	}
}
