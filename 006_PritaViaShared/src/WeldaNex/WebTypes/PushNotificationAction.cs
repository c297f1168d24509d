using PritaVia.Base;
using System.Collections.Generic;

namespace WeldaNex.WebTypes
{
    ///<summary>Contains the action to perform on a PushNotification received.</summary>
    public class PushNotificationAction
    {
        ///<summary>Corresponds to an WeldaNex.PushType value.</summary>
        public PushType TypeOfPush;
        ///<summary>Generic list of primary keys that might be needed for this notification.
        ///Commonly used to hold a PatNum or a AptNum or a CommAlertItemNum, etc.</summary>
        public List<long> ListPrimaryKeys;
        ///<summary>Generic list of strings that might be needed for this notification.
        ///Commonly used to hold a string of data.</summary>
        public List<string> ListTags;
    }
}
