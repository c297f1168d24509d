/*
 * Holds one tooth's perio chart state: its number, implant flag, measurement rows, and the
 * currently selected sequence and surface. A tap arrives as a "Sequence|Direction" string, is
 * parsed, and its direction is mapped to a surface by tooth number before SetSelectedCell stores
 * the choice. Typed values are written into the matching PerioMeasureX row through
 * SetCurrentSurfaceValue. A row is created on its first write with its fields at -1 and is removed
 * once every field is back at -1. Static helpers turn stored values into display strings and
 * compare them with cached red thresholds, while tooth selection and side changes go back to the
 * owner through the command and callback given to the constructor.
 */
namespace PritaVia.Shared.eClipboard.Staff
{
	using PritaVia.Base;
	using RenneRen;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using System.Threading.Tasks;

	public partial class PerioToothBindable : ExtendedBindableObject
	{
		#region Members
		/// <summary>
		/// Called with (isFrontal, autoSetDirection) from SetSelectedCell when the computed side
		/// flips or an override is requested; it may be null, so it is invoked with ?.
		/// </summary>
		private Action<bool,bool> _onSurfaceSideChanged;

		/// <summary>
		/// Selection wins over skipping: a selected skipped tooth is light gray, an unselected
		/// skipped tooth is gray, and every other tooth is white.
		/// </summary>
		public Color CellBackgroundColor
		{
			get
			{
				if (this.IsSelected)
				{
					return Color.LightGray;
				}
				else if (this.IsTreatedAsSkipped)
				{
					return Color.Gray;
				}
				return Color.White;
			}
		}

		public bool IsToothMandible => ToothL.IsToothMandible(ToothNum);

		/// <summary>
		/// A tooth counts as skipped when it has a Skip row, or when it is an implant and the
		/// cached PerioImplantsNotMissing setting is false.
		/// </summary>
		[ODBindableProperty(nameof(CellBackgroundColor))]
		public bool IsTreatedAsSkipped => IsToothSkipped || (this.IsImplant && !Injection.ResolveCache<MobileCacheX>().PerioImplantsNotMissing);

		[ODBindableProperty(nameof(IsTreatedAsSkipped))]
		public bool IsImplant
		{
			get => GetBindableProperty(() => this.IsImplant, false);
			set => SetBindableProperty(() => this.IsImplant, value);
		}

		[ODBindableProperty(nameof(IsTreatedAsSkipped))]
		public bool IsToothSkipped
		{
			// Skipped means the list holds a Skip row whose ToothValue is 1.
			get => this.ListMeasurementsForTooth.Any(x => x.SequenceType == PerioSequenceType.Skip && x.ToothValue == 1);
			set
			{
				// Setting the current state again does nothing, so no duplicate Skip row is added
				// and no change is raised.
				if (value == this.IsToothSkipped)
				{
					return;
				}
				if (value)
				{
					// The new row takes its exam number from ExamCur, so ExamCur must be set
					// before a tooth is marked skipped.
					this.ListMeasurementsForTooth.Add(new PerioMeasureX(ExamCur.PerioExamNum, PerioSequenceType.Skip, ToothNum, 1, -1, -1, -1, -1, -1, -1));
				}
				else
				{
					// Walks backwards so RemoveAt does not shift entries not yet visited; every
					// Skip row is removed, whatever its value.
					for (int i = this.ListMeasurementsForTooth.Count - 1; i >= 0; i--)
					{
						if (this.ListMeasurementsForTooth[i].SequenceType == PerioSequenceType.Skip)
						{
							this.ListMeasurementsForTooth.RemoveAt(i);
						}
					}
				}
				// The getter reads the list, which was changed in place, so the change has to be
				// raised by hand.
				RaisePropertyChanged(() => this.IsToothSkipped);
			}
		}

		[ODBindableProperty(nameof(IsToothMandible))]
		public int ToothNum
		{
			get => GetBindableProperty(() => this.ToothNum, 0);
			set => SetBindableProperty(() => this.ToothNum, value);
		}

		[ODBindableProperty(nameof(CellBackgroundColor))]
		public bool IsSelected
		{
			get => GetBindableProperty(() => this.IsSelected, false);
			set => SetBindableProperty(() => this.IsSelected, value);
		}

		[ODBindableProperty(nameof(IsToothSkipped))]
		public List<PerioMeasureX> ListMeasurementsForTooth
		{
			get => GetBindableProperty(() => this.ListMeasurementsForTooth, new List<PerioMeasureX>());
			set => SetBindableProperty(() => this.ListMeasurementsForTooth, value);
		}

		public PerioSequenceType SequenceCur
		{
			get => GetBindableProperty(() => this.SequenceCur, PerioSequenceType.Probing);
			set => SetBindableProperty(() => this.SequenceCur, value);
		}
		public PerioSurf SurfaceCur
		{
			get => GetBindableProperty(() => this.SurfaceCur, PerioSurf.DB);
			set => SetBindableProperty(() => this.SurfaceCur, value);
		}
		public PerioExamX ExamCur
		{
			get => GetBindableProperty(() => this.ExamCur, null);
			set => SetBindableProperty(() => this.ExamCur, value);
		}
		#endregion Members

		#region Constructor
		/// <summary>
		/// The owner supplies the measurement list, the command that selects this tooth, and the
		/// side-change callback; ExamCur supplies the exam number for every row created later.
		/// </summary>
		public PerioToothBindable(int toothNum, bool isImplant, PerioExamX exam, List<PerioMeasureX> listMeasurementsCur, IAsyncCommand<PerioToothBindable> onToothSelected, Action<bool,bool> onSurfaceSideChanged)
		{
			this.ToothNum = toothNum;
			this.IsImplant = isImplant;
			this.ExamCur = exam;
			this.ListMeasurementsForTooth = listMeasurementsCur;
			this.OnToothSelectedCommand = onToothSelected;
			this._onSurfaceSideChanged = onSurfaceSideChanged;
		}
		#endregion Constructor

		#region Commands

		public IAsyncCommand<PerioToothBindable> OnToothSelectedCommand { get; }

		/// <summary>
		/// Input such as "Probing|TopLeft" is parsed case-insensitively, and unparsable input
		/// throws ApplicationException. The direction becomes a surface for this tooth, and the
		/// cell is selected with doSetSelectedTooth true, no side override, and autoSetDirection
		/// true.
		/// </summary>
		public IAsyncCommand<string> CellTappedCommand => this.SetCommandReentranceBlockAsync((string input) => this.CellTappedCommand, async (string input) =>
		{
			if (!PerioToothBindable.TryGetSequenceAndDirection(input, out PerioSequenceType sequence, out PerioDirection direction))
			{
				throw new ApplicationException("Unable to parse input: " + input + " in CellTappedCommand in PerioToothBindable.");
			}
			PerioSurf surface = PerioToothBindable.GetSurfaceForDirection(ToothNum, direction);
			await SetSelectedCell(sequence, surface, true, false, true);
		});

		public async Task SetSelectedCell(PerioSequenceType sequence, PerioSurf surface, bool doSetSelectedTooth = true, bool surfaceSideToothOveride = false, bool autoSetDirection = true)
		{
			// Asks the owner to select this tooth only when it is not already selected and
			// doSetSelectedTooth is true.
			if (!this.IsSelected && this.OnToothSelectedCommand != null && doSetSelectedTooth)
			{
				await OnToothSelectedCommand.ExecuteAsync(this); //Select this tooth if isn't currently selected.
			}
			// The side is captured before SurfaceCur changes so that it can be compared with the
			// side afterwards.
			bool wasFrontal = (this.IsToothMandible && !this.IsFrontalSurface) || (!this.IsToothMandible && this.IsFrontalSurface);

			// Mobility is recorded per tooth, so its surface is forced to None.
			if (sequence==PerioSequenceType.Mobility) {
				surface=PerioSurf.None;
			}
			else if(surface==PerioSurf.None){
				
				// A surface-based sequence given no surface falls back to the surface under
				// TopLeft; for example, a non-mandibular tooth 3 gets DB.
				surface=PerioToothBindable.GetSurfaceForDirection(ToothNum,PerioDirection.TopLeft);
				
			}
			
			SurfaceCur = surface;
			SequenceCur = sequence;
			// Raised even when IsSelected did not change, so selection-bound values such as
			// CellBackgroundColor refresh after the cell moves.
			RaisePropertyChanged(() => this.IsSelected);
			bool isFrontal = (this.IsToothMandible && !this.IsFrontalSurface) || (!this.IsToothMandible && this.IsFrontalSurface);
			// The callback fires when the side flips, and it always fires when
			// surfaceSideToothOveride is true.
			if (surfaceSideToothOveride || wasFrontal != isFrontal)
			{
				this._onSurfaceSideChanged?.Invoke(isFrontal, autoSetDirection);
			}
		}

		/// <summary>
		/// PerioSurf.None and any surface not listed leave the measure unchanged; Mobility writes
		/// ToothValue directly instead.
		/// </summary>
		private void SetValueForSurface(PerioMeasureX measure, PerioSurf surface, int value)
		{
			switch (surface)
			{
				case PerioSurf.B:
					measure.Bvalue = value;
					break;

				case PerioSurf.DB:
					measure.DBvalue = value;
					break;

				case PerioSurf.DL:
					measure.DLvalue = value;
					break;

				case PerioSurf.MB:
					measure.MBvalue = value;
					break;

				case PerioSurf.ML:
					measure.MLvalue = value;
					break;

				case PerioSurf.L:
					measure.Lvalue = value;
					break;
			}
		}

		/// <summary>
		/// Mobility checks only the tooth value. Other sequences check the six surfaces in turn and
		/// stop at the first red one.
		/// </summary>
		public bool HasAnyRedValue(PerioSequenceType sequenceType)
		{
			if (sequenceType == PerioSequenceType.Mobility)
			{
				return IsValueRed(this.ListMeasurementsForTooth, PerioSurf.None, sequenceType);
			}
			return IsValueRed(this.ListMeasurementsForTooth, PerioSurf.DB, sequenceType)
			|| IsValueRed(this.ListMeasurementsForTooth, PerioSurf.B, sequenceType)
			|| IsValueRed(this.ListMeasurementsForTooth, PerioSurf.MB, sequenceType)
			|| IsValueRed(this.ListMeasurementsForTooth, PerioSurf.DL, sequenceType)
			|| IsValueRed(this.ListMeasurementsForTooth, PerioSurf.L, sequenceType)
			|| IsValueRed(this.ListMeasurementsForTooth, PerioSurf.ML, sequenceType);
		}

		public void SetCurrentSurfaceValue(string value)
		{
			SetSurfaceValue(this.SurfaceCur, this.SequenceCur, value);
		}

		/// <summary>
		/// Uses the first row for the sequence and creates one with its fields at -1 if none
		/// exists. An empty string clears the slot to -1, and any other text goes through
		/// int.Parse, which throws on non-numeric input.
		/// </summary>
		private void SetSurfaceValue(PerioSurf surf, PerioSequenceType sequenceType, string value)
		{
			PerioMeasureX measure = this.ListMeasurementsForTooth.FirstOrDefault(x => x.SequenceType == sequenceType);
			if (measure == null)
			{
				measure = new PerioMeasureX(this.ExamCur.PerioExamNum, sequenceType, this.ToothNum, -1, -1, -1, -1, -1, -1, -1);
				this.ListMeasurementsForTooth.Add(measure);
			}
			// Mobility stores its value in ToothValue and ignores surf.
			if (sequenceType == PerioSequenceType.Mobility)
			{
				if (string.IsNullOrEmpty(value))
				{
					measure.ToothValue = -1;
				}
				else
				{
					measure.ToothValue = int.Parse(value);
				}
			}
			else
			{
				if (string.IsNullOrEmpty(value))
				{
					SetValueForSurface(measure, surf, -1);
				}
				else
				{
					// A recession entry of "3+" is stored as 103; GetSurfaceValue turns any value
					// of 100 or more back into the "+" form.
					if (sequenceType == PerioSequenceType.RecessionGM && value.EndsWith("+"))
					{
						value = (100 + int.Parse(value.TrimEnd('+'))).ToString();
					}
					SetValueForSurface(measure, surf, int.Parse(value));
				}
			}

			// A row whose seven fields are all -1 is dropped, so clearing the last value leaves no
			// blank row behind.
			if (IsMeasurementEmpty(measure))
			{
				this.ListMeasurementsForTooth.Remove(measure);
			}
			// The list was changed in place, so the change is raised by hand.
			RaisePropertyChanged(() => this.ListMeasurementsForTooth); //force the source to update, so that it can update it's red flag values
		}
		
		public void SetBleedingFlag(BleedingFlags blood,PerioDirection direction)
		{
			// Bleeding marks are recorded only while the probing sequence is active; otherwise the
			// call returns without changing anything.
			if(SequenceCur!=PerioSequenceType.Probing) {
				return;
			}
			PerioSurf surf=GetSurfaceForDirection(ToothNum,direction);
			PerioMeasureX measure= this.ListMeasurementsForTooth.FirstOrDefault(x => x.SequenceType == PerioSequenceType.BleedingBoP);
			if(measure==null) {
				measure=new PerioMeasureX(ExamCur.PerioExamNum,PerioSequenceType.BleedingBoP,ToothNum,-1,-1,-1,-1,-1,-1,-1);
				ListMeasurementsForTooth.Add(measure);
			}
			int val=GetValueForSurface(measure,surf);
			// A -1 slot means no flags. XOR toggles the given flag, so applying the same flag
			// twice brings the slot back to None, which is stored as -1.
			BleedingFlags flags=val<0 ? BleedingFlags.None : (BleedingFlags)val;
			flags^=blood;
			SetValueForSurface(measure,surf,flags==BleedingFlags.None? -1 : (int)flags );
			if(IsMeasurementEmpty(measure)) {
				ListMeasurementsForTooth.Remove(measure);
			}
			RaisePropertyChanged(() => this.ListMeasurementsForTooth); // force update
			
		}
		
		private static int GetValueForSurface(PerioMeasureX measure, PerioSurf surface)
		{
			int ret = -1; //Return -1 if PerioSurface is None
			switch (surface)
			{
				case PerioSurf.B:
					ret = measure.Bvalue;
					break;

				case PerioSurf.DB:
					ret = measure.DBvalue;
					break;

				case PerioSurf.DL:
					ret = measure.DLvalue;
					break;

				case PerioSurf.MB:
					ret = measure.MBvalue;
					break;

				case PerioSurf.ML:
					ret = measure.MLvalue;
					break;

				case PerioSurf.L:
					ret = measure.Lvalue;
					break;

				// None reads ToothValue, and IsValueRed and HasAnyRedValue rely on this when they
				// pass PerioSurf.None for Mobility.
				case PerioSurf.None:
					ret = measure.ToothValue;
					break;
			}
			return ret;
		}

		private static bool IsMeasurementEmpty(PerioMeasureX measurement)
		{
			// -1 is the empty marker for each field, and a row counts as empty only when all seven
			// fields are -1.
			return measurement.ToothValue == -1
				&& measurement.DBvalue == -1
				&& measurement.Bvalue == -1
				&& measurement.MBvalue == -1
				&& measurement.DLvalue == -1
				&& measurement.Lvalue == -1
				&& measurement.MLvalue == -1;
		}

		/// <summary>
		/// Returns false for null or empty input, for anything other than exactly two '|'-separated
		/// parts, or when either part fails a case-insensitive enum parse; "Probing|TopLeft" yields
		/// Probing and TopLeft.
		/// </summary>
		public static bool TryGetSequenceAndDirection(string input, out PerioSequenceType sequence, out PerioDirection direction)
		{
			sequence = PerioSequenceType.Probing;
			direction = PerioDirection.None;
			if (string.IsNullOrEmpty(input))
			{
				return false;
			}
			string[] inputList = input.Split('|');
			if (inputList.Length != 2)
			{
				return false;
			}
			if (!Enum.TryParse(inputList[0], true, out sequence))
			{
				return false;
			}
			if (!Enum.TryParse(inputList[1], true, out direction))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Uses the same two-part format as TryGetSequenceAndDirection, with the direction first
		/// and the bleeding flag name second.
		/// </summary>
		public static bool TryGetDirectionAndBleeding(string input, out PerioDirection direction, out BleedingFlags flag )
		{
			direction = PerioDirection.None;
			flag= BleedingFlags.None;
			if (string.IsNullOrEmpty(input))
			{
				return false;
			}
			string[] inputList = input.Split('|');
			if (inputList.Length != 2)
			{
				return false;
			}
			if (!Enum.TryParse(inputList[0], true, out direction))
			{
				return false;
			}
			if (!Enum.TryParse(inputList[1], true, out flag))
			{
				return false;
			}
			return true;
		}
		
		

		/// <summary>
		/// Returns "" when no value is recorded. AttachmentLevel is computed rather than stored, as
		/// probing plus recession, with a "+" recession counted as negative: probing 5 and
		/// recession 2 give "7", while probing 5 and recession "3+" give "2". If either value is
		/// blank, the result is blank.
		/// </summary>
		public static string GetSurfaceValue(List<PerioMeasureX> listMeasurements, PerioSurf surf, PerioSequenceType sequenceType)
		{
			
			if(sequenceType==PerioSequenceType.AttachmentLevel) {
				string storedDepthVal=GetSurfaceValue(listMeasurements,surf,PerioSequenceType.Probing);
				string storedGingVal=GetSurfaceValue(listMeasurements,surf,PerioSequenceType.RecessionGM);
				if(string.IsNullOrEmpty(storedDepthVal) || string.IsNullOrEmpty(storedGingVal)) {
					return "";
				}
				int depthVal=int.Parse(storedDepthVal);
				int gingVal=storedGingVal.EndsWith("+") ? -int.Parse(storedGingVal.TrimEnd('+')) : int.Parse(storedGingVal);
				int cacheVal=depthVal+gingVal;
				return cacheVal.ToString();
				
			}
			PerioMeasureX measure= listMeasurements.FirstOrDefault(x => x.SequenceType == sequenceType);
			if (measure==null) { return ""; }
			// Mobility ignores surf and reads the per-tooth value.
			if (sequenceType==PerioSequenceType.Mobility) {
				if (measure.ToothValue < 0) { return ""; }
				return measure.ToothValue.ToString();
			}
			int val = GetValueForSurface(measure, surf);
			if (val < 0) { return ""; }
			// A stored 103 is shown as "3+".
			if (sequenceType == PerioSequenceType.RecessionGM && val >= 100)
			{
				return (val -= 100).ToString() + "+";
			}
			return val.ToString();
		}

		public static bool HasBleedingFlag(List<PerioMeasureX> listMeasurements,BleedingFlags flag,PerioSurf surface)
		{
			PerioMeasureX measure=listMeasurements.FirstOrDefault(x => x.SequenceType == PerioSequenceType.BleedingBoP);
			if(measure==null) {
				return false;
			}
			int val=GetValueForSurface(measure,surface);
			// A negative slot is treated as 0, and the result is true only when every bit of flag
			// is set.
			return ((val<0 ? 0 : val)&(int)flag)==(int)flag;
		}
		
		/// <summary>
		/// Returns false when nothing is recorded. Thresholds come from MobileCacheX, and most
		/// sequences are red at or above theirs.
		/// </summary>
		public static bool IsValueRed(List<PerioMeasureX> listMeasurements, PerioSurf surface, PerioSequenceType sequence)
		{
			if (sequence == PerioSequenceType.AttachmentLevel) {//depth + gm
				string val=GetSurfaceValue(listMeasurements,surface,PerioSequenceType.AttachmentLevel);
				if(string.IsNullOrEmpty(val)) {
					return false;
				}
				return int.Parse(val) >= Injection.ResolveCache<MobileCacheX>().PerioRedCal;
			}
			PerioMeasureX measure= listMeasurements.FirstOrDefault(x => x.SequenceType == sequence);
			if(measure==null){
				return false;
			}
			int val1=GetValueForSurface(measure,surface);
			if(val1==-1) {
				return false;
			}
			switch (sequence) {
				case PerioSequenceType.Mobility: //Tooth mobility doesn't have a surface.
					return val1 >= Injection.ResolveCache<MobileCacheX>().PerioRedMobility;
				case PerioSequenceType.Probing:
					return val1 >= Injection.ResolveCache<MobileCacheX>().PerioRedProbe;

				// HidenBIF is red at or below PerioRedMGJ, the opposite direction from the other
				// sequences.
				case PerioSequenceType.HidenBIF:
					return val1 <= Injection.ResolveCache<MobileCacheX>().PerioRedMGJ;

				case PerioSequenceType.RecessionGM:
					// Recession values in the "+" form (100 and above) are never red.
					if (val1 >= 100)
					{
						return false;
					}
					return val1 >= Injection.ResolveCache<MobileCacheX>().PerioRedGing;

				case PerioSequenceType.Furcation:
					return val1 >= Injection.ResolveCache<MobileCacheX>().PerioRedFurc;
				// Sequences with no threshold here, such as Skip and BleedingBoP, throw.
				default:
					throw new ApplicationException("Passed in an invalid sequence: " + sequence.ToString() + " to IsValueRed.");
			}
		}

		/// <summary>
		/// The top and bottom rows switch between buccal and lingual surfaces depending on
		/// IsToothMandible, and left and right switch between mesial and distal past tooth 8
		/// (non-mandibular) or tooth 24 (mandibular). For example, TopLeft gives DB for
		/// non-mandibular tooth 3 and MB for tooth 12; for a mandibular tooth above 24 it gives DL,
		/// and for other mandibular teeth ML.
		/// </summary>
		public static PerioSurf GetSurfaceForDirection(int toothNum, PerioDirection direction)
		{
			if (direction == PerioDirection.None)
			{
				return PerioSurf.None;//Takes precedence over toothnum.
			}
			if (ToothL.IsToothMandible(toothNum))
			{
				switch (direction)
				{
					case PerioDirection.TopLeft:
						if (toothNum > 24)
						{
							return PerioSurf.DL;
						}
						return PerioSurf.ML;
					case PerioDirection.TopCenter:
						return PerioSurf.L;
					case PerioDirection.TopRight:
						if (toothNum > 24)
						{
							return PerioSurf.ML;
						}
						return PerioSurf.DL;
					case PerioDirection.BottomLeft:
						if (toothNum > 24)
						{
							return PerioSurf.DB;
						}
						return PerioSurf.MB;
					case PerioDirection.BottomCenter:
						return PerioSurf.B;
					case PerioDirection.BottomRight:
						if (toothNum > 24)
						{
							return PerioSurf.MB;
						}
						return PerioSurf.DB;
				}
			}
			else
			{
				switch (direction)
				{
					case PerioDirection.TopLeft:
						if (toothNum > 8)
						{
							return PerioSurf.MB;
						}
						return PerioSurf.DB;
					case PerioDirection.TopCenter:
						return PerioSurf.B;
					case PerioDirection.TopRight:
						if (toothNum > 8)
						{
							return PerioSurf.DB;
						}
						return PerioSurf.MB;
					case PerioDirection.BottomLeft:
						if (toothNum > 8)
						{
							return PerioSurf.ML;
						}
						return PerioSurf.DL;
					case PerioDirection.BottomCenter:
						return PerioSurf.L;
					case PerioDirection.BottomRight:
						if (toothNum > 8)
						{
							return PerioSurf.DL;
						}
						return PerioSurf.ML;
				}
			}
			// Reached only for directions outside the six handled above.
			throw new ApplicationException("Invalid input. ToothNum: " + toothNum.ToString() + ". Direction: " + direction.ToString());
		}

		/// <summary>
		/// The inverse of GetSurfaceForDirection for the six surfaces; for example, DB on
		/// non-mandibular tooth 3 returns TopLeft, and None maps to None.
		/// </summary>
		public static PerioDirection GetDirectionForSurface(int toothNum, PerioSurf surface)
		{
			if (surface == PerioSurf.None)
			{
				return PerioDirection.None;
			}
			if (ToothL.IsToothMandible(toothNum))
			{
				switch (surface)
				{
					case PerioSurf.DB:
						if (toothNum > 24)
						{
							return PerioDirection.BottomLeft;
						}
						return PerioDirection.BottomRight;
					case PerioSurf.B:
						return PerioDirection.BottomCenter;
					case PerioSurf.MB:
						if (toothNum > 24)
						{
							return PerioDirection.BottomRight;
						}
						return PerioDirection.BottomLeft;
					case PerioSurf.DL:
						if (toothNum > 24)
						{
							return PerioDirection.TopLeft;
						}
						return PerioDirection.TopRight;
					case PerioSurf.L:
						return PerioDirection.TopCenter;
					case PerioSurf.ML:
						if (toothNum > 24)
						{
							return PerioDirection.TopRight;
						}
						return PerioDirection.TopLeft;
				}
			}
			else
			{
				switch (surface)
				{
					case PerioSurf.DB:
						if (toothNum > 8)
						{
							return PerioDirection.TopRight;
						}
						return PerioDirection.TopLeft;
					case PerioSurf.B:
						return PerioDirection.TopCenter;
					case PerioSurf.MB:
						if (toothNum > 8)
						{
							return PerioDirection.TopLeft;
						}
						return PerioDirection.TopRight;
					case PerioSurf.DL:
						if (toothNum > 8)
						{
							return PerioDirection.BottomRight;
						}
						return PerioDirection.BottomLeft;
					case PerioSurf.L:
						return PerioDirection.BottomCenter;
					case PerioSurf.ML:
						if (toothNum > 8)
						{
							return PerioDirection.BottomLeft;
						}
						return PerioDirection.BottomRight;
				}
			}
			// Reached only for surfaces outside the six handled above.
			throw new ApplicationException("Invalid input. ToothNum: " + toothNum.ToString() + ". Surface: " + surface.ToString());
		}

		#endregion
	}
}
