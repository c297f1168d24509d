/*
 * Fetches the list of documents that belong to one patient number.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Common
{
	public interface IDocument : IInjectionWeb
	{
		Task<List<DocumentX>> GetDocumentsForPatient(long patNum);
	}
}
