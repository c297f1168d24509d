/*
 * Report parameter holding a list of options, where each option carries its own selection state.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace RenneRen
{
    /// <summary>
    /// Use this class to display a list of checkboxes with 'Select All' function.
    /// </summary>
    public class SelectableReportParam : ReportParam
    {
        public List<ReportParamOption> ListAllOptions { get; set; } = new List<ReportParamOption>();
        /// <summary>
        /// Built fresh on each read, so adding or removing items in the returned list changes
        /// nothing; setting IsSelected on its options does, since they are the same objects.
        /// </summary>
        public List<ReportParamOption> ListSelectedOptions
        {
            get
            {
                return ListAllOptions.Where(x => x.IsSelected).ToList();
            }
        }
        public bool IsSingleSelection { get; set; }
        public bool IsSuperficial { get; set; }
        public bool IsRequired { get; set; }

        /// <summary>
        /// IsRequired is not a constructor argument and stays false unless set afterwards.
        /// </summary>
        public SelectableReportParam(ReportParamType paramType, 
            bool isSingleSelection = false,
            bool isSuperficial = false) 
            : base(paramType)
        {
            IsSingleSelection = isSingleSelection;
            IsSuperficial = isSuperficial;
        }
    }
}
