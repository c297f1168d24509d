/*
 * Fetches a single SheetX for a patient by sheet number through
 * ProcessXamarin.ProcessOrThrowRequest, using the credentials from PersistentProperties.
 */
using PritaVia.Base;
using System;
using System.Threading.Tasks;

namespace RenneRen {
	public class SheetXsDto {
		public static async Task<SheetX> GetOneSheet_19_2_1(long patNum,long sheetNum) {
			return await ProcessXamarin.ProcessOrThrowRequest<SheetX>(XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.SheetXs",
				"GetOneSheet_19_2_1",
				new object[] {
					patNum,
					sheetNum
				},
				PersistentProperties.RegKeyNum,
				PersistentProperties.ClinicNumLogin,
				PersistentProperties.RequestKey,
				PersistentProperties.DoCompressDTO)),false);
		}
	}
}
