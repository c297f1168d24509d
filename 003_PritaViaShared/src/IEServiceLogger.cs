/*
 * Writes eService log entries tagged with action, service type, key type, clinic, patient, key and
 * a log guid, and logs page loads per patient.
 */
using PritaVia.Base;
using RenneRen;
using System.Threading.Tasks;

namespace PritaVia.Shared
{
	public interface IEServiceLogger : IInjectionWeb
	{
		/// <summary>
		/// The note defaults to an empty string, so callers may omit it.
		/// </summary>
		Task<string> MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction eServiceAction, EServiceLogEnumX.eServiceType eServiceType, EServiceLogEnumX.FKeyType keyType, long clinicNum, long patNum, long FKey, string logGuid, string note = "");

		Task LogPageLoading(EServiceLogEnumX.eServiceAction eServiceAction, long patNum);
	}
}
