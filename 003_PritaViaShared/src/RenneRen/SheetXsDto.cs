using System.Threading.Tasks;
using WeldaNex;
using PritaVia.Base;

namespace RenneRen {

	/// <summary>
	/// Sheet calls; the ones that write data send the patient number along with the sheet.
	/// </summary>
	public class SheetXsDto {
		///<summary>Deletes the sheet, if the sheet is not marked locked.</summary>
		public static async Task DeleteSheet_22_3_1(long sheetNum) {

			// The server decides about the lock; this call returns nothing to say whether the
			// sheet was deleted.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SheetXs","DeleteSheet_22_3_1",new object[]{sheetNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,true);
			
		}
	
		///<summary>Gets sheetX for given patNum, Throws exception if patient does not own sheet.</summary>
		public async static Task<SheetX> GetOneSheet_19_2_1(long patNum,long sheetNum) {
			// patNum must come before sheetNum, because the server checks that the sheet belongs
			// to that patient.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SheetXs","GetOneSheet_19_2_1",new object[]{patNum,sheetNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<SheetX>(dtoString,false);
			
		}
	
		///<summary>Gets encoded PDF or a b641-png for a particular SheetX.
		///</summary>
		public static async Task<string> GetPdfForSheet_22_3_1(long sheetNum){

			// The result comes back as an encoded string, not as raw bytes.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SheetXs","GetPdfForSheet_22_3_1",new object[]{sheetNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,false);
			
		}
	
		///<summary>Inserts or Updates the given Sheet.</summary>
		public async static Task UpdateSheet_22_3_1(long patNum,SheetX sheetX) {
			// The same call is used for both insert and update.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SheetXs","UpdateSheet_22_3_1",new object[]{patNum,sheetX}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,true);
			
		}
	
	}
}
