/*
 * Medical code search for ICD-10, SNOMED and RxNorm. MedicalCodes forwards the search text or
 * code, a limit and an offset to server DTO calls. MedicalCodesDemo ignores all three arguments
 * and returns four fixed records per code system as completed tasks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class MedicalCodes : IMedicalCodes
	{
		/*************************************************************************************************************************/

		#region Patient Medical

		//ICD-10
		public Task<List<Icd10X>> SearchIcd10(string searchText, int limit, int offset)
		{
			// Returns the DTO's task directly without awaiting it, so failures reach the caller
			// when it awaits.
			return Icd10XsDto.SearchIcd10_22_4_1(searchText,limit,offset);
		}

		//SNOMED
		public Task<List<SnomedX>> SearchSnomed(string code, int limit, int offset)
		{
			// The parameter is named code, but it sits in the same position as searchText in the
			// other searches and is passed on the same way.
			return SnomedXsDto.SearchSnomed_22_4_1(code,limit,offset);
		}

		//RxNorm
		public Task<List<RxNormX>> SearchRxNorm(string searchText, int limit, int offset)
		{
			// Forwarded in the same shape as the ICD-10 and SNOMED searches.
			return RxNormXsDto.SearchRxNorm_22_4_1(searchText,limit,offset);
		}

		#endregion

		/*************************************************************************************************************************/
	}
	
	internal class MedicalCodesDemo : DemoAbs, IMedicalCodes
	{
		#region Patient Medical

		//ICD-10
		public Task<List<Icd10X>> SearchIcd10(string searchText, int limit, int offset)
		{
			// The same four rows come back on every call. Paging has no effect: with limit 2 the
			// result still holds 4 rows. The A03 row has IsCode "0" and its three subcodes have
			// "1".
			var toReturn=new List<Icd10X>(){
				new Icd10X{Icd10Num=1,Icd10Code="A03",Description="Shigellosis",IsCode="0"},
				new Icd10X{Icd10Num=2,Icd10Code="A03.0",Description="Shigellosis due to Shigella dysenteriae",IsCode="1"},
				new Icd10X{Icd10Num=3,Icd10Code="A03.1",Description="Shigellosis due to Shigella flexneri",IsCode="1"},
				new Icd10X{Icd10Num=4,Icd10Code="A03.2",Description="SShigellosis due to Shigella boydiie",IsCode="1"}
			};
			return Task.FromResult(toReturn);
		}

		//SNOMED
		public Task<List<SnomedX>> SearchSnomed(string code, int limit, int offset)
		{
			// A fixed list of four, returned whatever code, limit or offset is passed.
			var toReturn = new List<SnomedX> { 
				new SnomedX{SnomedNum = 1, SnomedCode = "100003003", Description = "BLACKLEGOL 4 WITH SPUR (product)"},
				new SnomedX{SnomedNum = 2, SnomedCode = "100004009", Description = "BLACKLEGOL 7 SOMNUS WITH SPUR (product)"},
				new SnomedX{SnomedNum = 3, SnomedCode = "100005005", Description = "BLACKLEGOL 7 WITH SPUR (product)"},
				new SnomedX{SnomedNum = 4, SnomedCode = "100006006", Description = "BLACKLEGOL 8 WITH SPUR (product)"}
			};
			return Task.FromResult(toReturn);
		}

		//RxNorm
		public Task<List<RxNormX>> SearchRxNorm(string searchText, int limit, int offset)
		{
			// A fixed list of four with empty MmslCode values, returned whatever search text is
			// passed.
			var toReturn=new List<RxNormX>(){
				new RxNormX{RxNormNum = 1,RxCui = "1170",MmslCode = "",Description = "Aspartokinase Homoserine Dehydrogenase"},
				new RxNormX{RxNormNum = 2,RxCui = "1168",MmslCode = "",Description = "Aspartate-Semialdehyde Dehydrogenase"},
				new RxNormX{RxNormNum = 3,RxCui = "1158",MmslCode = "",Description = "Asparagine Synthase"},
				new RxNormX{RxNormNum = 4,RxCui = "18417",MmslCode = "",Description = "Asparagusate dehydrogenase"}
			};
			return Task.FromResult(toReturn);
		}

		#endregion
	}
}
