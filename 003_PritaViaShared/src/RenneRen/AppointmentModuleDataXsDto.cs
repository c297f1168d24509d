using System;
using System.Collections.Generic; 
using System.Threading.Tasks; 
using Xamarin.Forms;
using PritaVia.Base;
using Newtonsoft.Json;

namespace RenneRen {
	public class AppointmentModuleDataXsDto {
		///<summary>Used in appointment view to show all appointments for the day.  After 21.2, this returns the data for the client clinic.</summary>
		public static async Task<Tuple<DateTime,List<AppointmentModuleDataX>>> GetAppointmentModuleDataXs_19_3_1(DateTime dateStart,DateTime dateEnd,List<long> listClinicNums){
			// Both variants post to the same service. The method name string, not the C# method
			// name, picks the server method, so it has to be kept exactly as it stands.
			string dtoStrin=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentModuleDataXs","GetAppointmentModuleDataXs_19_3_1",new object[]{dateStart,dateEnd,listClinicNums},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<Tuple<DateTime,List<AppointmentModuleDataX>>>(dtoStrin);
		}
		
		///<summary>Used in appointment view to show all appointments for the day.  After 21.2, this returns the data for the client clinic.</summary>
		public static async Task<Tuple<DateTime,List<AppointmentModuleDataX>>> GetAppointmentModuleDataXs_22_1_1(DateTime dateStart,DateTime dateEnd,List<long> listClinicNums,long apptViewNum){
			// apptViewNum goes last, so the first three arguments keep the same positions they
			// have in the _19_3_1 request.
			string dtoStrin=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AppointmentModuleDataXs","GetAppointmentModuleDataXs_22_1_1",new object[]{dateStart,dateEnd,listClinicNums,apptViewNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<Tuple<DateTime,List<AppointmentModuleDataX>>>(dtoStrin);
		}
		
	}
}
