/*
 * Fetches one SheetX by patNum and sheetNum from the SheetXs target. It serializes a
 * XamarinRequest with the PersistentProperties login values and returns the reply typed by
 * ProcessXamarin.ProcessOrThrowRequest.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen{
    public class SheetXsDto{
        public static async Task<SheetX> GetOneSheet_19_2_1(long patNum,long sheetNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.SheetXs","GetOneSheet_19_2_1",
                new object[] {patNum, sheetNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<SheetX>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
    }
}
