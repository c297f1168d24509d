/*
 * Wraps text-message calls to the remote SmsXs service. Each method builds a XamarinRequest from
 * the endpoint name, its arguments in order and the shared PersistentProperties values. It
 * serializes the request with XamConvert, awaits ProcessOrThrowRequest with false and returns the
 * typed reply. No method keeps state between calls.
 */
using WeldaNex;
using System;
using PritaVia.Base;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneRen {

	public class SmsXsDto {
		/// <summary>
		/// The phone number is sent exactly as passed, with no formatting on this side. It is
		/// followed by the lower time bound and the clinic.
		/// </summary>
		public async static Task<List<SmsX>> GetMessagesForPhoneNumber_19_3_1(string phoneNumber,DateTime timeLowerBound,long clinicNum) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SmsXs","GetMessagesForPhoneNumber_19_3_1",new object[]{phoneNumber,timeLowerBound,clinicNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<List<SmsX>>(dtoString,false);
			
		}
	
		/// <summary>
		/// Only a time and a clinic are sent, with no phone number. The reply is read as a list of
		/// string-and-SmsX pairs.
		/// </summary>
		public async static Task<List<Tuple<string,SmsX>>> GetNewestMessageByPhoneNumber_19_3_1(DateTime timeLatestMessage,long clinicNum) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SmsXs","GetNewestMessageByPhoneNumber_19_3_1",new object[]{timeLatestMessage,clinicNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<List<Tuple<string,SmsX>>>(dtoString,false);
			
		}
	
		/// <summary>
		/// The key list goes in as one element of the object array and is not spread into it. A
		/// list of three keys therefore still yields a one-element array.
		/// </summary>
		public async static Task<List<SmsOutgoingX>> GetOutgoingMessagesForPK_19_3_1(List<long> listPrimaryKeys) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SmsXs","GetOutgoingMessagesForPK_19_3_1",new object[]{listPrimaryKeys}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<List<SmsOutgoingX>>(dtoString,false);
			
		}
	
		/// <summary>
		/// The token is the only argument, and the reply is read as Tuple&lt;long,string&gt;.
		/// </summary>
		public async static Task<Tuple<long,string>> SendByod2FactorAuth_20_3_1(string byodToken) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SmsXs","SendByod2FactorAuth_20_3_1",new object[]{byodToken}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<Tuple<long,string>>(dtoString,false);
			
		}
	
		/// <summary>
		/// ProcessOrThrowRequest receives only the serialized string, so smsOutgoingX itself is
		/// never changed here. Any server-side changes reach the caller only through the returned
		/// object.
		/// </summary>
		public async static Task<SmsOutgoingX> SendTextMessage_19_3_1(SmsOutgoingX smsOutgoingX) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SmsXs","SendTextMessage_19_3_1",new object[]{smsOutgoingX}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<SmsOutgoingX>(dtoString,false);
			
		}
	
	}
}
