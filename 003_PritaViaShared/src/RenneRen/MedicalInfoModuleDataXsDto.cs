/*
 * Loads and saves a patient's medical info module data as one object through the web service. Both
 * calls go through ProcessXamarin, which throws on error nodes and repairs foreign keys
 * recursively across the returned object's public properties and fields.
 */
using System.Threading.Tasks;
using System;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class MedicalInfoModuleDataXsDto
    {
        public static async Task<MedicalInfoModuleDataX> GetMedicalInfoModuleData_22_4_1(long patNum, long userNum, bool includeDiscontinuedMedPats, bool includeInactiveAllergies) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.MedicalInfoModuleDataXs", "GetMedicalInfoModuleData_22_4_1", new object[] { patNum, userNum, includeDiscontinuedMedPats, includeInactiveAllergies }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<MedicalInfoModuleDataX>(dtoString); }
        /// <summary>
        /// Unlike the void calls, save deserializes the reply into a new MedicalInfoModuleDataX
        /// rather than updating the argument passed in.
        /// </summary>
        public static async Task<MedicalInfoModuleDataX> SaveMedicalInfoModuleData_22_4_1(MedicalInfoModuleDataX medicalInfoModuleDataX) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.MedicalInfoModuleDataXs", "SaveMedicalInfoModuleData_22_4_1", new object[] { medicalInfoModuleDataX }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<MedicalInfoModuleDataX>(dtoString); }
    }
}
