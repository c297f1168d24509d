/*
 * Client calls for mobile device records. Each static method puts its arguments into a
 * XamarinRequest. The request names the MobileAppDeviceXs target and a method string equal to the
 * calling method's own name, and carries the RegKeyNum, ClinicNumLogin, RequestKey and
 * DoCompressDTO values read from PersistentProperties at call time. The request is then serialized
 * with XamConvert and awaited through ProcessXamarin.ProcessOrThrowRequest. Because those
 * PersistentProperties values are read on every call, they must be set before any of these methods
 * runs. The methods that return nothing ask for a string reply and pass true as an extra argument;
 * the others name their result type.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen{
    public class MobileAppDeviceXsDto{
        public static async Task ClearPatientFromDevice_19_2_1(long mobileAppDeviceNum) { 
            // The object array is positional, so values travel by slot and not by name. Here
            // mobileAppDeviceNum sits alone in slot zero, and swapping or adding entries changes
            // what the named remote method receives in each slot.
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.MobileAppDeviceXs","ClearPatientFromDevice_19_2_1",
                new object[] {mobileAppDeviceNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            // The string reply is awaited and then dropped. The returned Task only finishes, or
            // carries any exception raised by ProcessOrThrowRequest back to the caller.
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
        public static async Task<bool> IsDeviceAllowed_19_1_1(string deviceName,string uniqueID,long clinicNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.MobileAppDeviceXs","IsDeviceAllowed_19_1_1",
                new object[] {deviceName, uniqueID, clinicNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<bool>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// Sends the current and then the old unique id, followed by clinicNum, and returns a
        /// ValidationResultX instead of the bool from IsDeviceAllowed_19_1_1. The two ids are not
        /// compared here.
        /// </summary>
        public static async Task<ValidationResultX> IsDeviceAllowed_19_2_1(string deviceName,string uniqueIdCur,string uniqueIdOld,long clinicNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.MobileAppDeviceXs","IsDeviceAllowed_19_2_1",
                new object[] {deviceName, uniqueIdCur, uniqueIdOld, clinicNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<ValidationResultX>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// Uses the same slots as IsDeviceAllowed_19_2_1, with isBYOD appended as a fifth slot
        /// after clinicNum.
        /// </summary>
        public static async Task<ValidationResultX> IsDeviceAllowed_21_2_1(string deviceName,string uniqueIdCur,string uniqueIdOld,long clinicNum,bool isBYOD) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.MobileAppDeviceXs","IsDeviceAllowed_21_2_1",
                new object[] {deviceName, uniqueIdCur, uniqueIdOld, clinicNum, isBYOD}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<ValidationResultX>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// Identifies the device by its unique id string, unlike SetPatientFromDevice_19_4_1 and
        /// ClearPatientFromDevice_19_2_1, which take the numeric mobileAppDeviceNum. pageName is
        /// sent as the MADPageX value itself.
        /// </summary>
        public static async Task SetPageFromDevice_21_4_1(string mobileAppDeviceUniqueID,MADPageX pageName) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.MobileAppDeviceXs","SetPageFromDevice_21_4_1",
                new object[] {mobileAppDeviceUniqueID, pageName}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
        public static async Task SetPatientFromDevice_19_4_1(long mobileAppDeviceNum,long patNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.MobileAppDeviceXs","SetPatientFromDevice_19_4_1",
                new object[] {mobileAppDeviceNum, patNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
    }
}
