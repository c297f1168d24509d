/*
 * Describes a remote call as a class name, a method name and one JSON string per argument, each
 * serialized with its own runtime type.
 */
using System.Collections.Generic;

namespace RenneRen
{
    public class XamarinDtoInfo
    {
        public string ClassName;
        public string MethodName;
        public List<string> ListSerializedParameters = new List<string>();

        public XamarinDtoInfo()
        {
        }

        public XamarinDtoInfo(string className, string methodName, object[] arrayParams)
        {
            ClassName = className;
            MethodName = methodName;
            foreach (object param in arrayParams)
            {
                // A null argument is still added, so the list keeps one entry per argument in
                // order. arrayParams itself must not be null.
                ListSerializedParameters.Add(XamConvert.SerializeObject(param, param?.GetType()));
            }
        }
    }
}
