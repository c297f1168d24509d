/*
 * Requests the document records for a patient from the remote service, packing the patient number
 * with the stored registration, clinic, request key and compression settings into one serialized
 * request.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using Newtonsoft.Json;

namespace RenneRen {
	public class DocumentXsDto {

		///<summary>Gets all documents for a given patient.</summary>
		public static async Task<List<DocumentX>> GetAllDocumentXForPat_22_3_1(long patNum) {
			string dtoString = XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.DocumentXs", "GetAllDocumentXForPat_22_3_1", new object[] { patNum }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<List<DocumentX>>(dtoString);
		}
	}
}
