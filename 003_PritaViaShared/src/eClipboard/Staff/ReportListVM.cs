/*
 * Builds the categorized report menu each time the page is pushed. Every InternalReportType value
 * is checked for its ReportInternalTypeAttribute, and only values marked Available are kept. Each
 * kept value becomes a ReportRequestX in one of five lists chosen by the attribute's ListType.
 * Each list is then sorted by the attribute's Order, with the description breaking ties.
 */
using CodeBase;
using WeldaNex;
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class ReportListVM : ViewModelListBase<ReportRequestX>
	{
		/// <summary>
		/// The five category lists are null until OnPagePushed fills them.
		/// </summary>
		public List<ReportRequestX> ListProdIncItems
		{
			get => GetBindableProperty(() => ListProdIncItems, default(List<ReportRequestX>));
			set => SetBindableProperty(() => ListProdIncItems, value);
		}

		public List<ReportRequestX> ListDailyItems
		{
			get => GetBindableProperty(() => ListDailyItems, default(List<ReportRequestX>));
			set => SetBindableProperty(() => ListDailyItems, value);
		}

		public List<ReportRequestX> ListMonthlyItems
		{
			get => GetBindableProperty(() => ListMonthlyItems, default(List<ReportRequestX>));
			set => SetBindableProperty(() => ListMonthlyItems, value);
		}

		public List<ReportRequestX> ListOtherItems
		{
			get => GetBindableProperty(() => ListOtherItems, default(List<ReportRequestX>));
			set => SetBindableProperty(() => ListOtherItems, value);
		}

		public List<ReportRequestX> ListPublicHealthItems
		{
			get => GetBindableProperty(() => ListPublicHealthItems, default(List<ReportRequestX>));
			set => SetBindableProperty(() => ListPublicHealthItems, value);
		}

		public override async Task OnPagePushed()
		{
			var listProdIncItems = new List<ReportRequestX>();
			var listDailyItems = new List<ReportRequestX>();
			var listMonthlyItems = new List<ReportRequestX>();
			var listOtherItems = new List<ReportRequestX>();
			var listPublicHealthItems = new List<ReportRequestX>();
			// Maps each kept report type to its Order so the sorts below can look it up.
			var dictReportOrders = new Dictionary<InternalReportType, int>();

			foreach(InternalReportType reportType in Enum.GetValues(typeof(InternalReportType)))
			{
				var type = reportType.GetType();
				var name = Enum.GetName(type, reportType);
				// SingleOrDefault gives null when the field has no such attribute and throws if it
				// has more than one.
				var attr = type.GetField(name).GetCustomAttributes(false).OfType<ReportInternalTypeAttribute>().SingleOrDefault();

				if (attr == null)
					continue;
				if(attr.State == InternalReportState.Beta && !ODBuild.IsDebug())
					continue;
				// Any state other than Available drops the value here.
				if(attr.State != InternalReportState.Available)
					continue;

				// Every value added to a list passes through here first, so the Order lookups in
				// the sorts never miss.
				dictReportOrders.Add(reportType, attr.Order);

				switch (attr.ListType)
				{
					case InternalReportListType.ProdInc:
						listProdIncItems.Add(new ReportRequestX() { InternalType = reportType });
						break;
					case InternalReportListType.Daily:
						listDailyItems.Add(new ReportRequestX() { InternalType = reportType });
						break;
					case InternalReportListType.Monthly:
						listMonthlyItems.Add(new ReportRequestX() { InternalType = reportType });
						break;
					case InternalReportListType.Other:
						listOtherItems.Add(new ReportRequestX() { InternalType = reportType });
						break;
					case InternalReportListType.PublicHealth:
						listPublicHealthItems.Add(new ReportRequestX() { InternalType = reportType });
						break;
					// A ListType outside these five keeps its Order entry but appears in no list.
					default: break;
				}
			}

			// For example, Order 1 sorts before Order 2, and two reports that both have Order 3
			// fall back to alphabetical description.
			ListProdIncItems = listProdIncItems.OrderBy(x => dictReportOrders[x.InternalType]).ThenBy(x => x.InternalType.GetDescription()).ToList();
			ListDailyItems = listDailyItems.OrderBy(x => dictReportOrders[x.InternalType]).ThenBy(x => x.InternalType.GetDescription()).ToList();
			ListMonthlyItems = listMonthlyItems.OrderBy(x => dictReportOrders[x.InternalType]).ThenBy(x => x.InternalType.GetDescription()).ToList();
			ListOtherItems = listOtherItems.OrderBy(x => dictReportOrders[x.InternalType]).ThenBy(x => x.InternalType.GetDescription()).ToList();
			ListPublicHealthItems = listPublicHealthItems.OrderBy(x => dictReportOrders[x.InternalType]).ThenBy(x => x.InternalType.GetDescription()).ToList();
		}
	}
}
