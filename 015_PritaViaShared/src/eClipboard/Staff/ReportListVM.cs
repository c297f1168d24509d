using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneRen.Extensions;

namespace PritaVia.Shared.eClipboard.Staff
{
    /// <summary>
    /// The list of available report requests, grouped under headings (Production & Income, Daily, Monthly, Other, Public Health).
    /// </summary>
    public class ReportListVM : ViewModelListBase<ReportRequestX>
    {
        /// <summary>
        /// The list of reports that get listed under Production & Income heading.
        /// </summary>
        public List<ReportRequestX> ListProdIncItems
        {
            get => GetBindableProperty(() => ListProdIncItems, null);
            set => SetBindableProperty(() => ListProdIncItems, value);
        }

        /// <summary>
        /// The list of reports that get listed under Daily Reports heading.
        /// </summary>
        public List<ReportRequestX> ListDailyItems
        {
            get => GetBindableProperty(() => ListDailyItems, null);
            set => SetBindableProperty(() => ListDailyItems, value);
        }

        /// <summary>
        /// The list of reports that get listed under Monthly Reports heading.
        /// </summary>
        public List<ReportRequestX> ListMonthlyItems
        {
            get => GetBindableProperty(() => ListMonthlyItems, null);
            set => SetBindableProperty(() => ListMonthlyItems, value);
        }

        /// <summary>
        /// The list of reports that get listed under Other heading.
        /// </summary>
        public List<ReportRequestX> ListOtherItems
        {
            get => GetBindableProperty(() => ListOtherItems, null);
            set => SetBindableProperty(() => ListOtherItems, value);
        }

        /// <summary>
        /// The list of reports that get listed under Public Health heading.
        /// </summary>
        public List<ReportRequestX> ListPublicHealthItems
        {
            get => GetBindableProperty(() => ListPublicHealthItems, null);
            set => SetBindableProperty(() => ListPublicHealthItems, value);
        }

        public ReportListVM()
        {
        }

        /// <summary>
        /// Called when the page this VM represents gets loaded. This allows for asynchronous work to be done.
        /// </summary>
        /// <returns></returns>
        public override async Task OnPagePushed()
        {
            List<ReportRequestX> listProdIncItems = new List<ReportRequestX>();
            List<ReportRequestX> listDailyReports = new List<ReportRequestX>();
            List<ReportRequestX> listMonthlyReports = new List<ReportRequestX>();
            List<ReportRequestX> listOtherItems = new List<ReportRequestX>();
            List<ReportRequestX> listPublicHealth = new List<ReportRequestX>();
            //ReportInternalTypeAttribute has an order field for each report so that we can order them correctly.
            Dictionary<InternalReportType, int> dictReportOrders = new Dictionary<InternalReportType, int>();
            // Each enum member's attribute decides whether it is shown, which heading it goes
            // under, and its position within that heading.
            foreach (InternalReportType enumVal in Enum.GetValues(typeof(InternalReportType))) //Loop through each report type
            {
                //Gets the attribute of the enum value, which holds its order and list type
                Type thisEnum = enumVal.GetType();
                string name = Enum.GetName(thisEnum, enumVal);
                // SingleOrDefault throws if one enum member carries more than one
                // ReportInternalTypeAttribute. A member with none gives null and is skipped.
                ReportInternalTypeAttribute attr = thisEnum.GetField(name).GetCustomAttributes(false).OfType<ReportInternalTypeAttribute>().SingleOrDefault();
                if (attr == null)
                {
                    continue;
                }
                // Hidden reports are skipped outside debug builds. In debug builds they still fall
                // through, but only Active reports are added below, so no Hidden report is ever
                // listed.
                if (attr.State == InternalReportState.Hidden && !CodeBase.ODBuild.IsDebug())
                {
                    continue;
                }
                if (attr.State == InternalReportState.Active)
                {
                    // Only Active reports are keyed here, and every report placed in a list below
                    // is Active. That guarantees the dictionary lookups in the sorts always find a
                    // key. Add would throw if two enum names share a value, because GetValues
                    // returns that value twice.
                    dictReportOrders.Add(enumVal, attr.Order);
                    // A ListType with no matching case still has its order recorded but is placed
                    // under no heading.
                    switch (attr.ListType)
                    {
                        case InternalReportListType.ProductionIncome:
                            listProdIncItems.Add(new ReportRequestX() { InternalType = enumVal });
                            break;
                        case InternalReportListType.Daily:
                            listDailyReports.Add(new ReportRequestX() { InternalType = enumVal });
                            break;
                        case InternalReportListType.Monthly:
                            listMonthlyReports.Add(new ReportRequestX() { InternalType = enumVal });
                            break;
                        case InternalReportListType.Other:
                            listOtherItems.Add(new ReportRequestX() { InternalType = enumVal });
                            break;
                        case InternalReportListType.PublicHealth:
                            listPublicHealth.Add(new ReportRequestX() { InternalType = enumVal });
                            break;
                    }
                }
            }
            // Sort by the attribute Order, then by description to break ties. For example, with
            // orders 2, 1, 1 the two Order-1 reports come first, alphabetically, and then the
            // Order-2 report.
            ListProdIncItems = listProdIncItems.OrderBy(x => dictReportOrders[x.InternalType]).ThenBy(x => x.InternalType.GetDescription()).ToList();
            ListDailyItems = listDailyReports.OrderBy(x => dictReportOrders[x.InternalType]).ThenBy(x => x.InternalType.GetDescription()).ToList();
            ListMonthlyItems = listMonthlyReports.OrderBy(x => dictReportOrders[x.InternalType]).ThenBy(x => x.InternalType.GetDescription()).ToList();
            ListOtherItems = listOtherItems.OrderBy(x => dictReportOrders[x.InternalType]).ThenBy(x => x.InternalType.GetDescription()).ToList();
            ListPublicHealthItems = listPublicHealth.OrderBy(x => dictReportOrders[x.InternalType]).ThenBy(x => x.InternalType.GetDescription()).ToList();
        }
    }
}
