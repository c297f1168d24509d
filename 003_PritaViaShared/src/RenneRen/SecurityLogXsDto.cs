/*
 * Sends a security-log entry to the remote SecurityLogXs service. Permission type, user number and
 * text are serialized in that order with the shared session values. It awaits
 * ProcessOrThrowRequest with true and discards the string reply.
 */
using WeldaNex;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen {
	public class SecurityLogXsDto {
        ///<summary>Makes a log entry into the log file with the provided message.</summary>
		public static async Task MakeLogEntry_22_1_1(SecurityLogX.PermissionXs permType,long userNum,string logText) {

			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SecurityLogXs","MakeLogEntry_22_1_1",new object[]{permType,userNum,logText}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,true);
			
		}
	
	}
}
