/*
 * Asks the remote SignalXs service for a device's signals by sending one SignalRequestX with the
 * shared session values. The reply is read as a MobileCacheResultX through
 * ProcessXamarin.ProcessOrThrowRequest.
 */
using WeldaNex;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen {
	public class SignalXsDto {
		public async static Task<MobileCacheResultX> GetSignalsForDevice_19_3_1(SignalRequestX signalRequestX) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SignalXs","GetSignalsForDevice_19_3_1",new object[]{signalRequestX}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<MobileCacheResultX>(dtoString,false);
			
		}
	
	}
}
