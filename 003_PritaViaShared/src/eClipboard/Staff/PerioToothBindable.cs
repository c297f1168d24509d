using PritaVia.Base;
using PritaVia.Shared;
using WeldaNex;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
    public partial class PerioToothBindable : PritaVia.Base.ExtendedBindableObject {
        ///<summary>The parameters passed are isUpper, autoSetDirection. If autoSetDirection is true we set the tooth direction values to  be to the labial side of the selected cell. If it is false we set them to the left by default.</summary>
        Action<bool, bool> _onSurfaceSideChanged = null;
        public Color CellBackgroundColor => IsSelected ? _selectedColor : (IsTreatedAsSkipped ? Color.Gray : _backGroundColor);
        public Color SelectedToothBarColor => IsSelected ? _selectedColor : Color.White;
        public bool IsToothMandible => ToothL.IsToothMandible(ToothNum);
        [ODBindableProperty(nameof(CellBackgroundColor))]
        public bool IsTreatedAsSkipped => IsToothSkipped || (IsImplant && PritaVia.Base.Injection.ResolveCache<MobileCacheX>().PerioImplantsNotMissing == false);
        [ODBindableProperty(nameof(IsTreatedAsSkipped))]
        public bool IsImplant { get => GetBindableProperty(() => IsImplant); set => SetBindableProperty(() => IsImplant, value); }
        [ODBindableProperty(nameof(IsTreatedAsSkipped))]
        public bool IsToothSkipped {
            // Skipped status is not stored in a field. It is read from whether a SkipTooth measure
            // with ToothValue 1 is in the list.
            get => ListMeasurementsForTooth.Any(x => x.SequenceType == PerioSequenceType.SkipTooth && x.ToothValue == 1);
            set {
                // Setting the current value again does nothing, so no duplicate SkipTooth row is
                // added and no extra change is raised.
                if (value == IsToothSkipped) return;
                if (value) {
                    // The -1 values mark every surface as unset, so only ToothValue 1 carries the
                    // skip.
                    ListMeasurementsForTooth.Add(new PerioMeasureX(ExamCur.PerioExamNum, PerioSequenceType.SkipTooth, ToothNum, 1, -1, -1, -1, -1, -1, -1));
                }
                else {
                    // The loop walks backward so that RemoveAt does not shift items still to be
                    // checked. It also removes every SkipTooth entry, including duplicates.
                    for (int i = ListMeasurementsForTooth.Count - 1; i >= 0; i--)
                        if (ListMeasurementsForTooth[i].SequenceType == PerioSequenceType.SkipTooth)
                            ListMeasurementsForTooth.RemoveAt(i);
                }
                RaisePropertyChanged(() => IsToothSkipped);
            }
        }
        [ODBindableProperty(nameof(IsToothMandible))]
        public int ToothNum { get => GetBindableProperty(() => ToothNum); set => SetBindableProperty(() => ToothNum, value); }
        [ODBindableProperty(nameof(CellBackgroundColor), nameof(SelectedToothBarColor))]
        public bool IsSelected { get => GetBindableProperty(() => IsSelected); set => SetBindableProperty(() => IsSelected, value); }

        [ODBindableProperty(nameof(IsToothSkipped))]
        ///<summary>The Measurements of a single tooth for different surfaces, sequenceTypes, and bleeding values. This list should never be null, and should be updated whenever a user modifies a value. It is updated every time the the navigation pops back on PerioExamChoiceGridPage and PerioExamChoiceChartPage</summary>
        public List<PerioMeasureX> ListMeasurementsForTooth { get => GetBindableProperty(() => ListMeasurementsForTooth, new List<RenneRen.PerioMeasureX>()); set => SetBindableProperty(() => ListMeasurementsForTooth, value); }
        public PerioSequenceType SequenceCur { get => GetBindableProperty(() => SequenceCur, PerioSequenceType.Probing); set => SetBindableProperty(() => SequenceCur, value); }
        public PerioSurf SurfaceCur { get => GetBindableProperty(() => SurfaceCur, PerioSurf.DistalFacial); set => SetBindableProperty(() => SurfaceCur, value); }
        public PerioExamX ExamCur { get => GetBindableProperty(() => ExamCur, null); set => SetBindableProperty(() => ExamCur, value); }
        public PerioToothBindable(int toothNum, bool isImplant, PerioExamX exam, List<PerioMeasureX> listMeasurementsCur, IAsyncCommand<PerioToothBindable> onToothSelected, Action<bool, bool> onSurfaceSideChanged) {
            ToothNum = toothNum;
            IsImplant = isImplant;
            ExamCur = exam;
            ListMeasurementsForTooth = listMeasurementsCur;
            OnToothSelectedCommand = onToothSelected;
            _onSurfaceSideChanged = onSurfaceSideChanged;
            var dic = new PritaViaResourceDictionary();
            _backGroundColor = dic.GetObjectFromDictionary<Color>("colorPageBackground");
            _selectedColor = dic.GetObjectFromDictionary<Color>("colorSecondary");
        }
        ///<summary>This function is passed into the constructor, and it will be fired off when a tooth has been selected for the first time, so any surface value will set the tooth to "Selected". The purpose of this is to participate in the currently selected sequence/surface/bleeding level. So basically the perio exam can only have one selected surface at a time.</summary>
        public IAsyncCommand<PerioToothBindable> OnToothSelectedCommand { get; }
        ///<summary>The input will be one of the following values: 
        ///Probing|TopLeft
        ///Probing|BottomLeft
        ///Probing|TopCenter
        ///Probing|BottomCenter
        ///Probing|TopRight
        ///Probing|BottomRight
        ///Recession|TopLeft
        ///Recession|BottomLeft
        ///Recession|TopCenter
        ///Recession|BottomCenter
        ///Recession|TopRight
        ///Recession|BottomRight</summary>
        public IAsyncCommand<string> CellTappedCommand => SetCommandReentranceBlockAsync(() => CellTappedCommand, async (string input) => {
            // Bad input throws instead of being ignored. Cell bindings must pass
            // "Sequence|Direction" text.
            if (!TryGetSequenceAndDirection(input, out PerioSequenceType sequence, out PerioDirection surface)) throw new ApplicationException("Unable to parse input: " + input + " in CellTappedCommand in PerioToothBindable.");
            // The tapped screen position is turned into a surface first, because which surface
            // sits under a position depends on the tooth's arch and side.
            await SetSelectedCell(sequence, GetSurfaceForDirection(ToothNum, surface), true);
        });
        ///<summary>This will set the current sequence/surface "valueCur" (which is actually an index into the measureList, not the value that is set on a measure) to that sequence/surface. This will also call onToothSelected/ViewModelParticipating, if the value was not already selected (if this tooth isn't already the selected tooth).
        ///sequence could be 
        ///Mobility 
        ///Furcation 
        ///BFF 
        ///Probing 
        ///MBD 
        ///Recession 
        ///IncorrectSides
        ///surface could be
        ///Facial
        ///DistalFacial
        ///MesialFacial
        ///Lingual
        ///MesialLingual
        ///DistalLingual</summary>
        public async Task SetSelectedCell(PerioSequenceType sequence, PerioSurf surface, bool doSetSelectedTooth = true, bool surfaceSideToothOveride = false, bool autoSetDirection = true) {
            // The selection command runs only when this tooth is not already selected, so
            // re-tapping within the same tooth does not fire it again.
            if (!IsSelected && OnToothSelectedCommand != null && doSetSelectedTooth) await OnToothSelectedCommand.ExecuteAsync(this);
            //Store the values befor we set the tooth to be selected, we do this bc after we need to check if the values have changed, and if they have then update the tooth direction selector.
            bool isFrontPrevious = (IsToothMandible && !IsFrontalSurface) || (!IsToothMandible && IsFrontalSurface);
            // Mobility is always stored on the whole-tooth value. For other sequences, the
            // whole-tooth surface is swapped for the surface under TopLeft so that a real surface
            // gets selected.
            if (sequence == PerioSequenceType.Mobility) surface = PerioSurf.Facial_global;
            else if (surface == PerioSurf.Facial_global) surface = GetSurfaceForDirection(ToothNum, PerioDirection.TopLeft);
            SurfaceCur = surface;
            SequenceCur = sequence;
            RaisePropertyChanged(() => IsSelected);
            RaisePropertyChanged(() => SelectedToothBarColor);
            //This checks if the surface side changed, due to button being clicked, voice command, or this tooth was selected.
            bool isFrontThis = (IsToothMandible && !IsFrontalSurface) || (!IsToothMandible && IsFrontalSurface);
            //This will only be false if we are drawing the cells, because we don't want to change the current selected direction, which would only be done if we want to set the sides in Tools | Setup.
            if (surfaceSideToothOveride || isFrontPrevious != isFrontThis) _onSurfaceSideChanged?.Invoke(isFrontThis, autoSetDirection);
        }
        private void SetValueForSurface(PerioMeasureX measure, PerioSurf surface, int value) {
            switch (surface) {
                case PerioSurf.Facial:
                    measure.Bvalue = value;
                    break;
                case PerioSurf.DistalFacial:
                    measure.DBvalue = value;
                    break;
                case PerioSurf.DistalLingual:
                    measure.DLvalue = value;
                    break;
                case PerioSurf.MesialFacial:
                    measure.MBvalue = value;
                    break;
                case PerioSurf.MesialLingual:
                    measure.MLvalue = value;
                    break;
                case PerioSurf.Lingual:
                    measure.Lvalue = value;
                    break;
            }
        }
        public bool HasAnyRedValue(PerioSequenceType sequenceType) {
            // Mobility has only the whole-tooth value, so only that value is checked. Other
            // sequences check all six surfaces.
            if (sequenceType == PerioSequenceType.Mobility) return IsValueRed(ListMeasurementsForTooth, PerioSurf.Facial_global, sequenceType);
            return IsValueRed(ListMeasurementsForTooth, PerioSurf.DistalFacial, sequenceType) || IsValueRed(ListMeasurementsForTooth, PerioSurf.Facial, sequenceType)
                || IsValueRed(ListMeasurementsForTooth, PerioSurf.MesialFacial, sequenceType) || IsValueRed(ListMeasurementsForTooth, PerioSurf.DistalLingual, sequenceType)
                || IsValueRed(ListMeasurementsForTooth, PerioSurf.Lingual, sequenceType) || IsValueRed(ListMeasurementsForTooth, PerioSurf.MesialLingual, sequenceType);
        }
        public void SetCurrentSurfaceValue(string value) => SetSurfaceValue(SurfaceCur, SequenceCur, value);
        ///<summary>NOTE: Pathological sequenceType not supported as this is a "Pathological SequenceType" versus a "Bleeding SurfaceType".</summary>
        private void SetSurfaceValue(PerioSurf surf, PerioSequenceType sequenceType, string value) {
            //Find measure for tooth and sequenceType. If it doesn't exist, create it.
            var measure = ListMeasurementsForTooth.FirstOrDefault(x => x.SequenceType == sequenceType);
            if (measure == null) {
                // A new measure starts with all seven values at -1. Only the tapped surface is
                // then filled in.
                measure = new RenneRen.PerioMeasureX(ExamCur.PerioExamNum, sequenceType, ToothNum, -1, -1, -1, -1, -1, -1, -1);
                ListMeasurementsForTooth.Add(measure);
            }
            //Set value. Will set all surface values if sequenceType = Mobility.
            if (sequenceType == PerioSequenceType.Mobility) {
                //Special case for implants. No determining factor for "missing/skipped" vs "not missing". Just mobility.
                if (string.IsNullOrEmpty(value)) measure.ToothValue = -1;
                else measure.ToothValue = int.Parse(value);
            }
            else {
                //The value of the cell that has been clicked. Could be Greater Than 100, in which case we will be showing a "+" on the cell.
                if (string.IsNullOrEmpty(value)) SetValueForSurface(measure, surf, -1);
                else {
                    //We need to add 100 if it was gingival margin.
                    if (sequenceType == PerioSequenceType.GingalMargin) {
                        // A trailing "+" is stored as value plus 100, so "3+" is saved as 103.
                        // GetSurfaceValue reverses this, and IsValueRed never flags a stored value
                        // of 100 or more.
                        if (value.EndsWith("+")) value = (100 + int.Parse(value.TrimEnd('+'))).ToString();
                    }
                    // Text that is neither empty nor a number, or a "+" on any sequence other than
                    // gingival margin, makes int.Parse throw.
                    SetValueForSurface(measure, surf, int.Parse(value));
                }
            }
            //We want to remove the measure if it is empty.
            if (IsMeasurementEmpty(measure)) ListMeasurementsForTooth.Remove(measure);
            // This is raised even when nothing else changed, so that colors and skipped status
            // bound to the list refresh.
            RaisePropertyChanged(() => ListMeasurementsForTooth);
        }
        public void SetBleedingFlag(BleedingFlags blood, PerioDirection direction) {
            // Bleeding marks are only taken while the probing sequence is current. In any other
            // sequence the call does nothing.
            if (SequenceCur != PerioSequenceType.Probing) return;
            //So the will directionSelected-thus current surface, that will be used to set the flag.
            PerioSurf surface = GetSurfaceForDirection(ToothNum, direction);
            PerioMeasureX measure = ListMeasurementsForTooth.FirstOrDefault(x => x.SequenceType == PerioSequenceType.Bleeding);
            if (measure == null) {
                measure = new PerioMeasureX(ExamCur.PerioExamNum, PerioSequenceType.Bleeding, ToothNum, -1, -1, -1, -1, -1, -1, -1);
                ListMeasurementsForTooth.Add(measure);
            }
            int val = GetValueForSurface(measure, surface);
            // A stored -1 means no flags are set. Treating it as 0 lets the XOR below start from
            // an empty set.
            BleedingFlags cur = (BleedingFlags)(val < 0 ? 0 : val);
            // XOR toggles the tapped flag, so tapping the same flag twice clears it. The other
            // flags already on that surface are left as they were.
            cur ^= blood;
            // When the last flag is cleared, the surface goes back to -1 so that
            // IsMeasurementEmpty can drop the whole bleeding row.
            SetValueForSurface(measure, surface, cur == 0 ? -1 : (int)cur);
            if (IsMeasurementEmpty(measure)) ListMeasurementsForTooth.Remove(measure);
            RaisePropertyChanged(() => ListMeasurementsForTooth);
        }
        private static int GetValueForSurface(PerioMeasureX measure, PerioSurf surface) {
            int value = -1;
            switch (surface) {
                case PerioSurf.Facial:
                    value = measure.Bvalue;
                    break;
                case PerioSurf.DistalFacial:
                    value = measure.DBvalue;
                    break;
                case PerioSurf.DistalLingual:
                    value = measure.DLvalue;
                    break;
                case PerioSurf.MesialFacial:
                    value = measure.MBvalue;
                    break;
                case PerioSurf.MesialLingual:
                    value = measure.MLvalue;
                    break;
                case PerioSurf.Lingual:
                    value = measure.Lvalue;
                    break;
                case PerioSurf.Facial_global://This is the tooth mobility value
                    value = measure.ToothValue;
                    break;
            }
            return value;
        }
        /// <summary>
        /// Empty means all seven values are -1. Any other negative keeps the row.
        /// </summary>
        private static bool IsMeasurementEmpty(PerioMeasureX measurement) { return measurement.ToothValue == -1 && measurement.DBvalue == -1 && measurement.Bvalue == -1 && measurement.MBvalue == -1 && measurement.DLvalue == -1 && measurement.Lvalue == -1 && measurement.MLvalue == -1; }
        public static bool TryGetSequenceAndDirection(string input, out PerioSequenceType sequence, out PerioDirection direction) {
            sequence = PerioSequenceType.Probing;
            direction = PerioDirection.None;
            if (String.IsNullOrEmpty(input)) return false;
            var split = input.Split(new char[] { '|' });
            // Input must hold exactly one "|". Both parts are parsed case-insensitively.
            if (split.Length != 2) return false;
            if (!Enum.TryParse(split[0], true, out sequence)) return false;
            if (!Enum.TryParse(split[1], true, out direction)) return false;
            return true;
        }
        public static bool TryGetDirectionAndBleeding(string input, out PerioDirection direction, out BleedingFlags flag) {
            direction = PerioDirection.None;
            flag = BleedingFlags.None;
            if (String.IsNullOrEmpty(input)) return false;
            var split = input.Split(new char[] { '|' });
            if (split.Length != 2) return false;
            if (!Enum.TryParse(split[0], true, out direction)) return false;
            if (!Enum.TryParse(split[1], true, out flag)) return false;
            return true;
        }
        public static string GetSurfaceValue(List<PerioMeasureX> listMeasurements, PerioSurf surf, PerioSequenceType sequenceType) {
            //The value of the cell that has been clicked. Could be Greater Than 100, in which case we will be showing a "+" on the cell.
            if (sequenceType == PerioSequenceType.SumAll) {
                string probValue = GetSurfaceValue(listMeasurements, surf, PerioSequenceType.Probing);
                string recessionValue = GetSurfaceValue(listMeasurements, surf, PerioSequenceType.GingalMargin);
                // The sum is blank unless both probing and gingival margin have a value on this
                // surface.
                if (string.IsNullOrEmpty(probValue) || string.IsNullOrEmpty(recessionValue)) return "";
                int prob = int.Parse(probValue);
                // Gingival margin text ending in "+" is the stored value minus 100 and counts as
                // negative here. For example, probing "4" with margin "2+" gives 4 + (-2) = 2,
                // while margin "2" gives 6.
                int recession = recessionValue.EndsWith("+")? -int.Parse(recessionValue.TrimEnd('+')): int.Parse(recessionValue);
                return (prob + recession).ToString();
            }
            //Find measure for tooth and sequenceType. If it doesn't exist, return empty.
            var measure = listMeasurements.FirstOrDefault(x => x.SequenceType == sequenceType);
            if (measure == null) return "";
            if (sequenceType == PerioSequenceType.Mobility) {//mobility, which will just use global surf (0)
                if (measure.ToothValue < 0) return "";
                else return measure.ToothValue.ToString();
            }
            else {
                int val = GetValueForSurface(measure, surf);
                if (val < 0) return "";
                else if (sequenceType == PerioSequenceType.GingalMargin && val > 100) { //If it was greater than 100 then we subtract 100 and then show the value in red.
                    return ((val -= 100) + "+");
                }
                else return val.ToString();
            }
        }
        public static bool HasBleedingFlag(List<PerioMeasureX> listMeasurements, BleedingFlags flag, PerioSurf surface) {
            //Find measure for tooth and sequenceType. If it doesn't exist, return false.
            var measure = listMeasurements.FirstOrDefault(x => x.SequenceType == PerioSequenceType.Bleeding);
            if (measure == null) return false;
            int val = GetValueForSurface(measure, surface);
            BleedingFlags cur = (BleedingFlags)(val < 0 ? 0 : val);
            // The check is true only if every bit in the given flag is set, so passing a combined
            // flag needs all of its parts.
            return (cur & flag) == flag;
        }
        public static bool IsValueRed(List<PerioMeasureX> listMeasurements, PerioSurf surface, PerioSequenceType sequence) {
            if (sequence == PerioSequenceType.SumAll) {
                string calValue = GetSurfaceValue(listMeasurements, surface, PerioSequenceType.SumAll);
                if (string.IsNullOrEmpty(calValue)) return false;
                return int.Parse(calValue) >= PritaVia.Base.Injection.ResolveCache<MobileCacheX>().PerioRedCal;
            }
            var measure = listMeasurements.FirstOrDefault(x => x.SequenceType == sequence);
            if (measure == null) return false;
            int val = GetValueForSurface(measure, surface);
            // Unset surfaces are never flagged. Only -1 counts as unset here, while display treats
            // any negative as blank.
            if (val == -1) return false;
            switch (sequence) {
                case PerioSequenceType.Mobility:
                    return val >= PritaVia.Base.Injection.ResolveCache<MobileCacheX>().PerioRedMobility;
                case PerioSequenceType.Probing:
                    return val >= PritaVia.Base.Injection.ResolveCache<MobileCacheX>().PerioRedProbe;
                case PerioSequenceType.MGJ:
                    // MGJ is flagged when the value is at or below the limit, the reverse of the
                    // other sequences.
                    return val <= PritaVia.Base.Injection.ResolveCache<MobileCacheX>().PerioRedMGJ;
                case PerioSequenceType.GingalMargin:
                    // Stored values of 100 and up are the "+" entries, which this check never
                    // treats as past the limit.
                    if (val >= 100) return false;
                    return val >= PritaVia.Base.Injection.ResolveCache<MobileCacheX>().PerioRedGing;
                case PerioSequenceType.Furcation:
                    return val >= PritaVia.Base.Injection.ResolveCache<MobileCacheX>().PerioRedFurc;
                default:
                    // Sequences without a practice limit, such as Bleeding, throw. HasAnyRedValue
                    // passes its sequence straight through.
                    throw new ApplicationException("Passed in an invalid sequence: " + sequence + " to IsValueRed.");
            }
        }
        ///<summary>This really only needs to be TopCenter-Q, Left(distal or Mesial)-W,Center-E,Right-R for Botom, or also for TopRight-Y,BottomRight-T or BottomLeft(MesialDistal)-A,or TopLeft-U. Because we count the centers of the chart to have already been readjusted to show Facial side. So we need one of sides that will represent the Center Tap, so it will be facial surface. And then we can use this method to determine the value that is current for that surface (from priliminary data attached to this tooth).</summary>
        public static PerioSurf GetSurfaceForDirection(int toothNum, PerioDirection direction) {
            // No direction maps to the whole-tooth value, which is used for mobility.
            if (direction == PerioDirection.None) return PerioSurf.Facial_global;//Global value.
            if (ToothL.IsToothMandible(toothNum)) {
                switch (direction) {
                    //Left is the Incisal side, so in this case the Tooth number is higher than 24, we will recieve a distal value
                    case PerioDirection.TopLeft: return toothNum <= 24 ? PerioSurf.MesialLingual : PerioSurf.DistalLingual;
                    case PerioDirection.TopCenter: return PerioSurf.Lingual;
                    //Right is the Gingiva side, so in this case the Tooth number is higher than 24, we will recieve a mesial value
                    case PerioDirection.TopRight: return toothNum <= 24 ? PerioSurf.DistalLingual : PerioSurf.MesialLingual;
                    //Left is the Incisal side so a resulting mesial or measilFacial
                    case PerioDirection.BottomLeft: return toothNum <= 24 ? PerioSurf.MesialFacial : PerioSurf.DistalFacial;
                    case PerioDirection.BottomCenter: return PerioSurf.Facial;
                    //Right is the Gingival side so a resultin distal or distalFacial
                    case PerioDirection.BottomRight: return toothNum <= 24 ? PerioSurf.DistalFacial : PerioSurf.MesialFacial;
                }
            }
            else {
                switch (direction) {
                    //Incisal
                    case PerioDirection.TopLeft: return toothNum <= 8 ? PerioSurf.DistalFacial : PerioSurf.MesialFacial;
                    case PerioDirection.TopCenter: return PerioSurf.Facial;
                    //Gingival
                    case PerioDirection.TopRight: return toothNum <= 8 ? PerioSurf.MesialFacial : PerioSurf.DistalFacial;
                    //Incisal
                    case PerioDirection.BottomLeft: return toothNum <= 8 ? PerioSurf.DistalLingual : PerioSurf.MesialLingual;
                    case PerioDirection.BottomCenter: return PerioSurf.Lingual;
                    //Gingival
                    case PerioDirection.BottomRight: return toothNum <= 8 ? PerioSurf.MesialLingual : PerioSurf.DistalLingual;
                }
            }
            // Tooth numbers or directions not covered above end here and throw.
            throw new ApplicationException("Invalid input. ToothNum: " + toothNum + ". Direction: " + direction);
        }
        ///<summary>This will be used when toggling a diff tooth, so the value of a tooth would not be represented by the same cell for a tooth on the correct side vs incorrect side. For the opposite of whatever GetSurfaceForDirection returns.</summary>
        public static PerioDirection GetDirectionForSurface(int toothNum, PerioSurf surface) {
            if (surface == PerioSurf.Facial_global) return PerioDirection.None;
            if (ToothL.IsToothMandible(toothNum)) {
                switch (surface) {
                    //Right is the Incisal side, so in this case the Tooth number is higher than 24, we will recieve a distal value
                    case PerioSurf.DistalFacial: return toothNum <= 24 ? PerioDirection.BottomRight : PerioDirection.BottomLeft;
                    case PerioSurf.Facial: return PerioDirection.BottomCenter;
                    //Left is the Gingiva side, so in this case the Tooth number is higher than 24, we will recieve a mesial value
                    case PerioSurf.MesialFacial: return toothNum <= 24 ? PerioDirection.BottomLeft : PerioDirection.BottomRight;
                    //Right is the Incisal side so a resulting mesial or measilFacial
                    case PerioSurf.DistalLingual: return toothNum <= 24 ? PerioDirection.TopRight : PerioDirection.TopLeft;
                    case PerioSurf.Lingual: return PerioDirection.TopCenter;
                    //Left is the Gingival side so a resultin distal or distalFacial
                    case PerioSurf.MesialLingual: return toothNum <= 24 ? PerioDirection.TopLeft : PerioDirection.TopRight;
                }
            }
            else {
                switch (surface) {
                    //Incisal
                    case PerioSurf.DistalFacial: return toothNum <= 8 ? PerioDirection.TopLeft : PerioDirection.TopRight;
                    case PerioSurf.Facial: return PerioDirection.TopCenter;
                    //Gingival
                    case PerioSurf.MesialFacial: return toothNum <= 8 ? PerioDirection.TopRight : PerioDirection.TopLeft;
                    //Incisal
                    case PerioSurf.DistalLingual: return toothNum <= 8 ? PerioDirection.BottomLeft : PerioDirection.BottomRight;
                    case PerioSurf.Lingual: return PerioDirection.BottomCenter;
                    //Gingival
                    case PerioSurf.MesialLingual: return toothNum <= 8 ? PerioDirection.BottomRight : PerioDirection.BottomLeft;
                }
            }
            // Surfaces not covered above, for a tooth other than Facial_global, throw.
            throw new ApplicationException("Invalid input. ToothNum: " + toothNum + ". Surface: " + surface);
        }
    }
}
