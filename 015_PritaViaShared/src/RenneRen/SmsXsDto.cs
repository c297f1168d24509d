/*
 * Text message calls against the SmsXs target. Each method places its arguments in a positional
 * object array, wraps them in a XamarinRequest with the PersistentProperties login values,
 * serializes it with XamConvert and returns the typed reply from
 * ProcessXamarin.ProcessOrThrowRequest. Every method here returns a value. The two DateTime
 * parameters are sent as given, so their kind and offset are whatever the caller set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen {
    public class SmsXsDto {
        public static async Task<List<SmsX>> GetMessagesForPhoneNumber_19_3_1(string phoneNumber,DateTime timeLowerBound,long clinicNum){
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.SmsXs","GetMessagesForPhoneNumber_19_3_1",
                new object[] {phoneNumber, timeLowerBound, clinicNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<List<SmsX>>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// Returns a list of Tuple pairs, each pairing a string with an SmsX. timeLatestMessage
        /// fills slot zero, ahead of clinicNum.
        /// </summary>
        public static async Task<List<Tuple<string,SmsX>>> GetNewestMessageByPhoneNumber_19_3_1(DateTime timeLatestMessage,long clinicNum){
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.SmsXs","GetNewestMessageByPhoneNumber_19_3_1",
                new object[] {timeLatestMessage, clinicNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<List<Tuple<string,SmsX>>>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// listPrimaryKeys is sent as one list in a single slot; nothing here checks it for being
        /// empty, null or holding duplicate keys.
        /// </summary>
        public static async Task<List<SmsOutgoingX>> GetOutgoingMessagesForPK_19_3_1(List<long> listPrimaryKeys){
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.SmsXs","GetOutgoingMessagesForPK_19_3_1",
                new object[] {listPrimaryKeys}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<List<SmsOutgoingX>>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// byodToken is the only argument, and the reply is a Tuple of a long and a string,
        /// returned unchanged to the caller.
        /// </summary>
        public static async Task<Tuple<long,string>> SendByod2FactorAuth_20_3_1(string byodToken){
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.SmsXs","SendByod2FactorAuth_20_3_1",
                new object[] {byodToken}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<Tuple<long,string>>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// Sends the whole SmsOutgoingX and returns the SmsOutgoingX deserialized from the reply,
        /// which is not the instance that was passed in.
        /// </summary>
        public static async Task<SmsOutgoingX> SendTextMessage_19_3_1(SmsOutgoingX smsOutgoingX){
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.SmsXs","SendTextMessage_19_3_1",
                new object[] {smsOutgoingX}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<SmsOutgoingX>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
    }
}
