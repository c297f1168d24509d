/*
 * Periodontal exam calls against the PerioExamXs target. Each method serializes a XamarinRequest
 * holding its arguments and the PersistentProperties login values, then awaits
 * ProcessXamarin.ProcessOrThrowRequest. The two create methods return a PerioExamX, the get
 * methods take a patNum or a perioExamNum, and the save and delete methods pass true and return
 * nothing. Parameter order differs between methods: userNum comes first in the create methods but
 * last in DeleteExam_19_4_1, so each call must follow its own signature.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen{
    public class PerioExamXsDto{
        /// <summary>
        /// Sends userNum and then curExamNum, and returns the PerioExamX read from the reply.
        /// </summary>
        public static async Task<PerioExamX> CreateCopyExam_19_4_1(long userNum,long curExamNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PerioExamXs","CreateCopyExam_19_4_1",
                new object[] {userNum, curExamNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<PerioExamX>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        public static async Task<PerioExamX> CreateExamForPatient_19_4_1(long userNum,long patNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PerioExamXs","CreateExamForPatient_19_4_1",
                new object[] {userNum, patNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<PerioExamX>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// Returns the long read from the reply, not the PDF content itself.
        /// </summary>
        public static async Task<long> CreatePerioChartPdf_21_4_1(long patNum,long perioExamNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PerioExamXs","CreatePerioChartPdf_21_4_1",
                new object[] {patNum, perioExamNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<long>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// perioExamNum goes first and userNum second, which is the reverse of the order used by
        /// the two create methods.
        /// </summary>
        public static async Task DeleteExam_19_4_1(long perioExamNum,long userNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PerioExamXs","DeleteExam_19_4_1",
                new object[] {perioExamNum, userNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
        public static async Task<List<PerioExamX>> GetPerioExamsForPatient_19_4_1(long patNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PerioExamXs","GetPerioExamsForPatient_19_4_1",
                new object[] {patNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<List<PerioExamX>>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// Fetches in one round trip a PerioExamXAndMeasureX for the exam, whereas
        /// GetPerioMeasurementForExam_19_4_1 returns only the list of PerioMeasureX for the same
        /// perioExamNum.
        /// </summary>
        public static async Task<PerioExamXAndMeasureX> GetPerioExamXAndMeasureX_21_4_1(long perioExamNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PerioExamXs","GetPerioExamXAndMeasureX_21_4_1",
                new object[] {perioExamNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<PerioExamXAndMeasureX>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        public static async Task<List<PerioMeasureX>> GetPerioMeasurementForExam_19_4_1(long perioExamNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PerioExamXs","GetPerioMeasurementForExam_19_4_1",
                new object[] {perioExamNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<List<PerioMeasureX>>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// listMeasurements is sent whole, in a single slot after perioExamNum. An empty or null
        /// list goes out as it is, with no check here.
        /// </summary>
        public static async Task SaveMeasurementsForExam_19_4_1(long perioExamNum,List<PerioMeasureX> listMeasurements) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PerioExamXs","SaveMeasurementsForExam_19_4_1",
                new object[] {perioExamNum, listMeasurements}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
    }
}
