/*
 * Lists a patient's vital signs and asks the web service to compute fields on one VitalsignX. Both
 * calls serialize their arguments into a XamarinRequest and rely on ProcessXamarin for sending,
 * throwing on errors and deserializing.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class VitalsignXsDto
    {
        /// <summary>
        /// The computed values come back in a newly deserialized VitalsignX; this method writes
        /// nothing back into the vitalsignX passed in.
        /// </summary>
        public static async Task<VitalsignX> CalculateVitalsignXFields_22_4_1(VitalsignX vitalsignX, long diseaseDefNumPreg) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.VitalsignXs", "CalculateVitalsignXFields_22_4_1", new object[] { vitalsignX, diseaseDefNumPreg }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<VitalsignX>(dtoString); }
        public static async Task<List<VitalsignX>> GetListVitalsignXForPat_22_4_1(long patNum) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.VitalsignXs", "GetListVitalsignXForPat_22_4_1", new object[] { patNum }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<List<VitalsignX>>(dtoString); }
    }
}
