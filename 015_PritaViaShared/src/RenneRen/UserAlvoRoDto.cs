/*
 * User credential calls against the UserAlvoRo target. Each method puts a username and a PIN or
 * password into a XamarinRequest with the PersistentProperties login values, serializes it with
 * XamConvert and awaits ProcessXamarin.ProcessOrThrowRequest. The check methods return its bool or
 * long reply, while SetPinForUser_19_2_1 passes true and returns nothing.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen {
    public class UserAlvoRoDto {
        /// <summary>
        /// Only the bool reply reaches the caller, so nothing here tells the caller why a PIN check
        /// came back false.
        /// </summary>
        public static async Task<bool> IsPinValid_19_2_1(string username,string pin) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.UserAlvoRo","IsPinValid_19_2_1",
                new object[] {username, pin}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<bool>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        public static async Task SetPinForUser_19_2_1(string username,string newPin) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.UserAlvoRo","SetPinForUser_19_2_1",
                new object[] {username, newPin}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
        /// <summary>
        /// Returns a bool, whereas ValidateUserForMobileWeb_19_2_1, given the same two arguments,
        /// returns a long.
        /// </summary>
        public static async Task<bool> ValidateUserForCheckin_19_2_1(string username,string password) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.UserAlvoRo","ValidateUserForCheckin_19_2_1",
                new object[] {username, password}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<bool>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        public static async Task<long> ValidateUserForMobileWeb_19_2_1(string username,string password) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.UserAlvoRo","ValidateUserForMobileWeb_19_2_1",
                new object[] {username, password}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<long>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
    }
}
