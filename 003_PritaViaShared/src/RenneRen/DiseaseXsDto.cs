/*
 * Fetches one patient's disease entries by patNum through ProcessXamarin. That call throws if the
 * reply holds an error node; otherwise it returns the deserialized list after repairing each
 * element's foreign keys.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class DiseaseXsDto
    {
        public static async Task<List<DiseaseX>> GetListDiseaseXsForPat_22_4_1(long patNum) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.DiseaseXs", "GetListDiseaseXsForPat_22_4_1", new object[] { patNum }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<List<DiseaseX>>(dtoString); }
    }
}
