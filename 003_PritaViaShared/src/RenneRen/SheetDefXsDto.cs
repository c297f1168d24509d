/*
 * Fetches exam sheet definitions from the remote SheetDefXs service. The request carries an empty
 * argument array plus the shared session values, and the reply is read as List<SheetDefX>.
 */
using WeldaNex;
using System.Threading.Tasks;
using System.Collections.Generic;
using PritaVia.Base;

namespace RenneRen {

	public class SheetDefXsDto {
		public static async Task<List<SheetDefX>> GetExamSheetDefs_22_3_1() {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SheetDefXs","GetExamSheetDefs_22_3_1",new object[]{}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<List<SheetDefX>>(dtoString,false);
			
		}
	
	}
}
