/*
 * Holds the report parameter bindables passed in for a filter popup and closes that popup from the
 * navigation stack; the list stays null if the constructor receives null.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class ReportFiltersVM : ViewModelBase
	{
		public IAsyncCommand ClosePopup => SetCommandReentranceBlockAsync(() => ClosePopup, async () =>
		{
			await NavigationManager.Inst.PopPopupAsync();
		});

		public List<ReportParamBindable> ListSheetFieldBindables
		{
			get => GetBindableProperty(() => ListSheetFieldBindables, default(List<ReportParamBindable>));
			set => SetBindableProperty(() => ListSheetFieldBindables, value);
		}

		public ReportFiltersVM(List<ReportParamBindable> listSheetFieldBindables)
		{
			ListSheetFieldBindables = listSheetFieldBindables;
		}
	}
}
