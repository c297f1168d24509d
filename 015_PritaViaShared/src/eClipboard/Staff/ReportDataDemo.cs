/*
 * Generates made-up report data for demonstration: random picks from fixed word lists supply
 * names, addresses, cities, dates and amounts, which fill fixed table layouts chosen by report
 * type. GetParamData waits one second, then gives the request's parameters fixed option lists or
 * default values and returns those it handled. GetReportDataTable waits one second, builds a
 * one-table DataSet for the request's report type, and derives the column titles from that set.
 * Two presenter layouts read selected option keys back from the request's parameters, and the keys
 * they test match the option sets GetParamData defines for those parameters.
 */
using System;
using System.Threading.Tasks;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using RenneRen;
using System.Collections.Concurrent;

namespace PritaVia.Shared.eClipboard.Staff
{
  /// <summary>
  /// Serves report parameters and tables from generated values rather than stored records; the
  /// word-list fields are only read in this class, so repeated calls share them without changing
  /// them.
  /// </summary>
  public class ReportDataDemo:IReportData, IInjectionWeb
  {
    /// <summary>
    /// Pools for the random value properties below; each property draws an index with
    /// Random.Next(0, Count), whose upper bound is exclusive, so every index stays inside its list.
    /// </summary>
    List<string> _listLNames = new List<string>{"Doe", "Smith", "Jones", "Brown", "Lopez", "Williams", "Anderson", "Garcia", "Scott"};
    List<string> _listFNames = new List<string>{"John", "Eric", "Mike", "Ashley", "Lindsay", "Sam", "Joe", "Steven", "Jason", "Derek", "Taylor", "Josh", "Kevin", "Erica", "Sarah", "Phyllis", "Kevin", "Pam", "Jim"};
    List<string> _listCities = new List<string>{"Salem", "Portland", "McMinnville", "Yamhill", "Newberg", "Corvallis", "Bend", "Eugene"};
    List<string> _listStreetNWSE = new List<string>{"N", "W", "S", "E", "NW", "NE", "SW", "SE"};
    List<string> _listStreeNames = new List<string>{"Main", "Rogers", "California", "Washington", "Oak", "Elm", "View", "Pine", "Maple"};
    List<string> _listStreetTypes = new List<string>{"St.", "Ave.", "Ln."};

    /// <summary>
    /// Builds "Last, First" from one pick in each name pool; with indices 1 and 0 the result is
    /// "Smith, John". Each read makes fresh picks, so two reads within the same row can give
    /// different names.
    /// </summary>
    public string Name
    {
      get
      { 
        Random rand = new Random();
        int lname = rand.Next(0, _listLNames.Count);
        int fname = rand.Next(0, _listFNames.Count);
        return _listLNames[lname]+", "+_listFNames[fname];
      }
    }
    public string Address
    {
      get
      {
        Random rand = new Random();
        // House number comes from Next(100, 999), so it ranges from 100 to 998.
        int num =+rand.Next(100,999);
        int num2 = rand.Next(0,_listStreetNWSE.Count);
        int num3 = rand.Next(0,_listStreeNames.Count);
        int num4 = rand.Next(0,_listStreetTypes.Count);
        // Joins number, direction, street name and street type with single spaces; picks 412, 0, 4
        // and 1 give "412 N Oak Ave.".
        return string.Format("{0} {1} {2} {3}",
          num,
          _listStreetNWSE[num2],
          _listStreeNames[num3],
          _listStreetTypes[num4]);
      }
    }
    public string City
    {
      get
      {
        Random rand = new Random();
        // One city per read, drawn from the whole city pool.
        return _listCities[rand.Next(0, _listCities.Count)];
      }
    }
    public string Currency
    {
      get
      {
        Random rand = new Random();
        // Next(1, 1000) yields 1 to 999, and the "c" format applies the current culture's currency
        // pattern, so 250 appears as "$250.00" under en-US.
        return string.Format("{0:c}", rand.Next(1, 1000));
      }
    }
    public string Date
    {
      get
      {
        // Offset ranges from 0 to 89 days; values divisible by three are negated, so about a third
        // of the dates fall in the past.
        int day = new Random().Next(0, 90);
        // Trace: 12 becomes -12, giving the date twelve days before today; 10 stays 10, giving ten
        // days ahead; 0 gives today.
        if(day % 3 == 0) {
          day = -day;
        }
        DateTime date = DateTime.Today;
        date = date.AddDays(day);
        // The short date string follows the current culture's date format.
        return date.ToShortDateString();
      }
    }
    /// <summary>
    /// Fixed values, so every row's provider, carrier and phone cells are identical.
    /// </summary>
    public string Prov
    {
      get
      {
        return "DOC";
      }
    }
    public string Carrier
    {
      get
      {
        return "Medicaid";
      }
    }
    public string Phone
    {
      get
      {
        return "503-123-1234";
      }
    }

    /// <summary>
    /// Fills the request's parameters with demonstration options and default values and returns
    /// only the ones it handled, keyed by parameter type. Each key is tried against four parameter
    /// shapes in turn: selectable, bool, long and int. The first shape that matches handles the
    /// key, and continue skips the remaining checks. A selectable param is always returned, whether
    /// or not a case changed it; a bool, long or int param is returned only for the specific keys
    /// listed below.
    /// </summary>
    public async Task<ConcurrentDictionary<ReportParamType, IReportParam>> GetParamData(ReportRequestX request)
    {
      // One-second pause imitates a remote call before any parameter is read.
      await Task.Delay(1000);
      var paramsFilled = new ConcurrentDictionary<ReportParamType, IReportParam>();
      foreach(var kv in request.ReportParams.DictParams) {
        if(request.ReportParams.TryGetParam<SelectableReportParam>(kv.Key,out var param,false)) {
          // Most cases assign a new ListAllOptions, which discards any options the param already
          // held.
          switch(kv.Key) {
            case ReportParamType.ClinicSelectionType:
            // Clinic, provider, billing type and adjustment type each get three generic choices
            // plus a leading "All".
            TryFillSelectableOptions(param,"Clinic",doIncludAll:true);
            break;
            case ReportParamType.ProviderSelectionType:
            TryFillSelectableOptions(param,"Provider",doIncludAll:true);
            break;
            case ReportParamType.BillingTypeSelection:
            TryFillSelectableOptions(param,"Billing Type",doIncludAll:true);
            break;
            case ReportParamType.ListAdjTypesSelected:
            TryFillSelectableOptions(param,"Adj. Type",doIncludAll:true);
            break;
            case ReportParamType.UseApptDateFilter:
            // Flags the param as single-choice and preselects the first of its two options.
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
                new ReportParamOption{Key=0,UiLabel="Appointment Date",IsSelected=true},
                new ReportParamOption{Key=1,UiLabel="Appointment Date Created"}
              };
            break;
            case ReportParamType.ListAdjEntriesSelected:
            // The report type decides which option set this key receives; report types not listed
            // below leave the param as it came.
            request.ReportParams.TryGetParamValue(ReportParamType.ReportType,out InternalReportType rType);
            switch(rType) {
              case InternalReportType.ProductionAdjustment:
                // For the adjustment report, this key reuses the same generic "Adj. Type" choices.
                TryFillSelectableOptions(param,"Adj. Type",doIncludAll:true);
                break;
              case InternalReportType.ProviderProduction:
                param.IsSingleSelection = true;
                // AddRange appends to the list the param already holds instead of replacing it, so
                // any existing options stay ahead of these three. "Both" (Key 2) is preselected.
                param.ListAllOptions.AddRange(new List<ReportParamOption>{
                    new ReportParamOption{Key=0,UiLabel="Missed: (D9986)"},
                    new ReportParamOption{Key=1,UiLabel="Cancelled: (D9987)"},
                    new ReportParamOption{Key=2,UiLabel="Both",IsSelected=true}
                  });
                break;
            }
            break;
            // No options are filled for this key, but because it is selectable it still reaches
            // the result unchanged.
            case ReportParamType.ListAllInsPlans:
            break;
            case ReportParamType.PatFeesSum_AdjEntryPosNegType:
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
              new ReportParamOption{Key=0,UiLabel="All",IsSelected=true},
              new ReportParamOption{Key=0,UiLabel="Primary"},
              new ReportParamOption{Key=0,UiLabel="Secondary"},
              new ReportParamOption{Key=0,UiLabel="Holding"}
            };
            break;
            case ReportParamType.IncomeTxfrDateOpt:
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
              new ReportParamOption{Key=0,UiLabel="Insurance Pay Date",IsSelected=true},
              new ReportParamOption{Key=0,UiLabel="Procedure Date"},
              new ReportParamOption{Key=0,UiLabel="Initial Claim Date/Ins Pay Date"}
            };
            break;
            // All three sheet-type keys share one option set, with "Individual Claims" (Key 1)
            // preselected.
            case ReportParamType.SheetTypeSelection:
            case ReportParamType.SheetTypeSelection2:
            case ReportParamType.SheetTypeSelection4:
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
              new ReportParamOption{Key=1,UiLabel="Individual Claims",IsSelected=true},
              new ReportParamOption{Key=0,UiLabel="Group by Carrier"}
            };
            break;
            case ReportParamType.PatFeesSum_AdjOrPatPayGroupOpt:
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
              new ReportParamOption{Key=1,UiLabel="Group by procedure (default)",IsSelected=true},
              new ReportParamOption{Key=0,UiLabel="Group by patient and date"}
            };
            break;
            case ReportParamType.DailyPaymentReport_GrpOpt:
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
              new ReportParamOption{Key=0,UiLabel="Procedure",IsSelected = true},
              new ReportParamOption{Key=1,UiLabel="Patient"},
              new ReportParamOption{Key=2,UiLabel="Date and Patient"}
            };
            break;
            case ReportParamType.TotalsByDateOpt:
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
              new ReportParamOption{Key=0,UiLabel="Individual Procedures",IsSelected = true},
              new ReportParamOption{Key=1,UiLabel="Grouped By Procedure Code"}
            };
            break;
            // PresenterTracker in GetDemoDataSet tests for Key 1 here: Gross columns when it is
            // selected, Net columns otherwise.
            case ReportParamType.PatDue_GrossOrNetProd:
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
              new ReportParamOption{Key=1, UiLabel="Gross Production", IsSelected = true},
              new ReportParamOption{Key=0, UiLabel="Net Production"}
            };
            break;
            case ReportParamType.PresenterOpt:
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
              new ReportParamOption{Key=1,UiLabel="First Presented",IsSelected=true},
              new ReportParamOption{Key=0,UiLabel="Last Presented"}
            };
            break;
            case ReportParamType.PresentingUserOpt:
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
              new ReportParamOption{Key=1,UiLabel="Presenter",IsSelected=true},
              new ReportParamOption{Key=0,UiLabel="Entry User"}
            };
            break;
            // PresenterMotivator in GetDemoDataSet tests for Key 1 here to choose between the
            // detailed and the totals layout.
            case ReportParamType.PresenterTracker_DetailedOrSummaryOpt:
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
              new ReportParamOption{Key=1,UiLabel="Detailed Report",IsSelected=true},
              new ReportParamOption{Key=0,UiLabel="Totals Report"}
            };
            break;
            case ReportParamType.PatientOrDrug_rbPatient:
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
                new ReportParamOption{Key=1, UiLabel="Patient",IsSelected=true},
                new ReportParamOption{Key=0, UiLabel="Drug"}
              };
            break;
            // Four choices keyed 0 to 3, with "Daily" preselected.
            case ReportParamType.MedProd_DaliyMonthlyAnnual:
            param.IsSingleSelection = true;
            param.ListAllOptions = new List<ReportParamOption>{
                new ReportParamOption{Key=0, UiLabel="Daily",IsSelected=true},
                new ReportParamOption{Key=1, UiLabel="Monthly"},
                new ReportParamOption{Key=2, UiLabel="Annual"},
                new ReportParamOption{Key=3, UiLabel="Provider"}
              };
            break;
          }
          // Reached for every selectable key. ConcurrentDictionary.TryAdd returns false and keeps
          // the first value if the key is already present.
          paramsFilled.TryAdd(kv.Key,param);
          continue;
        }
        // Only three bool keys receive a default and are returned; any other bool param is left
        // out of the result.
        if(request.ReportParams.TryGetParam<ReportLogicParam<bool>>(kv.Key,out var paramB,false)) {
          switch(kv.Key) {
            case ReportParamType.PresenterTracker_DetailedDueTodayPatBal:
            paramB.Value = true;
            paramsFilled.TryAdd(kv.Key,paramB);
            break;
            case ReportParamType.ProcOverview_Incomplete:
            paramB.Value = false;
            paramsFilled.TryAdd(kv.Key,paramB);
            break;
            case ReportParamType.ArchiveUseDateRange:
            paramB.Value = false;
            paramsFilled.TryAdd(kv.Key,paramB);
            break;
          }
          continue;
        }
        // A long param is returned only for the primary-provider key, with its value reset to 0.
        if(request.ReportParams.TryGetParam<ReportLogicParam<long>>(kv.Key,out var paramL,false)) {
          if(kv.Key == ReportParamType.PatOrdersPrimaryProvider) {
            paramL.Value = 0;
            paramsFilled.TryAdd(kv.Key,paramL);
          }
          continue;
        }
        // An int param is returned only for the receivable-days key, with its value set to 0. No
        // continue is needed because this is the last shape tried.
        if(request.ReportParams.TryGetParam<ReportLogicParam<int>>(kv.Key,out var paramI,false)) {
          if(kv.Key == ReportParamType.MedProd_AccountsReceivableDays) {
            paramI.Value = 0;
            paramsFilled.TryAdd(kv.Key,paramI);
          }
        }
      }
      // Keys matching none of the four shapes, and bool, long or int keys not listed, are absent
      // from the returned dictionary.
      return paramsFilled;
    }
    /// <summary>
    /// Replaces the param's options with three choices labelled "&lt;description&gt; 1" to
    /// "&lt;description&gt; 3", all with Key 1 and all preselected. When doIncludAll is true, an
    /// "All" option with Key 0 is inserted at index 0. For "Clinic" the list becomes All, Clinic 1,
    /// Clinic 2, Clinic 3.
    /// </summary>
    void TryFillSelectableOptions(
      SelectableReportParam selectableParam,
      string optionDescription,
      int optionCount=3,
      bool doIncludAll=false
      )
    {
      selectableParam.ListAllOptions = new List<ReportParamOption>{
        new ReportParamOption{Key=1, IsSelected=true, UiLabel=$"{optionDescription} 1"},
        new ReportParamOption{Key=1, IsSelected=true, UiLabel=$"{optionDescription} 2"},
        new ReportParamOption{Key=1, IsSelected=true, UiLabel=$"{optionDescription} 3"}
      };
      if(doIncludAll) {
        selectableParam.ListAllOptions.Insert(0,new ReportParamOption{Key=0,UiLabel="All",IsSelected=true});
      }
    }
    /// <summary>
    /// Builds a ReportX for the request: it waits one second, generates the DataSet for the
    /// request's report type, and fills in the column titles derived from that set.
    /// </summary>
    public async Task<ReportX> GetReportDataTable(ReportRequestX request)
    {
      await Task.Delay(1000);
      // The data set is built first because the column dictionary below is derived from its
      // tables.
      DataSet demoData = GetDemoDataSet(request.InternalType,request.ReportParams);
      // Request parameters and report type are carried over unchanged; ClinicNum and UserNum are
      // fixed at 1.
      var report = new ReportX {
        ReportParams = request.ReportParams,
        InternalType=request.InternalType,
        ClinicNum = 1,
        UserNum = 1,
        DataSet = demoData,
        DictTableColumns = GetDemoListColumns(demoData.Tables)
      };
      return report;
    }
    /// <summary>
    /// Creates a DataSet holding one table whose columns and rows depend on the report type.
    /// DataRowCollection.Add assigns values to columns by position, so each case passes its values
    /// in the same order as its columns. Every call to a value property such as Name, Date or
    /// Currency produces a new random value, so cells in different rows, and in different columns
    /// of the same row, differ.
    /// </summary>
    DataSet GetDemoDataSet(InternalReportType reportType, ReportXParams reportParams) {
      DataSet set = new DataSet();
      DataTable table = new DataTable();
      switch(reportType) {
        // Although default is written first, C# takes it only when no other case label matches, so
        // unlisted report types get this generic five-column table.
        default:
        table.Columns.Add(new DataColumn("Example Column"));
        table.Columns.Add(new DataColumn("Example Column 2"));
        table.Columns.Add(new DataColumn("Example Column 3"));
        table.Columns.Add(new DataColumn("Example Column 4"));
        table.Columns.Add(new DataColumn("Example Column 5"));
        // Seven identical placeholder rows follow.
        table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
        table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
        table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
        table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
        table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
        table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
        table.Rows.Add("Data 1","Data 2","Data 3","Data 4","Data 5");
        break;
        case InternalReportType.PatientBalances:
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
        // 25 rows, each with 13 values for the 13 columns; the empty strings leave Address2,
        // WkPhone and Secondary Provider blank.
        for(int i=0; i<25; i++) {
          table.Rows.Add(Name,Prov,Address,"",City,"OR","98765",Carrier,Phone,"",Phone,"Billing Type","");
        }
        break;
        case InternalReportType.PatientFees:
        table.Columns.Add(new DataColumn("Date"));
        table.Columns.Add(new DataColumn("Name"));
        table.Columns.Add(new DataColumn("Address"));
        table.Columns.Add(new DataColumn("Primary Provider"));
        table.Columns.Add(new DataColumn("AdjType"));
        table.Columns.Add(new DataColumn("AdjNote"));
        table.Columns.Add(new DataColumn("Amount"));
        for(int i=0; i<25; i++) {
          table.Rows.Add(Date,Name,Address,Prov,"Adj Type","Adj Note",Currency);
        }
        break;
        case InternalReportType.PatientListDetailed:
        table.Columns.Add(new DataColumn("Date"));
        table.Columns.Add(new DataColumn("PatNum"));
        table.Columns.Add(new DataColumn("Name"));
        table.Columns.Add(new DataColumn("Primary Provider"));
        table.Columns.Add(new DataColumn("Age"));
        table.Columns.Add(new DataColumn("Time"));
        table.Columns.Add(new DataColumn("Length"));
        table.Columns.Add(new DataColumn("Decsription"));
        table.Columns.Add(new DataColumn("Phone"));
        for(int i=0; i<25; i++) {
          // PatNum is left blank; age, time, length and description are the same fixed text on
          // every row.
          table.Rows.Add(Date,"",Name,Prov,"30","11am","30","Cleaning",Phone);
        }
        break;
        case InternalReportType.ProviderProduction:
        table.Columns.Add(new DataColumn("Procedure Date"));
        table.Columns.Add(new DataColumn("Provider"));
        table.Columns.Add(new DataColumn("Procedure Code"));
        table.Columns.Add(new DataColumn("Patient"));
        table.Columns.Add(new DataColumn("Procedure Fee"));
        for(int i=0; i<25; i++) {
          table.Rows.Add(Date,Prov,"D0123",Name,Currency);
        }
        break;
        case InternalReportType.ProductionAdjustment:
        table.Columns.Add(new DataColumn("Adjustment Date"));
        table.Columns.Add(new DataColumn("Provider"));
        table.Columns.Add(new DataColumn("Patient"));
        table.Columns.Add(new DataColumn("Adjustment Amount"));
        table.Columns.Add(new DataColumn("Adjustment Note"));
        for(int i=0; i<25; i++) {
          table.Rows.Add(Date,Prov,Name,Currency,"Cancelled");
        }
        break;
        case InternalReportType.PatientAppointments:
        table.Columns.Add(new DataColumn("Apt Date"));
        table.Columns.Add(new DataColumn("Patient"));
        table.Columns.Add(new DataColumn("Doctor"));
        table.Columns.Add(new DataColumn("Hygienist"));
        for(int i=0; i<25; i++) {
          table.Rows.Add(Date,Name,Prov,"HYG");
        }
        break;
        case InternalReportType.ClaimsReceivable:
        table.Columns.Add(new DataColumn("Service Date"));
        table.Columns.Add(new DataColumn("Claim Type"));
        table.Columns.Add(new DataColumn("Claim Status"));
        table.Columns.Add(new DataColumn("Patient"));
        table.Columns.Add(new DataColumn("Carrier"));
        table.Columns.Add(new DataColumn("Claim Fee"));
        table.Columns.Add(new DataColumn("Procedure Codes"));
        for(int i=0; i<25; i++) {
          table.Rows.Add(Date,"Primary","Sent",Name,Carrier,Currency,"D1234");
        }
        break;
        case InternalReportType.ProcedureLog:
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
        // A single row; Name is read twice, so Subscriber and Patient usually hold different
        // random names. The birthdate is a fixed date formatted in the current culture.
        table.Rows.Add(Carrier,Name,"123-123-1234",Name,new DateTime(2000,1,1).ToShortDateString(),"D123","Cleaning","1","Composite", Date, "100","10");
        break;
        case InternalReportType.MonthlyProduction:
        table.Columns.Add(new DataColumn("#"));
        table.Columns.Add(new DataColumn("Date"));
        table.Columns.Add(new DataColumn("Last Name"));
        table.Columns.Add(new DataColumn("First Name"));
        table.Columns.Add(new DataColumn("Referral"));
        table.Columns.Add(new DataColumn("Production"));
        // A single row made entirely of fixed text except for the random date.
        table.Rows.Add("1", Date, "Smith", "John", "Jane Doe", "100");
        break;
        // Three report types share one eight-column layout, and its four amount cells are each
        // random.
        case InternalReportType.DailyPaymentReport:
        case InternalReportType.IncomeTxfr:
        case InternalReportType.PatFeesSum:
          table.Columns.Add(new DataColumn("Date"));
          table.Columns.Add(new DataColumn("Name"));
          table.Columns.Add(new DataColumn("Description"));
          table.Columns.Add(new DataColumn("Provider"));
          table.Columns.Add(new DataColumn("Production"));
          table.Columns.Add(new DataColumn("Pt Income"));
          table.Columns.Add(new DataColumn("Ins Income"));
          table.Columns.Add(new DataColumn("Writeoff"));
          for(int i=0; i<25; i++) {
            table.Rows.Add(Date, Name, "Description", Prov, Currency, Currency, Currency, Currency);
          }
          break;
        case InternalReportType.WriteOffTotals:
          table.Columns.Add(new DataColumn("Date"));
          table.Columns.Add(new DataColumn("Name"));
          table.Columns.Add(new DataColumn("Carrier"));
          table.Columns.Add(new DataColumn("Provider"));
          table.Columns.Add(new DataColumn("Writeoff"));
          for(int i=0; i<25; i++) {
            table.Rows.Add(Date, Name, Carrier, Prov, Currency);
          }
          break;
        case InternalReportType.CarrierStatement:
          table.Columns.Add(new DataColumn("Date"));
          table.Columns.Add(new DataColumn("Name"));
          table.Columns.Add(new DataColumn("Carrier"));
          table.Columns.Add(new DataColumn("Provider"));
          // Same five-column layout as WriteOffTotals above.
          table.Columns.Add(new DataColumn("Writeoff"));
          for(int i=0; i<25; i++) {
            table.Rows.Add(Date, Name, Carrier, Prov, Currency);
          }
          break;
        case InternalReportType.DiscountPlans:
          table.Columns.Add(new DataColumn("Description"));
          table.Columns.Add(new DataColumn("Fee Schedule"));
          table.Columns.Add(new DataColumn("Adjustment Type"));
          table.Columns.Add(new DataColumn("Name"));
          for(int i=0; i<25; i++) {
            // The Carrier value fills the Fee Schedule column.
            table.Rows.Add("20% discount", Carrier, "Discount referral", Name);
          }
          break;
        case InternalReportType.AdjustmentsList:
          table.Columns.Add(new DataColumn("#"));
          table.Columns.Add(new DataColumn("Name"));
          table.Columns.Add(new DataColumn("Preferred Name"));
          table.Columns.Add(new DataColumn("Amount"));
          for(int i=0; i<25; i++) {
            table.Rows.Add("1", Name, "", Currency);
          }
          break;
        case InternalReportType.EhrMeasureEvents:
          table.Columns.Add(new DataColumn("Provider"));
          table.Columns.Add(new DataColumn("Numerator"));
          table.Columns.Add(new DataColumn("Denominator"));
          table.Columns.Add(new DataColumn("Percentage Met"));
          // A single fixed row: numerator 1 over denominator 2, shown as 50 percent met.
          table.Rows.Add(Prov, "1", "2", "50");
          break;
        case InternalReportType.TreatmentFinder:
          table.Columns.Add(new DataColumn("Name"));
          table.Columns.Add(new DataColumn("Status"));
          table.Columns.Add(new DataColumn("Procedure Date"));
          table.Columns.Add(new DataColumn("Proc Descript"));
          table.Columns.Add(new DataColumn("Amount"));
          for(int i=0; i<25; i++) {
            table.Rows.Add(Name, "Complete", Date, "Exam", Currency);
          }
          break;
        case InternalReportType.ProcedureLogIncomplete:
          table.Columns.Add(new DataColumn("Name"));
          table.Columns.Add(new DataColumn("Procedure"));
          table.Columns.Add(new DataColumn("Fee"));
          table.Columns.Add(new DataColumn("Patient"));
          table.Columns.Add(new DataColumn("Adjustment"));
          table.Columns.Add(new DataColumn("Patient Paid"));
          table.Columns.Add(new DataColumn("Unpaid"));
          for(int i=0; i<25; i++) {
            table.Rows.Add(Name, "Exam", Currency, Currency, Currency, Currency, Currency);
          }
          break;
        case InternalReportType.Sheets:
          table.Columns.Add(new DataColumn("Name"));
          table.Columns.Add(new DataColumn("Date"));
          table.Columns.Add(new DataColumn("Fee"));
          table.Columns.Add(new DataColumn("InsPaid"));
          for(int i=0; i<25; i++) {
            table.Rows.Add(Name, Date, Currency, Currency);
          }
          break;
        case InternalReportType.PresenterTracker:
          table.Columns.Add(new DataColumn("Presenter"));
          table.Columns.Add(new DataColumn("# of Plans"));
          table.Columns.Add(new DataColumn("# of Procs"));
          table.Columns.Add(new DataColumn("# of ProcsSched"));
          table.Columns.Add(new DataColumn("# of ProcsComp"));
          // Reads the selected keys of the gross-or-net option set; GetParamData gives "Gross
          // Production" Key 1 and "Net Production" Key 0. FirstOrDefault returns 0 for an empty
          // list, so when nothing is selected the Net columns are used.
          reportParams.TryGetSelectableListKeys(ReportParamType.PatDue_GrossOrNetProd, out List<long> selList, out bool isSingleSelect, false);
          // In both branches the table has 5 + 3 = 8 columns, and each row supplies 8 values.
          if(selList.FirstOrDefault()==1) {
            table.Columns.Add(new DataColumn("GrossTPAmt"));
            table.Columns.Add(new DataColumn("GrossSchedAmt"));
            table.Columns.Add(new DataColumn("GrossCompAmt"));
            for(int i=0; i<25; i++) {
              table.Rows.Add(Name, "2", "2", "1", "1", Currency, Currency, Currency);
            }
            // This break ends the whole switch section, so the Net columns below are added only
            // when the Gross test fails.
            break;
          }
          table.Columns.Add(new DataColumn("NetTPAmt"));
          table.Columns.Add(new DataColumn("NetSchedAmt"));
          table.Columns.Add(new DataColumn("NetCompAmt"));
          for(int i=0; i<25; i++) {
            table.Rows.Add(Name, "2", "2", "1", "1", Currency, Currency, Currency);
          }
          break;
        case InternalReportType.PresenterMotivator:
          table.Columns.Add(new DataColumn("Presenter"));
          // selList and isSingleSelect are the variables declared by the out vars in the
          // PresenterTracker section. In C#, all sections of one switch share a single scope, so
          // this call assigns them rather than declaring new ones.
          reportParams.TryGetSelectableListKeys(ReportParamType.PresenterTracker_DetailedOrSummaryOpt, out selList, out isSingleSelect, false);
          // Key 1 is "Detailed Report" in GetParamData; detailed output adds three columns, and
          // totals output adds one count column.
          if(selList.FirstOrDefault()==1) {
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
          // The same test selects the row shape: detailed rows carry 8 values for 1 + 3 + 4
          // columns, and totals rows carry 6 values for 1 + 1 + 4 columns.
          if(selList.FirstOrDefault()==1) {
            for(int i=0; i<25; i++) {
              table.Rows.Add(Name, Date, Date, "Exam", Currency, Currency, Currency, Currency);
            }
            break;
          }
          for(int i=0; i<25; i++) {
            table.Rows.Add(Name, "2", Currency, Currency, Currency, Currency);
          }
          break;
        case InternalReportType.ProcedureOverview:
          table.Columns.Add(new DataColumn("Date"));
          table.Columns.Add(new DataColumn("Patient"));
          table.Columns.Add(new DataColumn("Provider"));
          table.Columns.Add(new DataColumn("Code"));
          table.Columns.Add(new DataColumn("Description"));
          table.Columns.Add(new DataColumn("Amount"));
          for(int i=0; i<25; i++) {
            table.Rows.Add(Date,Name,Prov,"D1234","Exam",Currency);
          }
          break;
        case InternalReportType.InsuranceVerificationList:
          table.Columns.Add(new DataColumn("Carrier Name"));
          table.Columns.Add(new DataColumn("Subscriber Name"));
          table.Columns.Add(new DataColumn("Carrier Phone"));
          table.Columns.Add(new DataColumn("Group Name"));
          table.Rows.Add(Carrier, Name, Phone, "GN123");
          break;
        case InternalReportType.MedicationProductivity:
          table.Columns.Add(new DataColumn("Patient Name"));
          table.Columns.Add(new DataColumn("Date"));
          table.Columns.Add(new DataColumn("Drug Name"));
          table.Columns.Add(new DataColumn("Directions"));
          table.Columns.Add(new DataColumn("Dispense"));
          table.Columns.Add(new DataColumn("Prov Name"));
          // A single row whose drug, directions and quantity are fixed text.
          table.Rows.Add(Name,Date,"Percocet 5","Take 1 to 2 tablets every 4 to 6 hours for pain","16",Prov);
          break;
      }
      // The table is added after the switch, so the returned set always holds exactly one table,
      // from whichever case ran.
      set.Tables.Add(table);
      return set;
    }
    /// <summary>
    /// Maps each table's name to the titles of its columns, in column order. Dictionary.Add throws
    /// ArgumentException if two tables share a name. For the one-table sets built above, the
    /// dictionary has a single entry.
    /// </summary>
    Dictionary<string, List<ReportColumn>> GetDemoListColumns(DataTableCollection tableCollection) {
      var dict = new Dictionary<string, List<ReportColumn>>();
      foreach(DataTable tC in tableCollection) {
        dict.Add(tC.TableName,new List<ReportColumn>());
        foreach(DataColumn cN in tC.Columns) {
          dict[tC.TableName].Add(new ReportColumn{Title=cN.ColumnName});
        }
      }
      return dict;
    }
  }
}
