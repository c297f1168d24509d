/*
 * Card and payment calls against the PaymentXs target, all built the same way: arguments go into a
 * positional object array, login values come from PersistentProperties, the request is serialized
 * by XamConvert, and the result is awaited through ProcessXamarin.ProcessOrThrowRequest. The three
 * GetHpfUrl methods return the string reply to the caller. DeleteCreditCard_20_1_1 and
 * MakePaymentWithAlias_20_1_1 pass true and discard the reply.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen{
    public class PaymentXsDto{
        public static async Task DeleteCreditCard_20_1_1(long patNum,long creditCardNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PaymentXs","DeleteCreditCard_20_1_1",
                new object[] {patNum, creditCardNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
        public static async Task<string> GetHpfUrlForCreditCardAlias_20_1_1(long patNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PaymentXs","GetHpfUrlForCreditCardAlias_20_1_1",
                new object[] {patNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// amount is a double and is sent exactly as given; nothing here rejects zero, negative or
        /// fractional-cent values.
        /// </summary>
        public static async Task<string> GetHpfUrlForPayment_20_1_1(long patNum,string payNote,double amount) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PaymentXs","GetHpfUrlForPayment_20_1_1",
                new object[] {patNum, payNote, amount}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// Uses the same slots as GetHpfUrlForPayment_20_1_1, with saveCard appended as the fourth.
        /// </summary>
        public static async Task<string> GetHpfUrlForPayment_21_4_1(long patNum,string payNote,double amount,bool saveCard) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PaymentXs","GetHpfUrlForPayment_21_4_1",
                new object[] {patNum, payNote, amount,saveCard}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// Takes the creditCardNum of a stored card, the same key that DeleteCreditCard_20_1_1
        /// takes, and sends it last after amount. No result comes back, so the caller learns of
        /// completion only when the awaited Task finishes or throws.
        /// </summary>
        public static async Task MakePaymentWithAlias_20_1_1(long patNum,string payNote,double amount,long creditCardNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PaymentXs","MakePaymentWithAlias_20_1_1",
                new object[] {patNum, payNote, amount, creditCardNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
    }
}
