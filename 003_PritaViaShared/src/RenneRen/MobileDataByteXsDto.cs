/*
 * Fetches mobile data byte records, raw bytes and unlock-code checks from the server through one
 * shared request path. Each method packs its arguments into a XamarinRequest that targets the
 * MobileDataByteXs type string and adds the PersistentProperties values current at call time. It
 * then serializes the request and awaits ProcessXamarin.ProcessOrThrowRequest with false. Only the
 * generic type argument changes the shape of what comes back.
 */
using System.Threading.Tasks;
using WeldaNex;
using PritaVia.Base;

namespace RenneRen
{
	///<summary>Simulates the MobileDataBytes class in WeldaNexPritaVia. Partial MobileDataBytes class for calls to the server.</summary>
	public class MobileDataByteXsDto
	{
		/// <summary>
		/// Takes a document number and returns the whole MobileDataByteX record rather than only
		/// its bytes.
		/// </summary>
		public async static Task<MobileDataByteX> GetDocumentDataByteX_20_1_1(long docNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.MobileDataByteXs", "GetDocumentDataByteX_20_1_1", new object[] { docNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<MobileDataByteX>(dtoString, false);
		}

		/// <summary>
		/// Returns the payload as a byte[] directly through the generic argument, so no
		/// MobileDataByteX wrapper comes back.
		/// </summary>
		public async static Task<byte[]> GetMobileDataBytes_19_4_1(long mobileDataByteNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.MobileDataByteXs", "GetMobileDataBytes_19_4_1", new object[] { mobileDataByteNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<byte[]>(dtoString, false);
		}
		/// <summary>
		/// Sends only the raw code. The later overload adds an action type, and both stay callable
		/// because each sends its own method-name string.
		/// </summary>
		public async static Task<MobileDataByteX> IsValidUnlockCode_19_4_1(string rawUnlockCode)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.MobileDataByteXs", "IsValidUnlockCode_19_4_1", new object[] { rawUnlockCode },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<MobileDataByteX>(dtoString, false);
		}

		/// <summary>
		/// targetActionType goes as the second array element, so the server receives an eActionType
		/// together with the code.
		/// </summary>
		public async static Task<MobileDataByteX> IsValidUnlockCode_20_1_1(string rawUnlockCode, eActionType targetActionType)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.MobileDataByteXs", "IsValidUnlockCode_20_1_1", new object[] { rawUnlockCode, targetActionType },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<MobileDataByteX>(dtoString, false);
		}
	}
}
