using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Common {
	///<summary>The patient's documents from the office's web service.</summary>
	public class Document : IDocument {
		public Task<List<DocumentX>> GetDocumentsForPatient(long patNum) {
			return DocumentXsDto.GetAllDocumentXForPat_22_3_1(patNum);
		}
	}

	///<summary>The demo office keeps no documents: after the demo delay the list is empty.</summary>
	public class DocumentDemo : DemoAbs, IDocument {
		public async Task<List<DocumentX>> GetDocumentsForPatient(long patNum) {
			await Delay();
			return new List<DocumentX>();
		}
	}
}
