/*
 * Drives a report screen: choosing a report request stamps it with the current user and clinic,
 * loads its parameter options from the server in the background and builds the filter list from
 * them. RunReport checks required and single-selection fields, then fetches a ReportX whose
 * DataSet tables each feed one data grid. Grid columns come from DictTableColumns, which needs an
 * entry for every table name, and computed columns such as ages are rewritten in place the first
 * time row data is read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using ColumnCollection = Xamarin.Forms.DataGrid.ColumnCollection;
using DataGrid = Xamarin.Forms.DataGrid.DataGrid;
using DataGridColumn = Xamarin.Forms.DataGrid.DataGridColumn;

namespace PritaVia.Shared.eClipboard.Staff
{
	[SplitPage(CanFullScreen = true, PrimaryGridWidthOverride=1, FullScreenButtonLocation = ButtonLocation.TopRight)]
	public class ReportVM : ViewModelBase, ISingleSelectionView<ReportRequestX>
	{
		/// <summary>
		/// Collects every required field that is blank or has no selection into one alert and
		/// returns false; a single-selection field with more than one choice alerts at once and
		/// ends the check before later fields are looked at.
		/// </summary>
		private async Task<bool> ValidateReportRequest()
		{
			var error = "";
			foreach (var kvp in SelectedItem.ReportParams.DictParams)
			{
				var description = kvp.Key.GetDescription();
				if (!SelectedItem.ReportParams.DictParams.TryGetValue(kvp.Key, out var reportParam)) continue;
				if (reportParam is ReportParam<string> stringParam && stringParam.IsRequired && string.IsNullOrEmpty(stringParam.Value))
				{
					error += description + "\n";
				}
				if (reportParam is SelectableReportParam selectParam)
				{
					if (selectParam.IsRequired && (selectParam.ListSelectedOptions == null || selectParam.ListSelectedOptions.Count == 0))
					{
						error += description + "\n";
					}

					if (selectParam.IsSingleSelection && (selectParam.ListSelectedOptions != null && selectParam.ListSelectedOptions.Count > 1))
					{
						await DisplayAlert(description, "Field can only have one selection.", "Ok");
						return false;
					}
				}
			}

			if (error != "")
			{
				await DisplayAlert("Required Fields", error, "Ok");
				return false;
			}

			return true;
		}
		/// <summary>
		/// Runs only after validation passes; the web call stores its result in Report, whose
		/// setter prepares the tables. When the call fails, the handler for the exception type sets
		/// the message that the toast shows.
		/// </summary>
		public IAsyncCommand RunReport => SetCommandReentranceBlockAsync(() => RunReport, async () =>
		{
			var error = "";
			if (!await ValidateReportRequest()) return;
			if (!await ConnectionManager.Inst.RunWebMethodShowLoading(NavigationManager.Inst.GetTopViewModel(),
				    "Retrieving Report...",
				    async () =>
				    {
					    Report = await Injection.Resolve<IReportData>()
						    .GetReportDataTable(SelectedItem);
				    },
				    async (WebException e) => { error = "Error while attempting retrieve the report:" + e.Message; },
				    async (XamException e) => { error = e.Message; },
				    async e => { error = "Error while attempting retrieve the report: " + e.Message; }))
			{
				Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
			}
		});

		public IAsyncCommand IncreaseFontSize => SetCommandReentranceBlockAsync(() => IncreaseFontSize, async () =>
		{
			FontSizeHeader += 1;
			FontSizeTable += 1;
		});

		/// <summary>
		/// Both sizes stop at 5, so at 5 a further decrease leaves them at 5.
		/// </summary>
		public IAsyncCommand DecreaseFontSize => SetCommandReentranceBlockAsync(() => DecreaseFontSize, async () =>
		{
			FontSizeHeader = Math.Max(5, FontSizeHeader - 1);
			FontSizeTable = Math.Max(5, FontSizeTable - 1);
		});

		public IAsyncCommand EditReportParams => SetCommandReentranceBlockAsync(() => EditReportParams, async () =>
		{
			// The list is set only after a report's parameter data loads without error, so until
			// then this warns instead of opening the filters.
			if (ListSheetFieldBindables.IsNullOrEmpty())
			{
				Injection.Resolve<IToast>().ShowToastWarning("Please select a report first...", ToastLength.Short);
				return;
			}
			await ViewManager.OpenReportFilters(ListSheetFieldBindables);
		});
		public double FontSizeHeader
		{
			get
			{
				return GetBindableProperty(() => FontSizeHeader, 12.0);
			}
			set
			{
				SetBindableProperty(() => FontSizeHeader, value);
			}
		}
		public double FontSizeTable
		{
			get
			{
				return GetBindableProperty(() => FontSizeTable, 10.0);
			}
			set
			{
				SetBindableProperty(() => FontSizeTable, value);
			}
		}

		public ReportRequestX SelectedItem
		{
			get => GetBindableProperty(() => SelectedItem, (ReportRequestX) null);
			set
			{
				SetBindableProperty(() => SelectedItem, value);

				// The value is stored before it is stamped with user and clinic, and the parameter
				// load runs fire-and-forget, so the setter returns before ListSheetFieldBindables
				// is rebuilt.
				SelectedItem.UserNum = PreferenceXamCache.Inst.CurUserNum;
				SelectedItem.ClinicNum = PreferenceXamCache.Inst.ClinicNum;
				TaskEx.FireAndForget(async () =>
				{
					var error = "";
					// Parameters are reset for the report's type before the server's option data
					// is merged into them; when the call fails, ListSheetFieldBindables keeps its
					// previous value.
					SelectedItem.ReportParams.InitReportParams(SelectedItem.InternalType);
					if (!await ConnectionManager.Inst.RunWebMethodShowLoading(NavigationManager.Inst.GetTopViewModel(),
						    "Retrieving Report Data...",
						    async () =>
						    {
							    SelectedItem.ReportParams.MergeSelectableReportParams(await Injection.Resolve<IReportData>()
								    .GetParamData(SelectedItem));
						    },
						    async (WebException e) => { error = "Error while attempting retrieve the report data:" + e.Message; },
						    async (XamException e) => { error = e.Message; },
						    async e => { error = "Error while attempting retrieve the report data: " + e.Message; }))
					{
						Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
					}
					else
					{
						ListSheetFieldBindables =
							SelectedItem.ReportParams.GetOrderedBindableUI<ReportParamBindable>(SelectedItem.InternalType, x=>DictParamToBindable(x.Key));
					}
				});

			}
		}

		/// <summary>
		/// Reads the ReportParamAttribute on the enum member through reflection and picks the
		/// bindable class from its UI type. Returns null when the member has no such attribute,
		/// when the parameter is superficial, or for a checkbox whose IsHiddenFunc returns true;
		/// SingleOrDefault throws if a member carries more than one such attribute.
		/// </summary>
		private ReportParamBindable DictParamToBindable(ReportParamType key)
		{
			var paramType = key.GetType();
			var paramName = Enum.GetName(paramType, key);
			var reportAttr = paramType
				.GetField(paramName)
				.GetCustomAttributes(false)
				.OfType<ReportParamAttribute>()
				.SingleOrDefault();
			if (reportAttr == null) return null;
			switch (reportAttr.ParamUiType)
			{
				case ReportParamUiTye.DATE:
					SelectedItem.ReportParams.TryGetParam<ReportParam<DateTime>>(key, out var dTparamUi, true);
					return dTparamUi.IsSuperficial
						? null
						: new ReportParamBindable<DateTime>(dTparamUi);
					
				case ReportParamUiTye.CHECKBOX:
					SelectedItem.ReportParams.TryGetParam<ReportParam<bool>>(key, out var cboolParamUi, true);
					return cboolParamUi.IsHiddenFunc() || cboolParamUi.IsSuperficial
						? null
						: new ReportParamBindable<bool>(cboolParamUi);
				case ReportParamUiTye.ENTRY_FIELD:
					SelectedItem.ReportParams.TryGetParam<ReportParam<string>>(key, out var stringParamUi, true);
					return stringParamUi.IsSuperficial
						? null
						: new ReportParamBindable<string>(stringParamUi);
				// Both list kinds share SelectableListBindable, which shows a clear button only
				// when several selections are allowed.
				case ReportParamUiTye.SELECT_LIST:
				case ReportParamUiTye.SINGLE_SELECT_LIST:
					SelectedItem.ReportParams.TryGetParam<SelectableReportParam>(key, out var multiParamUi, true);
					return multiParamUi.IsSuperficial
						? null
						: new SelectableListBindable(
							multiParamUi);
			}

			return null;
		}
			

		public List<ReportParamBindable> ListSheetFieldBindables
		{
			get => GetBindableProperty(() => ListSheetFieldBindables, (List<ReportParamBindable>) null);
			set => SetBindableProperty(() => ListSheetFieldBindables, value);
		}
		
		[ODBindableProperty(nameof(ListDataTables))]
		public ReportX Report
		{
			get => GetBindableProperty(() => Report, (ReportX) null);
			set
			{
				// Each configured column that matches no existing column by Title or PropertyName
				// gets a new column named by Title before the value is stored, so the grid's
				// bracketed binding finds a column. For example, Title 'Age' with PropertyName
				// 'Birthdate' adds nothing when the table has 'Birthdate'.
				foreach (var kvp in value.DictTableColumns)
				{
					var uiColumns = kvp.Value
						.Where(x=>!value.DataSet.Tables[kvp.Key].Columns.OfType<DataColumn>().Any(y=>y.ColumnName.In(x.Title, x.PropertyName)))
						.Select(x=>new DataColumn(x.Title));
					var valuesArray = uiColumns.ToArray();
					value.DataSet.Tables[kvp.Key].Columns.AddRange(valuesArray);
				}
				SetBindableProperty(() => Report, value);
			}
		}
		public List< DataTableBindable> ListDataTables
		{
			get
			{
				if (Report == null || Report.DataSet.Tables.Count == 0) return null;
				// Each table needs an entry under its name in both dictionaries, or the indexers
				// throw; the last argument tells each bindable whether the report has more than
				// one table. Every read rebuilds all of them.
				return Report.DataSet.Tables.OfType<DataTable>()
					.Select(x =>
					{
						var dictColumns = DictDataGridColumns[x.TableName];
						var dictData = DictViewDataSource[x.TableName];
						return new DataTableBindable(x, dictData, dictColumns, Report.DataSet.Tables.Count > 1);
					}).ToList();
			}
		} // List<DataTableBindable> as not to have "read only data" error some components (transposed dataGrid)
		
		public Dictionary<string, List<DataRow>> DictViewDataSource
		{
			get
			{
				if (Report == null || Report.DataSet == null) return new Dictionary<string, List<DataRow>>();
				foreach (var kvp in Report.DictTableColumns)
				{
					// Each access rewrites the modified columns in place. Columns already rewritten
					// on an earlier access are skipped.
					var columnsToChange = kvp.Value.FindAll(x => x.ValueModification != ColumnLogicType.Basic);
					foreach (var column in columnsToChange)
					{
						var dsTable = Report.DataSet.Tables[kvp.Key];
						var source =
							dsTable.Columns.OfType<DataColumn>()
								.FirstOrDefault(x => x.ColumnName.In(column.Title, column.PropertyName));
						if (source.ExtendedProperties.ContainsKey("ValueModified")) continue;
						// The new string column takes a temporary '_' suffix because a
						// DataColumnCollection rejects duplicate names; the source is removed
						// first, and only then does the new column take the original name, marked
						// ValueModified so later reads skip it.
						var dest = new DataColumn(source.ColumnName + "_", typeof(string));
						dest.ExtendedProperties["ValueModified"] = true;
						dsTable.Columns.Add(dest);
						foreach (var row in dsTable.Rows.OfType<DataRow>())
						{
							switch (column.ValueModification)
							{
								case ColumnLogicType.Age:
									var val = 0;
									// Ages are whole years since the birth date. For example, born
									// 2000-12-31 gives 23 on 2024-01-01. Non-date values and
									// MinValue give "0".
									if (row[source] is DateTime dt && dt != DateTime.MinValue)
									{
										val = DateTime.Today.Year - dt.Year;
										// AddYears(-val) gives the date val years before today; a
										// birth date after it means this year's birthday has not
										// come, so one year is taken off. Born in June and read in
										// March 24 calendar years later, val starts at 24 and ends
										// at 23.
										if (dt.Date > DateTime.Today.AddYears(-val)) val--;
									}

									row[dest] = val.ToString();
									break;
							}
						}

						dsTable.Columns.Remove(source);
						dest.ColumnName = source.ColumnName;
					}

				}

				var dict = new Dictionary<string,List<DataRow>>();
				foreach (var dt in Report.DataSet.Tables.OfType<DataTable>())
				{
					dict.Add(
						dt.TableName,
						dt.Rows.OfType<DataRow>().ToList());
				}
				return dict;
			}
		}
		
		public Dictionary<string, ColumnCollection> DictDataGridColumns
		{
			get
			{

				Dictionary<string, ColumnCollection> dict = new Dictionary<string, ColumnCollection>();
				if (Report == null || Report.DictTableColumns.Count <= 0) return dict;
				foreach (var kvp in Report.DictTableColumns)
				{
					var columnCollection = new ColumnCollection();
					// PropertyName is wrapped in brackets so the binding reads the DataRow indexer
					// by column name, falling back to Title, and all columns share the width
					// equally. A StringFormat of 'C2' becomes '{0:C2}', and none gives '{0}'.
					columnCollection.AddRange(kvp.Value
						.Select(x => new DataGridColumn()
						{
							Title = x.Title,
							PropertyName = $"[{(x.PropertyName ?? x.Title)}]",
							Width = new GridLength(1, GridUnitType.Star),
							StringFormat = "{0" + (x.StringFormat.IsNullOrEmpty() ? "" : ":" + x.StringFormat) + "}",
							SortingEnabled = x.AllowSort
						}).ToList());

					dict.Add(kvp.Key, columnCollection);
				}

				return dict;
			}
		}
	}
}
