/*
 * Wraps user checks on the web service. Each method serializes a XamarinRequest that names the
 * remote class and method with their arguments, together with the registration key, login clinic,
 * request key and compression flag from PersistentProperties. It then passes the request to
 * ProcessXamarin.ProcessOrThrowRequest, which throws on an error reply and otherwise deserializes
 * the typed result.
 */
using PritaVia.Base;
using System;
using System.Threading.Tasks;

namespace RenneRen
{
    public class UserAlvoRoDto
    {
        public static async Task<bool> IsPinValid_19_2_1(string username, string pin)
        {
            return await ProcessXamarin.ProcessOrThrowRequest<bool>(XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.UserAlvoRo", "IsPinValid_19_2_1", new object[] { username, pin }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)));
        }

        public static async Task SetPinForUser_19_2_1(string username, string newPin)
        {
            // Passes isVoid true, so the reply is only checked for errors and nothing is
            // deserialized.
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.UserAlvoRo", "SetPinForUser_19_2_1", new object[]{username, newPin}, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)),true);
        }

        public static async Task<bool> ValidateUserForCheckin_19_2_1(string username, string password)
        {
            return await ProcessXamarin.ProcessOrThrowRequest<bool>(XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.UserAlvoRo", "ValidateUserForCheckin_19_2_1", new object[]{ username, password }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)));
        }

        public static async Task<long> ValidateUserForMobileWeb_19_2_1(string username, string password)
        {
            // Unlike the check-in variant, this result is deserialized as a long instead of a
            // bool.
            return await ProcessXamarin.ProcessOrThrowRequest<long>(XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.UserAlvoRo", "ValidateUserForMobileWeb_19_2_1", new object[] { username, password }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)));
        }
    }

}
