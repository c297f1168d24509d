/*
 * Produces placeholder report parameters and report tables filled with made-up values instead of
 * reading stored data. GetParamData walks the request's parameter dictionary. It fills option
 * lists on selectable parameters and sets defaults on a few logic parameters, and it returns every
 * selectable parameter but only the logic parameters it sets. GetReportDataTable builds a
 * one-table DataSet whose columns and rows depend on the request's InternalType, then derives a
 * per-table column map from that same DataSet. Table cells come from the random-value properties,
 * and each property read produces a fresh value. Both public methods await a one-second delay
 * before doing any work.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	#region IReportData
	/// <summary>
	/// Background / demo data for reports.
	/// </summary>
	public class ReportDataDemo : IReportData, IInjectionWeb, IInjection {
		#region Demo Data Fields
		//Random data used to create names, addresses, dates, etc.
		private List<string> _listLNames = new List<string>() { "Doe","Smith","Jones","Brown","Lopez","Williams","Anderson","Garcia","Scott" };
		/// <summary>
		/// These lists are only read through random.Next(0,Count) indexing in the properties below,
		/// so any entry added here becomes a possible value with no other change. An emptied list
		/// would make Next(0,0) return 0 and the index then throws.
		/// </summary>
		private List<string> _listFNames = new List<string>() { "John","Eric","Mike","Ashley","Lindsay","Sam","Joe","Steven","Jason","Derek","Taylor","Josh","Kevin","Erica","Sarah","Phyllis","Kevin","Pam","Jim" };
		private List<string> _listCities = new List<string>() { "Salem","Portland","McMinnville","Yamhill","Newberg","Corvallis","Bend","Eugene" };
		private List<string> _listStreetNWSE = new List<string>() { "N","W","S","E","NW","NE","SW","SE" };
		private List<string> _listStreeNames = new List<string>() { "Main","Rogers","California","Washington","Oak","Elm","View","Pine","Maple" };
		private List<string> _listStreetTypes = new List<string>() { "St.","Ave.","Ln." };

		//Random data to show for demo reports.
		public string Name {
			// Makes two independent picks and joins them as "Last, First". For example, indices 1
			// and 3 give "Smith, Ashley".
			get {
				Random random = new Random();
				int rndLast = random.Next(0,_listLNames.Count);
				int rndFirst = random.Next(0,_listFNames.Count);
				return _listLNames[rndLast]+", "+_listFNames[rndFirst];
			}
		}
		public string Address {
			get {
				Random random = new Random();
				// Next excludes its upper bound, so house numbers run from 100 through 998. A
				// result reads like "512 NW Oak Ave.", built from the four picks in this order.
				int rndHouseNum = random.Next(100,999);
				int rndNWSE = random.Next(0,_listStreetNWSE.Count);
				int rndStName = random.Next(0,_listStreeNames.Count);
				int rndStType = random.Next(0,_listStreetTypes.Count);
				return string.Format("{0} {1} {2} {3}",
					rndHouseNum,
					_listStreetNWSE[rndNWSE],
					_listStreeNames[rndStName],
					_listStreetTypes[rndStType]);
			}
		}
		public string City {
			get {
				Random random = new Random();
				// One random entry from the city list; every read can return a different city.
				int rndCity = random.Next(0,_listCities.Count);
				return _listCities[rndCity];
			}
		}
		public string Currency {
			get {
				Random random = new Random();
				// The "c" format renders the integer 1 to 999 with the current culture's currency
				// symbol and decimals. Under en-US, 250 becomes "$250.00", so the text depends on
				// the thread culture.
				return string.Format("{0:c}",random.Next(1,1000));
			}
		}
		public string Date {
			get {
				Random random = new Random();
				// The number is added as days despite its name, giving 0 to 89. Multiples of 3,
				// which are 30 of the 90 possible values, are negated into the past. So 42 gives
				// 42 days ago, 43 gives 43 days ahead, and 0 stays today.
				int rndMonths = random.Next(0,90);
				if(rndMonths%3==0) { //Cut random by 1/3 of the time to be a value in the past
					rndMonths=-rndMonths;
				}
				DateTime date = DateTime.Today;
				date = date.AddDays(rndMonths);
				// Formatted with the current culture's short date pattern, so the string's layout
				// follows the thread culture.
				return date.ToShortDateString();
			}
		}
		/// <summary>
		/// Prov, Carrier and Phone return constant strings, so every row that uses them shows the
		/// same text. The random properties above vary from cell to cell.
		/// </summary>
		public string Prov {
			get {
				return "DOC";
			}
		}
		public string Carrier {
			get {
				return "Medicaid";
			}
		}
		public string Phone {
			get {
				return "503-123-1234";
			}
		}
		#endregion
		#region IReportData Interface
		/// <summary>
		/// Gets the params for the given request type.  Used to display UI asking for user input.  Demo values provided.
		/// </summary>
		/// <param name="request">Report request object for the report params to be found for.</param>
		/// <returns>The parameter data for the report</returns>
		public async Task<ConcurrentDictionary<ReportParamType,IReportParam>> GetParamData(ReportRequestX request) {
			await Task.Delay(1000);//demo delay.
			// Holds only the parameters this method adds below, keyed by parameter type. It is a
			// new dictionary on each call.
			ConcurrentDictionary<ReportParamType,IReportParam> concurrentDictionaryParams = new ConcurrentDictionary<ReportParamType,IReportParam>();
			// Keys come from a dictionary and the result starts empty, so each key is unique here.
			// The TryAdd calls below therefore never meet an existing key.
			foreach(KeyValuePair<ReportParamType,IReportParam> kvp in request.ReportParams.DictParams) {
				SelectableReportParam selectableParam;
				// A parameter is tried as selectable first, then as a bool, long and int logic
				// parameter. The first type that matches decides the branch, and a parameter
				// matching none of them is left out of the result.
				if(request.ReportParams.TryGetParam(kvp.Key, out selectableParam, false)) {
					switch(kvp.Key) {
						case ReportParamType.ListClinicNums:
							// Clinic, provider, billing type and adjustment type parameters all
							// get the same generated shape: an All option followed by three
							// numbered options, all selected.
							TryFillSelectableOptions(selectableParam,"Clinic",doIncludAll:true);//assume all for given report request text.
							break;
						case ReportParamType.ListProvNums:
							TryFillSelectableOptions(selectableParam,"Provider",doIncludAll:true);//assume all for given report request text.
							break;
						case ReportParamType.ListBillingTypes:
							TryFillSelectableOptions(selectableParam,"Billing Type",doIncludAll:true);//assume all for given report request text.
							break;
						case ReportParamType.ListAdjTypes:
							TryFillSelectableOptions(selectableParam,"Adj. Type",doIncludAll:true);
							break;
						case ReportParamType.CreatedDate:
							// Here and in the single-choice cases below, a fixed list replaces any
							// existing options. Exactly one option is marked IsSelected as the
							// default.
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = (long)CreatedDateType.AptDate,UiLabel="Appointment Date",IsSelected=true },
								new ReportParamOption() { Key = (long)CreatedDateType.AptDateCreated,UiLabel="Appointment Date Created" },
							};
							break;
						case ReportParamType.InternalReportType:
							//if the UnsetRequestType ever comes into play after the request - we shouldn't handle it.
							InternalReportType internalRptTypeSelect;
							// The options depend on the report type stored in the request's own
							// InternalReportType parameter. The switch runs on whatever value this
							// call writes to the out variable, and report types other than the two
							// listed leave the options as they are.
							request.ReportParams.TryGetParamValue(ReportParamType.InternalReportType,out internalRptTypeSelect);
							switch(internalRptTypeSelect) {
								case InternalReportType.MissingPlannedComplete://Missed Planned Appts 
									// Missed planned appointments reuse the adjustment-type
									// generator, so they get All plus three numbered options.
									TryFillSelectableOptions(selectableParam,"Adj. Type",doIncludAll:true);
									break;
								case InternalReportType.MissingPlannedCompleteProc://Missed Planned Appts - With Procedure
									selectableParam.IsSingleSelection=true;
									// AddRange appends instead of assigning a new list, so any
									// options already on the parameter stay ahead of these three.
									selectableParam.ListAllOptions.AddRange(new List<ReportParamOption>() {
										new ReportParamOption() { Key = 0,UiLabel="Missed: (D9986)" },
										new ReportParamOption() { Key = 1,UiLabel="Cancelled: (D9987)" },
										new ReportParamOption() { Key = 2,UiLabel="Both", IsSelected=true },
									});
									break;
								default:
									break;
							}
							break;
						case ReportParamType.InsPlanSelect:
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = 0,UiLabel="All", IsSelected=true },
								new ReportParamOption() { Key = 0,UiLabel="Primary" },
								new ReportParamOption() { Key = 0,UiLabel="Secondary" },
								new ReportParamOption() { Key = 0,UiLabel="Holding" },
							};
							break;
						case ReportParamType.DateType:
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = 0,UiLabel="Insurance Pay Date", IsSelected=true },
								new ReportParamOption() { Key = 0,UiLabel="Procedure Date" },
								new ReportParamOption() { Key = 0,UiLabel="Initial Claim Date/Ins Pay Date" },
							};
							break;
						case ReportParamType.BalanceType:
						// These three parameter types fall through to one case and receive the
						// same two-option list.
						case ReportParamType.ClaimsByCarrier:
						case ReportParamType.AgingType:
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = (long)ClaimsViewType.Individual,UiLabel="Individual Claims", IsSelected=true },
								new ReportParamOption() { Key = 0,UiLabel="Group by Carrier" },
							};
							break;
						case ReportParamType.DoesShowPatAndDate:
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = 1,UiLabel="Group by procedure (default)",IsSelected=true},
								new ReportParamOption() { Key = 0,UiLabel="Group by patient and date" },
							};
							break;
						case ReportParamType.ViewType:
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = 0,UiLabel="Procedure",IsSelected=true },
								new ReportParamOption() { Key = 1,UiLabel="Patient" },
								new ReportParamOption() { Key = 2,UiLabel="Date and Patient" },
							};
							break;
						case ReportParamType.ViewProcedures:
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = 0,UiLabel="Individual Procedures",IsSelected=true },
								new ReportParamOption() { Key = 1,UiLabel="Grouped By Procedure Code" },
							};
							break;
						// GetDemoDataSet reads these keys back for the Capitation report. It
						// compares the first key returned by TryGetSelectableListKeys with 1 to
						// choose gross or net columns.
						case ReportParamType.ProdType:
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = (long)ProductionType.Production,UiLabel="Gross Production",IsSelected=true },
								new ReportParamOption() { Key = 0,UiLabel="Net Production" },
							};
							break;
						case ReportParamType.TreatPresenter:
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = (long)TreatPresenter.First,UiLabel="First Presented",IsSelected=true },
								new ReportParamOption() { Key = 0,UiLabel="Last Presented" },
							};
							break;
						case ReportParamType.CapComplProvType:
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = (long)CapCompleteProvType.Presenter,UiLabel="Presenter",IsSelected=true },
								new ReportParamOption() { Key = 0,UiLabel="Entry User" },
							};
							break;
						// GetDemoDataSet reads these keys back for ProductionPaymentPlan. A first
						// key of 1 selects the detailed column layout there.
						case ReportParamType.CommStatus:
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = (long)EnumStatus.Detailed,UiLabel="Detailed Report",IsSelected=true },
								new ReportParamOption() { Key = 0,UiLabel="Totals Report" },
							};
							break;
						case ReportParamType.EnumDrugReport:
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = (long)DrugReportingType.EnumPat,UiLabel="Patient",IsSelected=true },
								new ReportParamOption() { Key = (long)DrugReportingType.EnumDrug,UiLabel="Drug" },
							};
							break;
						case ReportParamType.PatientProcedureStatus:
							selectableParam.IsSingleSelection=true;
							selectableParam.ListAllOptions=new List<ReportParamOption>() {
								new ReportParamOption() { Key = 0,UiLabel="Daily",IsSelected=true },
								new ReportParamOption() { Key = 1,UiLabel="Monthly" },
								new ReportParamOption() { Key = 2,UiLabel="Annual" },
								new ReportParamOption() { Key = 3,UiLabel="Provider" },
							};
							break;
					}
					// Every selectable parameter is added, including types that no case above
					// matches; those go back with their options untouched.
					concurrentDictionaryParams.TryAdd(kvp.Key,selectableParam);
				}
				else {
					//Check all other param types.
					ReportLogicParam<bool> logicParamBool;
					// Only IsRollup, HasGroupByProv and DoIncludePatPhone get a value and are
					// returned. Any other bool parameter reaches the default case and is dropped
					// from the result.
					if(request.ReportParams.TryGetParam<ReportLogicParam<bool>>(kvp.Key,out logicParamBool,false)) {
						switch(kvp.Key) {
							case ReportParamType.IsRollup:
								// IsRollup defaults to true, while the other two bool parameters
								// default to false.
								logicParamBool.Value=true;
								concurrentDictionaryParams.TryAdd(kvp.Key,logicParamBool);
								break;
							case ReportParamType.HasGroupByProv:
								logicParamBool.Value=false;
								concurrentDictionaryParams.TryAdd(kvp.Key,logicParamBool);
								break;
							case ReportParamType.DoIncludePatPhone:
								logicParamBool.Value=false;
								concurrentDictionaryParams.TryAdd(kvp.Key,logicParamBool);
								break;
							default:
								break;
						}
					}
					else {
						ReportLogicParam<long> logicParamLong;
						// Among long parameters only ReceivedOrder is handled; it is set to 0 and
						// returned, and other long parameters are dropped.
						if(request.ReportParams.TryGetParam<ReportLogicParam<long>>(kvp.Key,out logicParamLong,false)) {
							switch(kvp.Key) {
								case ReportParamType.ReceivedOrder:
									logicParamLong.Value=0;
									concurrentDictionaryParams.TryAdd(kvp.Key,logicParamLong);
									break;
								default:
									break;
							}
						} 
						else {
							ReportLogicParam<int> logicParamInt;
							// Among int parameters only GroupByType is handled; it is set to 0 and
							// returned. Other int parameters match no case and are dropped.
							if(request.ReportParams.TryGetParam<ReportLogicParam<int>>(kvp.Key,out logicParamInt,false)) {
								switch(kvp.Key) {
									case ReportParamType.GroupByType:
										logicParamInt.Value=0;
										concurrentDictionaryParams.TryAdd(kvp.Key,logicParamInt);
										break;
								}
							}
						}
					}
				}
			}
			return concurrentDictionaryParams;
		}

		/// <summary>
		/// Fills out the list of options. Used for demo report mode when dictionary params are set.
		/// </summary>
		/// <param name="selectableParam">The selected params</param>
		/// <param name="optionDescription">The description of options</param>
		/// <param name="doIncludAll">Include an "ALL" items</param>
		private void TryFillSelectableOptions(
			SelectableReportParam selectableParam,
			string optionDescription,
			int optionCount=3,
			bool doIncludAll=false) {
			// Each entry has its own key and all start selected.
			selectableParam.ListAllOptions=new List<ReportParamOption>() {
				new ReportParamOption() { Key = 1, IsSelected = true,UiLabel=optionDescription+" 1" },
				new ReportParamOption() { Key = 2, IsSelected = true,UiLabel=optionDescription+" 2" },
				new ReportParamOption() { Key = 3, IsSelected = true,UiLabel=optionDescription+" 3" },
			};
			// The All option, key 0, is inserted at index 0. So a "Clinic" call yields All, Clinic
			// 1, Clinic 2, Clinic 3, all selected, and any earlier list on the parameter is
			// discarded.
			if(doIncludAll) {
				selectableParam.ListAllOptions.Insert(0,new ReportParamOption() { Key = 0, UiLabel = "All",IsSelected=true });
			}
		}

		/// <summary>
		/// Gets some demo data for the request.
		/// </summary>
		/// <param name="request">Report request object for the report params to be found for.</param>
		/// <returns>A report of data populated</returns>
		public async Task<ReportX> GetReportDataTable(ReportRequestX request) {
			await Task.Delay(1000);//some demo delay.
			// The DataSet is built before the ReportX because the column map below is derived from
			// its tables.
			DataSet dataSetDemoData = GetDemoDataSet(request.InternalType,request.ReportParams);
			// Clinic and user numbers are fixed at 1. The request's parameters and report type are
			// passed through to the result unchanged.
			return new ReportX() {
				ReportParams=request.ReportParams,
				InternalType=request.InternalType,
				ClinicNum=1,
				UserNum=1,
				DataSet=dataSetDemoData,
				DictTableColumns=GetDemoListColumns(dataSetDemoData.Tables)
			};
		}

		//This function generates a placeholder DataSet for demo mode.  The query functions would just return an actual DataSet.
		private DataSet GetDemoDataSet(InternalReportType reportType,ReportXParams reportParams) {
			DataSet dataSet = new DataSet();
			// Only this one table is ever created and added, so the returned DataSet holds exactly
			// one table. GetDemoListColumns keys its map by the name this table carries after it
			// is added to the DataSet.
			DataTable table = new DataTable();
			// Each case adds columns, then rows whose values map to columns by position. Keep the
			// value count in each Rows.Add call equal to that case's column count. Every read of
			// Name, Date, Address, City or Currency yields a new random value, so cells vary row
			// to row. Most cases add 25 rows; a few add a single row.
			switch(reportType) {
				case InternalReportType.PtList:
					table.Columns.Add(new DataColumn("Name"));
					table.Columns.Add(new DataColumn("Primary Provider"));
					table.Columns.Add(new DataColumn("Address"));
					table.Columns.Add(new DataColumn("Address2"));
					table.Columns.Add(new DataColumn("City"));
					table.Columns.Add(new DataColumn("State"));
					table.Columns.Add(new DataColumn("Zip"));
					table.Columns.Add(new DataColumn("Carrier"));
					table.Columns.Add(new DataColumn("HmPhone"));
					table.Columns.Add(new DataColumn("WkPhone"));
					table.Columns.Add(new DataColumn("Wireless Phone"));
					table.Columns.Add(new DataColumn("Billing Type"));
					table.Columns.Add(new DataColumn("Secondary Provider"));
					// Declared in the first case because the whole switch block is one scope.
					// Capitation and ProductionPaymentPlan below fill these through out arguments,
					// so the declarations must stay textually before those cases.
					List<long> listLongs;
					bool isFound;
					for(int i = 0;i<25;i++) {
						// Thirteen values for thirteen columns. State and zip are fixed, Phone
						// fills both the home and wireless columns, and the work phone, Address2
						// and secondary provider columns stay empty.
						table.Rows.Add(Name,Prov,Address,"",City,"OR","98765",Carrier,Phone,"",Phone,"Billing Type","");
					}
					break;
				case InternalReportType.Adjustments:
					table.Columns.Add(new DataColumn("Date"));
					table.Columns.Add(new DataColumn("Name"));
					table.Columns.Add(new DataColumn("Address"));
					table.Columns.Add(new DataColumn("Primary Provider"));
					table.Columns.Add(new DataColumn("AdjType"));
					table.Columns.Add(new DataColumn("AdjNote"));
					table.Columns.Add(new DataColumn("Amount"));
					for(int i=0;i<25;i++) {
						// Seven values per row, matching the seven adjustment columns in order;
						// type and note are fixed labels.
						table.Rows.Add(Date,Name,Address,Prov,"Adj Type","Adj Note",Currency);
					}
					break;
				case InternalReportType.DailyAppointmentList://Daily appointment list 
					table.Columns.Add(new DataColumn("Date"));
					table.Columns.Add(new DataColumn("PatNum"));
					table.Columns.Add(new DataColumn("Name"));
					table.Columns.Add(new DataColumn("Primary Provider"));
					table.Columns.Add(new DataColumn("Age"));
					table.Columns.Add(new DataColumn("Time"));
					table.Columns.Add(new DataColumn("Length"));
					table.Columns.Add(new DataColumn("Decsription"));
					table.Columns.Add(new DataColumn("Phone"));
					for(int i=0;i<25;i++) {
						// PatNum stays empty. Age, time, length and description are fixed strings,
						// so only date, name and phone differ between rows.
						table.Rows.Add(Date,"",Name,Prov,"30","11am","30","Cleaning",Phone);
					}
					break;
				case InternalReportType.Checkout://ODR_Checkout
					table.Columns.Add(new DataColumn("Procedure Date"));
					table.Columns.Add(new DataColumn("Provider"));
					table.Columns.Add(new DataColumn("Procedure Code"));
					table.Columns.Add(new DataColumn("Patient"));
					table.Columns.Add(new DataColumn("Procedure Fee"));
					for(int i=0;i<25;i++) {
						// Five values for the five checkout columns; the procedure code is the
						// same literal on every row.
						table.Rows.Add(Date,Prov,"D0123",Name,Currency);
					}
					break;
				case InternalReportType.Canceled://CANCELED DOCUMENT
					table.Columns.Add(new DataColumn("Adjustment Date"));
					table.Columns.Add(new DataColumn("Provider"));
					table.Columns.Add(new DataColumn("Patient"));
					table.Columns.Add(new DataColumn("Adjustment Amount"));
					table.Columns.Add(new DataColumn("Adjustment Note"));
					for(int i = 0;i<25;i++) {
						// Each row has a random date, patient name and amount, with a fixed
						// provider and note.
						table.Rows.Add(Date,Prov,Name,Currency,"Cancelled");
					}
					break;
				case InternalReportType.MissingPlannedComplete://Missed Planned Appts
					table.Columns.Add(new DataColumn("Apt Date"));
					table.Columns.Add(new DataColumn("Patient"));
					table.Columns.Add(new DataColumn("Doctor"));
					table.Columns.Add(new DataColumn("Hygienist"));
					for(int i = 0;i<25;i++) {
						// The hygienist column always shows the fixed "HYG" text, while date and
						// patient vary.
						table.Rows.Add(Date,Name,Prov,"HYG");
					}
					break;
				case InternalReportType.ClaimsPaid://Claim states0 paid
					table.Columns.Add(new DataColumn("Service Date"));
					table.Columns.Add(new DataColumn("Claim Type"));
					table.Columns.Add(new DataColumn("Claim Status"));
					table.Columns.Add(new DataColumn("Patient"));
					table.Columns.Add(new DataColumn("Carrier"));
					table.Columns.Add(new DataColumn("Claim Fee"));
					table.Columns.Add(new DataColumn("Procedure Codes"));
					for(int i = 0;i<25;i++) {
						// Claim type and status are fixed, and each row gets its own random date,
						// patient and fee.
						table.Rows.Add(Date,"Primary","Sent",Name,Carrier,Currency,"D1234");
					}
					break;
				case InternalReportType.CDAnet://ADA Claim Form - CDAnet Extension Report
					table.Columns.Add(new DataColumn("Carrier"));
					table.Columns.Add(new DataColumn("Subscriber"));
					table.Columns.Add(new DataColumn("SSN"));
					table.Columns.Add(new DataColumn("Patient"));
					table.Columns.Add(new DataColumn("Birthdate"));
					table.Columns.Add(new DataColumn("Procedure Code"));
					table.Columns.Add(new DataColumn("Description"));
					table.Columns.Add(new DataColumn("ToothNum"));
					table.Columns.Add(new DataColumn("Surface"));
					table.Columns.Add(new DataColumn("Procedure Date"));
					table.Columns.Add(new DataColumn("UCR Fee"));
					table.Columns.Add(new DataColumn("Co-Pay"));
					// A single row. Name is read twice, so subscriber and patient come from
					// separate random picks. The birthdate is a fixed date converted with the
					// current culture's short date pattern.
					table.Rows.Add(Carrier,Name,"123-123-1234",Name,new DateTime(2000,1,1).ToShortDateString(),"D123","Cleaning","1","Composite",Date,"100","10");
					break;
				case InternalReportType.NewPatients://New Patients Referred
					table.Columns.Add(new DataColumn("#"));
					table.Columns.Add(new DataColumn("Date"));
					table.Columns.Add(new DataColumn("Last Name"));
					table.Columns.Add(new DataColumn("First Name"));
					table.Columns.Add(new DataColumn("Referral"));
					table.Columns.Add(new DataColumn("Production"));
					// A single row of literal values; only the date is generated.
					table.Rows.Add("1",Date,"Smith","John","Jane Doe","100");
					break;
				// All seven production report types share one layout. The four money columns each
				// draw their own random amount per row.
				case InternalReportType.Production://ODR_PROD_INC
				case InternalReportType.ProductionAndIncome://ODR_PRODANDINCNEW, ODR_PRODANDINCTRANS
				case InternalReportType.ProductionDaily:
				case InternalReportType.ProductionMonthly:
				case InternalReportType.ProductionAnnual:
				case InternalReportType.ProductionProvider:
				case InternalReportType.ProductionCustom:
					table.Columns.Add(new DataColumn("Date"));
					table.Columns.Add(new DataColumn("Name"));
					table.Columns.Add(new DataColumn("Description"));
					table.Columns.Add(new DataColumn("Provider"));
					table.Columns.Add(new DataColumn("Production"));
					table.Columns.Add(new DataColumn("Pt Income"));
					table.Columns.Add(new DataColumn("Ins Income"));
					table.Columns.Add(new DataColumn("Writeoff"));
					for(int i = 0;i<25;i++) {
						table.Rows.Add(Date,Name,"Description",Prov,Currency,Currency,Currency,Currency);
					}
					break;
				// Uses the same five-column layout as ProductionByPatient below.
				case InternalReportType.ProductionTotals://ODR_PRODINC , ODR_PRODINC_HORIZONTAL
					table.Columns.Add(new DataColumn("Date"));
					table.Columns.Add(new DataColumn("Name"));
					table.Columns.Add(new DataColumn("Carrier"));
					table.Columns.Add(new DataColumn("Provider"));
					table.Columns.Add(new DataColumn("Writeoff"));
					for(int i=0;i<25;i++) {
						table.Rows.Add(Date,Name,Carrier,Prov,Currency);
					}
					break;
				case InternalReportType.ProductionByPatient://ODR_PRODINC_HORIZONTAL
					table.Columns.Add(new DataColumn("Date"));
					table.Columns.Add(new DataColumn("Name"));
					table.Columns.Add(new DataColumn("Carrier"));
					table.Columns.Add(new DataColumn("Provider"));
					table.Columns.Add(new DataColumn("Writeoff"));
					for(int i = 0;i<25;i++) {
						table.Rows.Add(Date,Name,Carrier,Prov,Currency);
					}
					break;
				case InternalReportType.DiscountPlanRef://Discount Plan Referral
					table.Columns.Add(new DataColumn("Description"));
					table.Columns.Add(new DataColumn("Fee Schedule"));
					table.Columns.Add(new DataColumn("Adjustment Type"));
					table.Columns.Add(new DataColumn("Name"));
					for(int i = 0;i<25;i++) {
						// Carrier fills the Fee Schedule column, so every row shows the same
						// constant carrier text there.
						table.Rows.Add("20% discount",Carrier,"Discount referral",Name);
					}
					break;
				case InternalReportType.ReceiptList://Receipt List
					table.Columns.Add(new DataColumn("#"));
					table.Columns.Add(new DataColumn("Name"));
					table.Columns.Add(new DataColumn("Preferred Name"));
					table.Columns.Add(new DataColumn("Amount"));
					for(int i = 0;i<25;i++) {
						// Every row is numbered "1" and leaves Preferred Name empty.
						table.Rows.Add("1",Name,"",Currency);
					}
					break;
				case InternalReportType.Benchmark_006x://Report type: Adult sealants on permanent molars, applied during the performance period.
					table.Columns.Add(new DataColumn("Provider"));
					table.Columns.Add(new DataColumn("Numerator"));
					table.Columns.Add(new DataColumn("Denominator"));
					table.Columns.Add(new DataColumn("Percentage Met"));
					// A single row whose numerator 1 over denominator 2 agrees with the 50 shown
					// as the percentage.
					table.Rows.Add(Prov,"1","2","50");
					break;
				case InternalReportType.Patient_Proc_Status://Patient Procedures by Status
					table.Columns.Add(new DataColumn("Name"));
					table.Columns.Add(new DataColumn("Status"));
					table.Columns.Add(new DataColumn("Procedure Date"));
					table.Columns.Add(new DataColumn("Proc Descript"));
					table.Columns.Add(new DataColumn("Amount"));
					for(int i = 0;i<25;i++) {
						table.Rows.Add(Name,"Complete",Date,"Exam",Currency);
					}
					break;
				case InternalReportType.Patient_Ledger://Patient Fee Breakdown
					table.Columns.Add(new DataColumn("Name"));
					table.Columns.Add(new DataColumn("Procedure"));
					table.Columns.Add(new DataColumn("Fee"));
					table.Columns.Add(new DataColumn("Patient"));
					table.Columns.Add(new DataColumn("Adjustment"));
					table.Columns.Add(new DataColumn("Patient Paid"));
					table.Columns.Add(new DataColumn("Unpaid"));
					for(int i = 0;i<25;i++) {
						// Five separate Currency reads fill the money columns, so the amounts in a
						// row are unrelated to each other.
						table.Rows.Add(Name,"Exam",Currency,Currency,Currency,Currency,Currency);
					}
					break;
				case InternalReportType.Insurance_Verification://ODR_INSVERIFY
					table.Columns.Add(new DataColumn("Name"));
					table.Columns.Add(new DataColumn("Date"));
					table.Columns.Add(new DataColumn("Fee"));
					table.Columns.Add(new DataColumn("InsPaid"));
					for(int i=0;i<25;i++) {
						table.Rows.Add(Name,Date,Currency,Currency);
					}
					break;
				case InternalReportType.Capitation://Capitation
					table.Columns.Add(new DataColumn("Presenter"));
					table.Columns.Add(new DataColumn("# of Plans"));
					table.Columns.Add(new DataColumn("# of Procs"));
					table.Columns.Add(new DataColumn("# of ProcsSched"));
					table.Columns.Add(new DataColumn("# of ProcsComp"));
					// FirstOrDefault returns 0 for an empty key list, so with no keys the net
					// columns are used; a first key of 1 picks the gross columns. Both branches
					// define eight columns and add eight-value rows.
					reportParams.TryGetSelectableListKeys(ReportParamType.ProdType,out listLongs,out isFound,false);
					if(listLongs.FirstOrDefault()==1) {
						table.Columns.Add(new DataColumn("GrossTPAmt"));
						table.Columns.Add(new DataColumn("GrossSchedAmt"));
						table.Columns.Add(new DataColumn("GrossCompAmt"));
						for(int i = 0;i<25;i++) {
							table.Rows.Add(Name,"2","2","1","1",Currency,Currency,Currency);
						}
					}
					else {
						table.Columns.Add(new DataColumn("NetTPAmt"));
						table.Columns.Add(new DataColumn("NetSchedAmt"));
						table.Columns.Add(new DataColumn("NetCompAmt"));
						for(int i = 0;i<25;i++) {
							table.Rows.Add(Name,"2","2","1","1",Currency,Currency,Currency);
						}
					}
					break;
				case InternalReportType.ProductionPaymentPlan://Production by payment plan
					table.Columns.Add(new DataColumn("Presenter"));
					// The same first-key test runs twice, once to pick columns and once to pick
					// rows, and the two results must agree. Key 1 gives eight columns (Presenter,
					// three detail columns, four amounts) with eight-value rows. Any other value,
					// including an empty list, gives six columns with six-value rows.
					reportParams.TryGetSelectableListKeys(ReportParamType.CommStatus,out listLongs,out isFound,false);
					if(listLongs.FirstOrDefault()==1) {
					table.Columns.Add(new DataColumn("Date Presented"));
					table.Columns.Add(new DataColumn("Date Completed"));
					table.Columns.Add(new DataColumn("Descript"));
					}
					else {
						table.Columns.Add(new DataColumn("# of Procs"));
					}
					table.Columns.Add(new DataColumn("GrossProd"));
					table.Columns.Add(new DataColumn("WriteOffs"));
					table.Columns.Add(new DataColumn("Adjustments"));
					table.Columns.Add(new DataColumn("NetProduction"));
					if(listLongs.FirstOrDefault() == 1) {
						for(int i = 0;i<25;i++) {
							table.Rows.Add(Name,Date,Date,"Exam",Currency,Currency,Currency,Currency);
						}
					}
					else {
						for(int i = 0;i<25;i++) {
							table.Rows.Add(Name,"2",Currency,Currency,Currency,Currency);
						}
					}
					break;
				case InternalReportType.CompletedProductionReceived://Completed Production Received 
					table.Columns.Add(new DataColumn("Date"));
					table.Columns.Add(new DataColumn("Patient"));
					table.Columns.Add(new DataColumn("Provider"));
					table.Columns.Add(new DataColumn("Code"));
					table.Columns.Add(new DataColumn("Description"));
					table.Columns.Add(new DataColumn("Amount"));
					for(int i = 0;i<25;i++) {
						// Six values per row, in the order of the six columns above; code and
						// description are fixed.
						table.Rows.Add(Date,Name,Prov,"D1234","Exam",Currency);
					}
					break;
				case InternalReportType.SubscriberList:
					table.Columns.Add(new DataColumn("Carrier Name"));
					table.Columns.Add(new DataColumn("Subscriber Name"));
					table.Columns.Add(new DataColumn("Carrier Phone"));
					table.Columns.Add(new DataColumn("Group Name"));
					// A single row; the group name is a fixed literal.
					table.Rows.Add(Carrier,Name,Phone,"GN123");
					break;
				case InternalReportType.Medication_Add:
					table.Columns.Add(new DataColumn("Patient Name"));
					table.Columns.Add(new DataColumn("Date"));
					table.Columns.Add(new DataColumn("Drug Name"));
					table.Columns.Add(new DataColumn("Directions"));
					table.Columns.Add(new DataColumn("Dispense"));
					table.Columns.Add(new DataColumn("Prov Name"));
					// A single row with fixed drug, directions and quantity; only patient, date
					// and provider come from the properties.
					table.Rows.Add(Name,Date,"Percocet 5","Take 1 to 2 tablets every 4 to 6 hours for pain","16",Prov);
					break;
				default:
					// Any report type not listed above lands here. It gets five example columns
					// and seven identical rows of literal text.
					table.Columns.Add(new DataColumn("Example Column"));
					table.Columns.Add(new DataColumn("Example Column 2"));
					table.Columns.Add(new DataColumn("Example Column 3"));
					table.Columns.Add(new DataColumn("Example Column 4"));
					table.Columns.Add(new DataColumn("Example Column 5"));
					table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
					table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
					table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
					table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
					table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
					table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
					table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
					break;
			}
			// Added after the switch, so every path, the default included, contributes exactly one
			// table.
			dataSet.Tables.Add(table);
			return dataSet;
		}

		//This function generates a placeholder DataSet for demo mode.  Maps the tables and their corresponding columns.
		private Dictionary<string,List<ReportColumn>> GetDemoListColumns(DataTableCollection tableCollection) {
			// Builds one entry per table keyed by TableName; each entry lists a ReportColumn for
			// every column, in column order. For example, a Checkout table maps to five columns,
			// from Procedure Date to Procedure Fee.
			Dictionary<string,List<ReportColumn>> dictTables = new Dictionary<string,List<ReportColumn>>();
			foreach(DataTable table in tableCollection) {
				dictTables.Add(table.TableName,new List<ReportColumn>());
				foreach(DataColumn col in table.Columns) {
					// Only Title is set, copied from the column name, so renaming a column in
					// GetDemoDataSet also changes its title here.
					dictTables[table.TableName].Add(new ReportColumn() { Title = col.ColumnName });
				}
			}
			return dictTables;
		}
		#endregion
	}
	#endregion
}
