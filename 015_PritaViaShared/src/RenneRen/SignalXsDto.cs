/*
 * Asks the SignalXs target for signals. The caller's SignalRequestX is the only argument, and the
 * reply comes back as a MobileCacheResultX through ProcessXamarin.ProcessOrThrowRequest.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen{
    public class SignalXsDto{
        public static async Task<MobileCacheResultX> GetSignalsForDevice_19_3_1(SignalRequestX signalRequestX) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.SignalXs","GetSignalsForDevice_19_3_1",
                new object[] {signalRequestX}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<MobileCacheResultX>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
    }
}
