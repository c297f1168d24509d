using System.Threading.Tasks;
using PritaVia.Base;
using Newtonsoft.Json;

namespace RenneRen {
	public class EServiceLogXsDto {
		///<summary>Will return an empty string if ran sucessfully.  Otherwise, will return a message telling the user why the log entry could not be created.  If there is an error, the log entry will still be created on the OD side.</summary>
		public static async Task<string> MakeEServiceLogEntry_22_2_0(EServiceLogEnumX.eServiceAction eServiceAction,EServiceLogEnumX.eServiceType eServiceType,EServiceLogEnumX.FKeyType keyType,long clinicNum,long patNum,long FKey,string logGuid,string note){
			// Arguments are sent in parameter order, enums included. The returned string is not
			// inspected here, so showing any message is left to the caller.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.EServiceLogXs","MakeEServiceLogEntry_22_2_0",new object[]{eServiceAction,eServiceType,keyType,clinicNum,patNum,FKey,logGuid,note},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString);
		}
	}
}
