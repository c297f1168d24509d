/*
 * Drives a staff report screen, from choosing a report request to showing its tables. Setting
 * SelectedItem stamps the current user and clinic on the request, then loads parameter data in the
 * background and builds one bindable per shown parameter for the filter view. RunReport checks the
 * parameters, fetches a ReportX and exposes each DataSet table as a DataTableBindable, built from
 * grid columns and rows derived on every read. The row getter converts date columns to ages in
 * place in the DataSet. Option bindables write selection changes back to their ReportParamOption
 * and keep single-selection and "All" lists consistent.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using RenneRen.Extensions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;

namespace PritaVia.Shared.eClipboard.Staff
{
    [SplitPage(CanFullScreen = true, PrimaryGridWidthOverride = 1, FullScreenButtonLocation = ButtonLocation.TopRight)]
    public class ReportVM : ViewModelBase, ISingleSelectionView<ReportRequestX>
    {
		/// <summary>
		/// Walks every parameter and gathers the descriptions of required parameters left empty
		/// into one message. A single-selection list holding more than one option shows its own
		/// alert and returns false at once, before any required-field message.
		/// </summary>
		private async Task<bool> ValidateReportRequest()
		{
			var error = "";
			foreach (var pair in SelectedItem.ReportParams.DictParams)
			{
				var uiText = pair.Key.GetDescription();
				if (SelectedItem.ReportParams.DictParams.TryGetValue(pair.Key, out var rp))
				{
					#region String
					if (rp is ReportParam<string> rpString)
					{
						if (rpString.IsRequired && String.IsNullOrEmpty(rpString.Value))
						{
							// Each missing field goes on its own line, so one alert lists them
							// all.
							error += $"{uiText}\n";
						}
					}
					#endregion
					#region SelectableList
					if (rp is SelectableReportParam rpSelectableList)
					{
						if (rpSelectableList.IsRequired)
						{
							if (rpSelectableList.ListSelectedOptions == null || rpSelectableList.ListSelectedOptions.Count == 0)
							{
								error += $"{uiText}\n";
							}
						}

						// Checked whether or not the list is required; the first offending list
						// ends validation.
						if (rpSelectableList.IsSingleSelection)
						{
							if (rpSelectableList.ListSelectedOptions != null && rpSelectableList.ListSelectedOptions.Count > 1)
							{
								await DisplayAlert(uiText, "Field can only have one selection.", "Ok");
								return false;
							}

						}
					}
					#endregion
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
		/// Does nothing after a failed validation. Otherwise fetches the report behind a loading
		/// indicator, and on failure shows the message left by whichever error callback ran.
		/// </summary>
		public IAsyncCommand RunReport => SetCommandReentranceBlockAsync(() => RunReport,
			async () =>
			{
				var error = "";

				if (!await ValidateReportRequest())
				{
					return;
				}

				var loadSuccess = await ConnectionManager.Inst.RunWebMethodShowLoading(NavigationManager.Inst.GetTopViewModel(), "Retrieving Report...",
					async () =>
					{
						// Assigning Report runs its setter, which adds configured columns missing
						// from the tables before the value is stored.
						Report = await Injection.Resolve<IReportData>().GetReportDataTable(SelectedItem);
					},
					async e =>
					{
						error = "Error while attempting retrieve the report:" + e.Message;
					},
					async e =>
					{
						error = e.Message;
					},
					async e =>
					{
						error = "Error while attempting retrieve the report: " + e.Message;
					}
				);

				if (!loadSuccess)
				{
					Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
				}
			});

		public IAsyncCommand IncreaseFontSize => SetCommandReentranceBlockAsync(() => IncreaseFontSize,
			async () =>
			{
				FontSizeHeader += 1;
				FontSizeTable += 1;
			});

		public IAsyncCommand DecreaseFontSize => SetCommandReentranceBlockAsync(() => DecreaseFontSize,
			async () =>
			{
				// Both sizes stop at 5: 6 becomes 5 and 5 stays 5. IncreaseFontSize has no upper
				// limit.
				FontSizeHeader = Math.Max(5, FontSizeHeader - 1);
				FontSizeTable = Math.Max(5, FontSizeTable - 1);
			});

		public IAsyncCommand EditReportParams => SetCommandReentranceBlockAsync(() => EditReportParams,
			async () =>
			{
				// The bindables are set only after a selected report's parameter data has loaded,
				// so this blocks opening filters before then.
				if (ListSheetFieldBindables.IsNullOrEmpty())
				{
					Injection.Resolve<IToast>().ShowToastWarning("Please select a report first...");
					return;
				}

				await ViewManager.OpenReportFilters(ListSheetFieldBindables);
			});

		public double FontSizeHeader { get => GetBindableProperty(() => FontSizeHeader, 12.0); set => SetBindableProperty(() => FontSizeHeader, value); }

		public double FontSizeTable { get => GetBindableProperty(() => FontSizeTable, 10.0); set => SetBindableProperty(() => FontSizeTable, value); }

		public ReportRequestX SelectedItem
		{
			get => GetBindableProperty<ReportRequestX>(() => SelectedItem, null);
			set
			{
				// The value is stored first, and everything after it reads it back through
				// SelectedItem. The setter returns before the background load finishes, so
				// ListSheetFieldBindables keeps its earlier value until loading succeeds.
				SetBindableProperty(() => SelectedItem, value);

				SelectedItem.UserNum = PreferenceXamCache.Inst.CurUserNum;
				SelectedItem.ClinicNum = PreferenceXamCache.Inst.ClinicNum;

				TaskEx.FireAndForget(async () =>
				{
					// Parameters are set up for this report's InternalType before the fetched data
					// is merged into them.
					SelectedItem.ReportParams.InitReportParams(SelectedItem.InternalType);

					var error = "";
					var loadSuccess = await ConnectionManager.Inst.RunWebMethodShowLoading(NavigationManager.Inst.GetTopViewModel(), "Retrieving Report Data...",
						async () =>
						{
							var srcDict = SelectedItem.ReportParams;
							var dstDict = await Injection.Resolve<IReportData>().GetParamData(SelectedItem);
							srcDict.MergeSelectableReportParams(dstDict);
						},
						async e =>
						{
							error = "Error while attempting retrieve the report data:" + e.Message;
						},
						async e =>
						{
							error = e.Message;
						},
						async e =>
						{
							error = "Error while attempting retrieve the report data: " + e.Message;
						}
					);

					if (!loadSuccess)
					{
						Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
					}
					else
					{
						// DictParamToBindable gives null for parameters without a
						// ReportParamAttribute, superficial ones, hidden checkboxes and unknown UI
						// types.
						ListSheetFieldBindables = SelectedItem.ReportParams.GetOrderedBindableUI(SelectedItem.InternalType, x =>
						{
							return DictParamToBindable(x.Key);
						});
					}
				});
			}
		}

		public List<ReportParamBindable> ListSheetFieldBindables
		{
			get => GetBindableProperty<List<ReportParamBindable>>(() => ListSheetFieldBindables, null);
			set => SetBindableProperty(() => ListSheetFieldBindables, value);
		}

		[ODBindableProperty(nameof(ListDataTables))]
		public ReportX Report
		{
			get => GetBindableProperty<ReportX>(() => Report, null);
			set
			{
				// A configured column is missing when neither its Title nor its PropertyName names
				// a table column. It is then added, named by its Title. With Title "Age" and
				// PropertyName "Birthdate", a table holding "Birthdate" gets nothing added.
				foreach (var kvp in value.DictTableColumns)
				{
					var missingColumns = kvp.Value
						.Where(x => !value.DataSet.Tables[kvp.Key].Columns.OfType<DataColumn>().Any(y => y.ColumnName.In(new[] { x.Title, x.PropertyName })))
						.Select(x => new DataColumn(x.Title))
						.ToArray();

					value.DataSet.Tables[kvp.Key].Columns.AddRange(missingColumns);
				}

				SetBindableProperty(() => Report, value);
			}
		}

		public List<DataTableBindable> ListDataTables
		{
			get
			{
				// Null when there is no report or the DataSet has no tables.
				if (Report == null || Report.DataSet.Tables.Count == 0)
				{
					return null;
				}

				return Report.DataSet.Tables.OfType<DataTable>()
					.Select(x =>
					{
						// Both lookups use the indexer, so every table name needs an entry in
						// DictTableColumns. Each lookup rebuilds its whole dictionary, and the row
						// getter's conversion pass runs again, skipping marked columns.
						var colCol = DictDataGridColumns[x.TableName];
						var dataSource = DictViewDataSource[x.TableName];
						// The table info label is shown only when the report has more than one
						// table.
						var showTableInfoLabel = Report.DataSet.Tables.Count > 1;
						return new DataTableBindable(x, dataSource, colCol, showTableInfoLabel);
					})
					.ToList();
			}
		}

		public Dictionary<string, List<DataRow>> DictViewDataSource
		{
			get
			{
				if (Report == null || Report.DataSet == null)
				{
					return new Dictionary<string, List<DataRow>>();
				}

				// This getter changes Report.DataSet in place. A column that was already converted
				// on an earlier call is marked and left as it is.
				foreach (var kvp in Report.DictTableColumns)
				{
					foreach (var column in kvp.Value.FindAll(x => x.ValueModification != ColumnLogicType.None))
					{
						var srcTable = Report.DataSet.Tables[kvp.Key];
						// A column is matched by Title or PropertyName, as in the Report setter.
						var srcCol = srcTable.Columns.OfType<DataColumn>().FirstOrDefault(x => x.ColumnName.In(new[] { column.Title, column.PropertyName }));
						if (srcCol.ExtendedProperties.ContainsKey("ValueModified"))
						{
							continue;
						}
						// The trailing underscore avoids a name clash while both columns exist.
						// Once the source is removed, the new column takes the old name, so
						// "Birthdate" becomes "Birthdate_" and then "Birthdate" again, now
						// carrying the marker.
						var dstCol = new DataColumn($"{srcCol.ColumnName}_", typeof(string));
						dstCol.ExtendedProperties["ValueModified"] = true;
						srcTable.Columns.Add(dstCol);
						foreach (DataRow row in srcTable.Rows)
						{
							// DateDiffYears is the only conversion that writes values here.
							if (column.ValueModification == ColumnLogicType.DateDiffYears)
							{
								var age = 0;
								var value = row[srcCol];
								if (value is DateTime date && date != DateTime.MinValue)
								{
									// Age counts whole years since the birth date: a birth date
									// of 2000-12-31 viewed on 2024-01-01 gives 23. A non-DateTime
									// value such as DBNull, or DateTime.MinValue, gives 0.
									age = DateTime.Today.Year - date.Year;
									// If the birth date falls after today moved back by the year
									// difference, this year's birthday hasn't come yet, so one
									// year is taken off.
									if (date.Date > DateTime.Today.AddYears(-age))
									{
										age--;
									}
								}


								// Stored as text because the new column is typed string.
								row[dstCol] = age.ToString();
							}
						}

						srcTable.Columns.Remove(srcCol);
						dstCol.ColumnName = srcCol.ColumnName;
					}
				}

				// Built after the conversions, so the rows already carry the converted values.
				var dict = new Dictionary<string, List<DataRow>>();
				foreach (DataTable table in Report.DataSet.Tables)
				{
					dict.Add(table.TableName, table.Rows.OfType<DataRow>().ToList());
				}

				return dict;
			}
		}

		public Dictionary<string, ColumnCollection> DictDataGridColumns
		{
			get
			{
				// Each column gets an equal star width and a bracketed binding path, the indexer
				// form that reads a DataRow by column name. With PropertyName null and Title "Age"
				// the path is "[Age]". A StringFormat "d" gives "{0:d}", and an empty one gives
				// "{0}".
				var dict = new Dictionary<string, ColumnCollection>();
				if (Report != null && Report.DictTableColumns.Count > 0)
				{
					foreach (var pair in Report.DictTableColumns)
					{
						var columnCollection = new ColumnCollection();
						columnCollection.AddRange(pair.Value.Select(x => new DataGridColumn
						{
							Title = x.Title,
							PropertyName = "[" + (x.PropertyName ?? x.Title) + "]",
							Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Star),
							StringFormat = "{0" + (x.StringFormat.IsNullOrEmpty() ? "" : ":" + x.StringFormat) + "}",
							SortingEnabled = x.AllowSort
						}).ToList());

						dict.Add(pair.Key, columnCollection);
					}
				}

				return dict;
			}
		}

		/// <summary>
		/// Reads the ReportParamAttribute on the enum member by reflection; more than one such
		/// attribute on a member makes SingleOrDefault throw. The attribute's UI type picks the
		/// parameter type to fetch and the bindable to wrap it in.
		/// </summary>
		private ReportParamBindable DictParamToBindable(ReportParamType key)
		{
			var reportType = key.GetType();
			var reportName = Enum.GetName(reportType, key);

			// get the field value
			var field = reportType.GetField(reportName);
			// get the attribute
			var attr = field.GetCustomAttributes(false)
					   .OfType<ReportParamAttribute>()
					   .SingleOrDefault();

			if (attr == null)
			{
				return null;
			}

			switch (attr.ParamUiType)
			{
				case ReportParamUiTye.DatePicker:
					SelectedItem.ReportParams.TryGetParam<ReportParam<DateTime>>(key, out var rpDate, true);
					return rpDate.IsSuperficial ? null : new ReportParamBindable<DateTime>(rpDate);
				case ReportParamUiTye.Checkbox:
					SelectedItem.ReportParams.TryGetParam<ReportParam<bool>>(key, out var rpBool, true);
					// Checkboxes are also dropped when their IsHiddenFunc returns true.
					return rpBool.IsHiddenFunc() || rpBool.IsSuperficial ? null : new ReportParamBindable<bool>(rpBool);
				case ReportParamUiTye.StringEntry:
					SelectedItem.ReportParams.TryGetParam<ReportParam<string>>(key, out var rpString, true);
					return rpString.IsSuperficial ? null : new ReportParamBindable<string>(rpString);
				case ReportParamUiTye.SelectableList:
				// Both list UI types share one bindable.
				case ReportParamUiTye.SelectableListPicker:
					SelectedItem.ReportParams.TryGetParam<SelectableReportParam>(key, out var rpList, true);
					return rpList.IsSuperficial ? null : new SelectableListBindable(rpList);
				default:
					return null;
			}
		}
	}

	/// <summary>
	/// Wraps a report parameter so the filter view can bind to it; the generic subclass only
	/// narrows the type its constructor accepts.
	/// </summary>
	public class ReportParamBindable : ExtendedBindableObject
	{
		public ReportParam ReportParam { get; set; }

		public ReportParamBindable(ReportParam param)
		{
			ReportParam = param;
		}
	}

	public class ReportParamBindable<T> : ReportParamBindable
	{
		public ReportParamBindable(ReportParam<T> param) : base(param)
		{

		}
	}

	public class SelectableListBindable : ReportParamBindable
	{
		public List<ReportParamOptionBindable> ListOptions { get; set; } = new List<ReportParamOptionBindable>();

		/// <summary>
		/// The passed list is ignored; the summary is rebuilt from ListOptions.
		/// </summary>
		public IAsyncCommand<List<ReportParamOptionBindable>> MultiSelectionChanged => SetCommandReentranceBlockAsync(() => MultiSelectionChanged,
			async list =>
			{
				UpdatePickerSelections();
			});

		public IAsyncCommand OnClearCommand => SetCommandReentranceBlockAsync(() => OnClearCommand,
			async () =>
			{
				// Each change runs IsSelectedPropertyChanged, which also clears the underlying
				// ParamOption. PickerSelections is not recomputed here.
				ListOptions.ForEach(x =>
				{
					x.IsSelected = false;
				});
			});

		public string PickerSelections { get => GetBindableProperty<string>(() => PickerSelections, null); set => SetBindableProperty(() => PickerSelections, value); }

		public bool IsClearButtonVisible { get => GetBindableProperty<bool>(() => IsClearButtonVisible, false); set => SetBindableProperty(() => IsClearButtonVisible, value); }

		/// <summary>
		/// Only multi-selection lists show the clear button. One option bindable is made per option
		/// in ListAllOptions, with this list as its parent.
		/// </summary>
		public SelectableListBindable(SelectableReportParam paramMultiSelect) : base(paramMultiSelect)
		{
			IsClearButtonVisible = !paramMultiSelect.IsSingleSelection;

			paramMultiSelect.ListAllOptions.ForEach(x =>
			{
				ListOptions.Add(new ReportParamOptionBindable(this, x));
			});

			UpdatePickerSelections();
		}

		/// <summary>
		/// A selected option with Key 0 and label "All" makes the summary "All". Otherwise selected
		/// labels are joined by commas: "A" and "B" give "A,B", and none gives an empty string.
		/// </summary>
		private void UpdatePickerSelections()
		{
			//Check if All is selected
			if (ListOptions.Any(x => x.IsSelected && x.ParamOption.Key == 0 && x.UiLabel == "All"))
			{
				PickerSelections = "All";
			}
			else
			{
				PickerSelections = String.Join(",", ListOptions.Where(x => x.IsSelected).Select(x => x.UiLabel));
			}
		}
	}

	public class ReportParamOptionBindable : ExtendedBindableObject
	{
		// Read-only, so the signals' repair of the page's models (it walks the properties that it can write) does not go from an option to its list and back.
		public SelectableListBindable Parent { get; }
		public ReportParamOption ParamOption { get; set; }

		public bool IsSelected
		{
			get { return (bool)GetValue(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		/// <summary>
		/// Marks options being changed by the handler itself, so a cascaded selection doesn't start
		/// another single-selection pass.
		/// </summary>
		public bool IsUpdating { get; set; }
		public string UiLabel { get; set; }

		public static readonly BindableProperty IsSelectedProperty =
			BindableProperty.Create("IsSelected", typeof(bool), typeof(ReportParamOptionBindable), defaultBindingMode: BindingMode.TwoWay, propertyChanged: IsSelectedPropertyChanged);

		public ReportParamOptionBindable(SelectableListBindable parent, ReportParamOption param)
		{
			Parent = parent;
			ParamOption = param;
			// Parent and ParamOption are assigned first because the change handler that this
			// assignment can trigger reads both.
			IsSelected = param.IsSelected;
			UiLabel = param.UiLabel;
		}

		/// <summary>
		/// Runs on each change of IsSelected and writes the new value through to ParamOption.
		/// Clearing an option does nothing further.
		/// </summary>
		static void IsSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var param = bindable as ReportParamOptionBindable;
			if (param != null)
			{
				// Assigning the value it already holds raises no new change.
				param.IsSelected = (bool)newValue;
				param.ParamOption.IsSelected = (bool)newValue;

				// this value has changed, so update the source
				if (param.IsSelected)
				{
					// When a user selects an option in a single-selection list, every option with
					// a different key is cleared. The return then skips the "All" rule for such
					// lists.
					if (param.Parent.ReportParam is SelectableReportParam rp && rp.IsSingleSelection && !param.IsUpdating)
					{
						param.IsUpdating = true;
						// deselect all others
						param.Parent.ListOptions
							.FindAll(x => x.ParamOption.Key != param.ParamOption.Key)
							.ForEach(x =>
							{
								x.IsUpdating = true;
								x.IsSelected = false;
							});
						// Flags are reset so the next user selection is handled normally.
						param.Parent.ListOptions.ForEach(x => x.IsUpdating = false);
						return;
					}
				}

				// handle all exception
				if (param.IsSelected && param.ParamOption.Key == 0 && param.ParamOption.UiLabel == "All")
				{
					param.IsUpdating = true;
					// select all others
					param.Parent.ListOptions
						.FindAll(x => x.ParamOption.Key != param.ParamOption.Key)
						.ForEach(x =>
						{
							x.IsUpdating = true;
							x.IsSelected = true;
						});
					param.Parent.ListOptions.ForEach(x => x.IsUpdating = false);
					return;
				}
			}
		}


	}
}
