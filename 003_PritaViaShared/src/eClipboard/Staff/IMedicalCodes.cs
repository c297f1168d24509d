/*
 * Runs paged searches, by limit and offset, over ICD-10, SNOMED CT and RxNorm codes, and names
 * those three code systems in an enum.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface IMedicalCodes : IInjectionWeb
	{
		Task<List<Icd10X>> SearchIcd10(string searchText, int limit, int offset);

		Task<List<SnomedX>> SearchSnomed(string code, int limit, int offset);

		Task<List<RxNormX>> SearchRxNorm(string searchText, int limit, int offset);
	}

	/// <summary>
	/// Member names match the result types Icd10X, SnomedX and RxNormX, and the descriptions hold
	/// the display names.
	/// </summary>
	public enum MedicalCodeType
	{
		[Description("ICD-10")]
		Icd10X,
		[Description("SNOMED CT")]
		SnomedX,
		[Description("RxNorm")]
		RxNormX
	}
}
