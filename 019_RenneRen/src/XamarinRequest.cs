/*
 * Envelope for a remote call: the call description serialized to JSON, plus the registration key
 * number, clinic number and request key. The parameterless constructor leaves every field at its
 * default.
 */
namespace RenneRen
{
    public class XamarinRequest
    {
        public string XamarinDtoInfoJson;
        public long RegKeyNum;
        public long ClinicNum;
        public string RequestKey;

        public XamarinRequest()
        {
        }

        public XamarinRequest(string className, string methodName, object[] arrayParams, long regKeyNum, long clinicNum, string requestKey, bool flag)
        {
            // The arguments are already JSON strings inside XamarinDtoInfo, so this stores JSON
            // nested inside JSON.
            XamarinDtoInfoJson = XamConvert.SerializeObject(new XamarinDtoInfo(className, methodName, arrayParams));
            RegKeyNum = regKeyNum;
            ClinicNum = clinicNum;
            RequestKey = requestKey;
        }
    }
}
