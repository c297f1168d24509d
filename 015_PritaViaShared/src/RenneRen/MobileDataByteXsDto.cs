/*
 * Fetches stored mobile data from "MeldaRelWebCore.MobileDataByteXs" by document number, by its
 * own number, or by checking an unlock code string. Each method serializes one XamarinRequest that
 * carries its argument and the PersistentProperties login values, then awaits
 * ProcessOrThrowRequest typed to the expected reply.
 */
using PritaVia.Base;
using System;
using System.Threading.Tasks;

namespace RenneRen
{
	/// <summary>
	/// All four calls target "MeldaRelWebCore.MobileDataByteXs". Three return a MobileDataByteX
	/// object and one returns only raw bytes.
	/// </summary>
	public class MobileDataByteXsDto
	{
		/// <summary>
		/// Calls MobileDataByte.GetDocumentXMobileDataByteX() to get the doc and returns a the resulting
		/// object.
		/// </summary>
		public static async Task<MobileDataByteX> GetDocumentDataByteX_20_1_1(long docNum)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<MobileDataByteX>(
				XamConvert.SerializeObject(
					new XamarinRequest(
						"MeldaRelWebCore.MobileDataByteXs",
						nameof(GetDocumentDataByteX_20_1_1),
						new object[] { docNum },
						PersistentProperties.RegKeyNum,
						PersistentProperties.ClinicNumLogin,
						PersistentProperties.RequestKey,
						PersistentProperties.DoCompressDTO
					)
				)
			);
		}

		/// <summary>
		/// Takes mobileDataByteNum, a numeric key rather than a code, and the reply is typed as
		/// byte[].
		/// </summary>
		public static async Task<byte[]> GetMobileDataBytes_19_4_1(long mobileDataByteNum)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<byte[]>(
				XamConvert.SerializeObject(
					new XamarinRequest(
						"MeldaRelWebCore.MobileDataByteXs",
						nameof(GetMobileDataBytes_19_4_1),
						new object[] { mobileDataByteNum },
						PersistentProperties.RegKeyNum,
						PersistentProperties.ClinicNumLogin,
						PersistentProperties.RequestKey,
						PersistentProperties.DoCompressDTO
					)
				)
			);
		}

		/// <summary>
		/// The code is sent exactly as given in rawUnlockCode. Despite the IsValid name, the reply
		/// is typed as MobileDataByteX, not bool.
		/// </summary>
		public static async Task<MobileDataByteX> IsValidUnlockCode_19_4_1(string rawUnlockCode)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<MobileDataByteX>(
				XamConvert.SerializeObject(
					new XamarinRequest(
						"MeldaRelWebCore.MobileDataByteXs",
						nameof(IsValidUnlockCode_19_4_1),
						new object[] { rawUnlockCode },
						PersistentProperties.RegKeyNum,
						PersistentProperties.ClinicNumLogin,
						PersistentProperties.RequestKey,
						PersistentProperties.DoCompressDTO
					)
				)
			);
		}

		/// <summary>
		/// Adds a WeldaNex.eActionType value after the code. The enum goes into the object array
		/// and is serialized with the request like the other values.
		/// </summary>
		public static async Task<MobileDataByteX> IsValidUnlockCode_20_1_1(string rawUnlockCode,WeldaNex.eActionType targetActionType)
		{
			return await ProcessXamarin.ProcessOrThrowRequest<MobileDataByteX>(
				XamConvert.SerializeObject(
					new XamarinRequest(
						"MeldaRelWebCore.MobileDataByteXs",
						nameof(IsValidUnlockCode_20_1_1),
						new object[] { rawUnlockCode,targetActionType },
						PersistentProperties.RegKeyNum,
						PersistentProperties.ClinicNumLogin,
						PersistentProperties.RequestKey,
						PersistentProperties.DoCompressDTO
					)
				)
			);
		}
	}
}
