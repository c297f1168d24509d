using System;

namespace PritaVia.Base
{
    /// <summary>
    /// Used to define an ordering of page - IE: So pages can be skipped using GoBack{hash string} vs sequential
    /// backward traversal.
    /// 
    /// Mostly depcrated code that was used to track the clinical sites and the servers concept of a clinical page index.
    /// The server does a similar tracking function using page IDs within its WROverall prime WebReg.
    /// </summary>
    public class XamPageAttribute : Attribute
    {
        public int PageIndex;
        public bool IsClinical;

        /// <summary>
        /// ViewModelBase.SetPageAttribute sends PageIndex to the server each time the page appears,
        /// except for index 11.
        /// </summary>
        public XamPageAttribute(int pageIndex, bool IsClinical = false)
        {
            PageIndex = pageIndex;
            this.IsClinical = IsClinical;
        }
    }
}
