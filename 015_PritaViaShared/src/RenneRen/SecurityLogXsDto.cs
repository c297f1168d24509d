/*
 * Sends one security log entry to the SecurityLogXs target: permType, userNum and logText go in
 * that order into a XamarinRequest. The string reply is awaited with true passed and then dropped,
 * because the method returns nothing.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen{
    public class SecurityLogXsDto{
        public static async Task MakeLogEntry_22_1_1(SecurityLogX.PermissionXs permType,long userNum,string logText) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.SecurityLogXs","MakeLogEntry_22_1_1",
                new object[] {permType, userNum, logText}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
    }
}
