/*
 * Drives a perio charting screen: it builds 32 tooth bindables from one exam's measurements, keeps
 * one current tooth and cell, and writes keypad or voice entries into that cell before stepping
 * the cursor onward. GetNextToothAndDirection decides each step. It walks an arch's non-skipped
 * teeth by screen direction and, at an arch edge, turns to the other row or arch according to the
 * alternative-flow preference. Every change of tooth goes through SelectToothCommand, whose
 * private setter rebuilds the visible arch list and notifies the view. A background loop, tooth
 * skips and page pop all save measurements through a queue that keeps one running save and one
 * pending snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using PritaVia.Base;
using System.Drawing;
using Xamarin.Essentials;
using RenneRen;
using Rg.Plugins.Popup.Pages;
using System.Drawing.Drawing2D;
using PritaVia.Shared.eClipboard.Common;
using Color = System.Drawing.Color;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamPage(22, false, IsClinical = true)]
    public class PerioExamEditVM : ViewModelBase {

        /// <summary>
        /// Null-conditional access makes a missing patient or exam contribute an empty string
        /// instead of throwing. Patient and PerioExam name this property in their
        /// ODBindableProperty attributes because its value is built from them.
        /// </summary>
        public string Title {
            get {
                return Patient?.DisplayFirstName + " - " + PerioExam?.ExamDate.ToShortDateString();
            }
        }

        /// <summary>
        /// Recognizer used by the voice commands. It stays null until ActivateSpeech4 first starts
        /// listening, and it is fetched again from DependencyService on each start.
        /// </summary>
        ISpeechRecognitionDevice _speechRecognitionInst = null;
        /// <summary>
        /// Set by the view to play or stop its recording animation. Both are invoked with null
        /// checks, so leaving them unset only skips the animation.
        /// </summary>
        public Action AnimateRecordingStart = null;
        public Action AnimateRecordingStop = null;

        /// <summary>
        /// Each of the four chart colors is read from the def cache on every get by converting the
        /// stored ARGB value, so no copy is kept here. The attribute on this property names the
        /// other three colors.
        /// </summary>
        [ODBindableProperty(nameof(CalculusColor), nameof(BleedingColor), nameof(SuppurationColor))]
        public Color PlaqueColor {
            get {
                return Color.FromArgb(Injection.ResolveCache<DefCache>().MiscColorPerioPlaque.ItemColor);
            }
        }

        public Color CalculusColor {
            get {
                return Color.FromArgb(Injection.ResolveCache<DefCache>().MiscColorPerioCalculus.ItemColor);
            }
        }

        public Color BleedingColor {
            get {
                return Color.FromArgb(Injection.ResolveCache<DefCache>().MiscColorPerioBleeding.ItemColor);
            }
        }

        public Color SuppurationColor {
            get {
                return Color.FromArgb(Injection.ResolveCache<DefCache>().MiscColorPerioSuppuration.ItemColor);
            }
        }

        [ODBindableProperty(nameof(Title))]
        public PatientX Patient {
            get { return GetBindableProperty(() => Patient, null); }
            set { SetBindableProperty(() => Patient, value); }
        }

        [ODBindableProperty(nameof(Title))]
        public PerioExamX PerioExam {
            get { return GetBindableProperty(() => PerioExam, null); }
            set { SetBindableProperty(() => PerioExam, value); }
        }

        /// <summary>
        /// When true, one number press fills three cells in a row, except in the Mobility sequence;
        /// see NumberPressedCommand.
        /// </summary>
        public bool IsEnteringTriplets {
            get { return GetBindableProperty(() => IsEnteringTriplets, false); }
            set { SetBindableProperty(() => IsEnteringTriplets, value); }
        }

        /// <summary>
        /// Makes NumberPressedCommand write nonzero GingMargin entries with a trailing plus sign.
        /// </summary>
        public bool IsGingMargPositive {
            get { return GetBindableProperty(() => IsGingMargPositive, false); }
            set { SetBindableProperty(() => IsGingMargPositive, value); }
        }

        /// <summary>
        /// The screen side the cursor moves toward on a forward step. It starts true, ArrowTapped
        /// flips it, and SetDefaultDirection resets it after jumps, arch changes and edge turns.
        /// </summary>
        public bool IsDirectionLeft {
            get { return GetBindableProperty(() => IsDirectionLeft, true); }
            set { SetBindableProperty(() => IsDirectionLeft, value); }
        }

        /// <summary>
        /// When false, AdvanceSurface returns at once, so entries and backspace stay on the current
        /// cell.
        /// </summary>
        public bool DoChangeTeethAutoAdvance {
            get { return GetBindableProperty(() => DoChangeTeethAutoAdvance, true); }
            set { SetBindableProperty(() => DoChangeTeethAutoAdvance, value); }
        }

        /// <summary>
        /// Read from the preference cache on each get. It selects the alternative edge turns in
        /// GetNextToothAndDirection and the flipped mandible defaults in SetDefaultDirection.
        /// </summary>
        public bool IsAlternativeFlow {
            get {
                return PreferenceXamCache.Inst.UseAltPerioFlow;
            }
        }

        /// <summary>
        /// True while continuous listening is wanted. The speech callbacks check it to decide
        /// whether to restart recognition after each result.
        /// </summary>
        public bool IsVoiceControlActive {
            get { return GetBindableProperty(() => IsVoiceControlActive, false); }
            set { SetBindableProperty(() => IsVoiceControlActive, value); }
        }

        /// <summary>
        /// Shows the last recognized phrase; until the first result it holds a listening prompt.
        /// </summary>
        public string VoiceText {
            get { return GetBindableProperty(() => VoiceText, "Listening..."); }
            set { SetBindableProperty(() => VoiceText, value); }
        }

        /// <summary>
        /// A plain property, not bindable. It marks whether a recognition pass is running, and so
        /// decides whether ActivateSpeech4 starts or stops.
        /// </summary>
        public bool IsRecording { get; set; } = false;

        /// <summary>
        /// The setter is private and only SelectToothCommand assigns it.
        /// </summary>
        public PerioToothBindable ToothBindableCur {
            get { return GetBindableProperty(() => ToothBindableCur, null); }
            private set {
                // On the first assignment there is no previous tooth, so the new tooth's own arch
                // is used and no rebuild happens.
                var isMandiblePrev = ToothBindableCur?.IsToothMandible ?? value.IsToothMandible;
                SetBindableProperty(() => ToothBindableCur, value);
                // The visible list is replaced only when the arch changes. The new list includes
                // skipped teeth so the view can still show and select them.
                if(isMandiblePrev != value.IsToothMandible) {
                    var newToothBindables = new CustomObservableCollection<PerioToothBindable>();
                    GetPerioToothBindablesForSide(ListPerioToothBindables, ToothBindableCur.IsToothMandible, true).ForEach(x => newToothBindables.Add(x));
                    ListAvailableToothBindables = newToothBindables;
                }
                // The view callback runs on every assignment, including reselecting the same
                // tooth.
                OnToothCurSet?.Invoke(value);
            }
        }

        /// <summary>
        /// Holds all 32 teeth in tooth-number order. GetPerioToothBindablesForSide throws unless
        /// the list it receives has exactly 32 entries.
        /// </summary>
        public List<PerioToothBindable> ListPerioToothBindables {
            get { return GetBindableProperty(() => ListPerioToothBindables, null); }
            set { SetBindableProperty(() => ListPerioToothBindables, value); }
        }

        /// <summary>
        /// Holds the teeth of the arch that contains the current tooth, skipped ones included. It
        /// is swapped for a new collection each time the arch changes.
        /// </summary>
        public CustomObservableCollection<PerioToothBindable> ListAvailableToothBindables {
            get { return GetBindableProperty(() => ListAvailableToothBindables, null); }
            set { SetBindableProperty(() => ListAvailableToothBindables, value); }
        }

        /// <summary>
        /// Holds the non-mandible teeth in tooth-number order. GetPerioToothBindablesForSide
        /// returns this list or the bottom one, so their order defines which way left and right
        /// steps go.
        /// </summary>
        public List<PerioToothBindable> ListAvailableToothTopBindables {
            get { return GetBindableProperty(() => ListAvailableToothTopBindables, null); }
            set { SetBindableProperty(() => ListAvailableToothTopBindables, value); }
        }

        /// <summary>
        /// Holds the mandible teeth in reversed tooth-number order. A left step moves to a higher
        /// index here, just as in the top list.
        /// </summary>
        public List<PerioToothBindable> ListAvailableToothBottomBindables {
            get { return GetBindableProperty(() => ListAvailableToothBottomBindables, null); }
            set { SetBindableProperty(() => ListAvailableToothBottomBindables, value); }
        }

        /// <summary>
        /// The constructor assigns this only after requesting the first selection, so
        /// OnAppearingExt re-sends the current tooth when the page shows.
        /// </summary>
        public Action<object> OnToothCurSet = null;

        /// <summary>
        /// Only one save runs at a time. This field holds the running save and is cleared under
        /// _lockObjectSave when that save ends.
        /// </summary>
        private Task _saveTaskCur = null;

        /// <summary>
        /// Keeps only the newest waiting save, and a later request overwrites an earlier one. Each
        /// request carries a full snapshot of all measurements, so only the newest pending one
        /// matters.
        /// </summary>
        private Func<Task> _saveTaskNext = null;

        /// <summary>
        /// Guards both queue fields above, both when a save is queued and when a finished save
        /// hands over to the pending one.
        /// </summary>
        private AsyncLock _lockObjectSave = new AsyncLock();

        ISpeechRecognitionDevice _speechRecognition = Injection.Resolve<ISpeechRecognitionDevice>();

        PerioVoiceProcessor _voiceProcessor = new PerioVoiceProcessor();

        /// <summary>
        /// Milliseconds between background saves, one minute here. RunSave reads it at each wait,
        /// so a change applies from the next cycle.
        /// </summary>
        public int SaveDelayMS = 60000;

        /// <summary>
        /// Makes the completion prompt in AdvanceSurface appear at most once per view model.
        /// </summary>
        bool _hasBeenPromptedForGraphical = false;

        /// <summary>
        /// Set true at the end of the constructor and false on page pop. RunSave's loop tests it
        /// before each wait.
        /// </summary>
        private bool _shouldContinueSaving = false;

        /// <summary>
        /// Order matters here: the full list and the top and bottom lists must exist before the
        /// first SelectToothCommand, because selection and GetPerioToothBindablesForSide read them.
        /// </summary>
        public PerioExamEditVM(PatientX patient, PerioExamX exam, List<PerioMeasureX> listMeasurements, Action<object> onToothCurSet = null) {
            Patient = patient;
            PerioExam = exam;

            // The surface-changed callback ignores its first argument. It resets the default
            // direction only when the second argument reports an automatic change.
            var listPerioTooth = CreateToothBindables(exam, listMeasurements, SelectToothCommand, (top, auto) => {
                if (auto) {
                    SetDefaultDirection();
                }
               
            });
                
            ListPerioToothBindables = listPerioTooth;

            var newToothBindables = new CustomObservableCollection<PerioToothBindable>();
            // The side lists are filled before GetPerioToothBindablesForSide is called, because
            // that method returns them rather than filtering its argument.
            ListAvailableToothBottomBindables = ListPerioToothBindables.Where(x => x.IsToothMandible).Reverse().ToList();
            ListAvailableToothTopBindables = ListPerioToothBindables.Where(x => !x.IsToothMandible).ToList();
            // The screen starts on the non-mandible arch, skipped teeth included.
            GetPerioToothBindablesForSide(listPerioTooth, false).ForEach(x => newToothBindables.Add(x));
            ListAvailableToothBindables = newToothBindables;

            // Starts on the first tooth not treated as skipped, or on tooth 1 if all are skipped.
            // With no previous tooth, the command only marks the tooth selected and makes it
            // current.
            SelectToothCommand.Execute(ListPerioToothBindables.FirstOrDefault(x => !x.IsTreatedAsSkipped) ?? ListPerioToothBindables.First());
            OnToothCurSet = onToothCurSet;
            _shouldContinueSaving = true;
            // Starts the background save loop, which runs until OnPagePopped clears the flag.
            RunSave();
        }

        /// <summary>
        /// Re-sends the current tooth to the view each time the page appears.
        /// </summary>
        public override async Task OnAppearingExt() {
            OnToothCurSet?.Invoke(ToothBindableCur);
        }

        /// <summary>
        /// Stops the loop and queues one final save. A loop already inside its delay still saves
        /// once more when that delay ends.
        /// </summary>
        public override async Task OnPagePopped() {
            _shouldContinueSaving = false;
            SaveExamMeasurements();
        }

        /// <summary>
        /// Writes the pressed number into the current cell and then steps forward, once per
        /// repetition. Reentrance is blocked, so a second press waits for the first one's steps.
        /// </summary>
        public IAsyncCommand<int> NumberPressedCommand {
            get {
                return SetCommandReentranceBlockAsync<int>(() => NumberPressedCommand, async (int num) => {
                    // Example: with triplets on, a sequence other than Mobility and num 4, three
                    // consecutive cells each get "4", each followed by AdvanceSurface(true). With
                    // auto-advance off, the same cell is written three times.
                    for (var i = 0; i < ((IsEnteringTriplets && ToothBindableCur.SequenceCur != PerioSequenceType.Mobility) ? 3 : 1); i++) {
                        string value = "";
                        // Examples with the positive switch in GingMargin: num 12 becomes "2+", 5
                        // becomes "5+", and 0 stays "0" because zero is excluded.
                        if (ToothBindableCur.SequenceCur == PerioSequenceType.GingMargin &&
                            IsGingMargPositive && num != 0) {
                            value = (num >= 10 ? (num - 10) : num) + "+";
                        } else {
                            value = num.ToString();
                        }
                        ToothBindableCur.SetCurrentSurfaceValue(value);
                        await AdvanceSurface(true);
                    }
                });
            }
        }

        /// <summary>
        /// Steps back first and then clears, so it erases the cell entered last. When
        /// AdvanceSurface returns early (skipped tooth or auto-advance off), it clears the current
        /// cell instead.
        /// </summary>
        public IAsyncCommand BackspaceCommand {
            get {
                return SetCommandReentranceBlockAsync(() => BackspaceCommand, async () => {
                    await AdvanceSurface(false);
                    ToothBindableCur.SetCurrentSurfaceValue("");
                });
            }
        }

        public IAsyncCommand ToothSkippedToggled {
            get {
                return SetCommand(() => ToothSkippedToggled, () => {

                });
            }
        }

        /// <summary>
        /// Flips the skip state and queues a save at once instead of waiting for the loop. Skipped
        /// teeth then drop out of the stepping lists built with includeSkipped false.
        /// </summary>
        public IAsyncCommand ToothSkippedCommand {
            get {
                return SetCommand(() => ToothSkippedCommand, () => {
                    ToothBindableCur.IsToothSkipped = !ToothBindableCur.IsToothSkipped;
                    SaveExamMeasurements();
                });
            }
        }

        /// <summary>
        /// Moves the cursor to another tooth while keeping the sequence and the cell's position on
        /// screen.
        /// </summary>
        public IAsyncCommand<PerioToothBindable> SelectToothCommand {
            get {
                return SetCommandReentranceBlockAsync(() => SelectToothCommand, async (PerioToothBindable tooth) => {
                    var bindableOld = ToothBindableCur;
                    if (bindableOld != null) {
                        // isTopOnUI is true when the old cell sits in the top row on screen. That
                        // is the frontal surface of a non-mandible tooth or the non-frontal
                        // surface of a mandible tooth.
                        bool isTopOnUI = ((!bindableOld.IsToothMandible && bindableOld.IsFrontalSurface ||
                             bindableOld.IsToothMandible && !bindableOld.IsFrontalSurface));

                        var newSequenceType = ToothBindableCur.SequenceCur;
                        // The old surface becomes a screen direction and then a surface of the new
                        // tooth, because which surface lies in a given direction depends on the
                        // tooth number.
                        var newSurfaceType = PerioToothBindable.GetSurfaceForDirection(tooth.ToothNum, PerioToothBindable.GetDirectionForSurface(ToothBindableCur.ToothNum, ToothBindableCur.SurfaceCur));
                        // The fourth argument is true when the new tooth's top row is on the other
                        // side from the old one's.
                        await tooth.SetSelectedCell(newSequenceType, newSurfaceType, false, isTopOnUI != ((!tooth.IsToothMandible && tooth.IsFrontalSurface) ||
                                (tooth.IsToothMandible && !tooth.IsFrontalSurface)), false);
                        // A non-mandible tooth on its non-frontal side takes GingMargin instead of
                        // MGJ.
                        if (newSequenceType == PerioSequenceType.MGJ && !tooth.IsFrontalSurface && !tooth.IsToothMandible) {
                            tooth.SequenceCur = PerioSequenceType.GingMargin;
                        }
                    }
                    // Clears every other mark so that only one tooth is ever selected.
                    ListPerioToothBindables.ForEach(x => x.IsSelected = false);
                    tooth.IsSelected = true;
                    ToothBindableCur = tooth;
                    // The first selection has no previous direction to keep, so it stops here.
                    if (bindableOld == null) { return; }

                    // Changing arch, or jumping past a tooth within the non-skipped list of the
                    // same arch, resets the direction. Example: index 3 to 4, or 4 to 3, keeps it;
                    // 3 to 6 resets it.
                    if (bindableOld.IsToothMandible != tooth.IsToothMandible) {
                        SetDefaultDirection();
                    } else {
                        var listTeethOnSide = GetPerioToothBindablesForSide(ListPerioToothBindables, tooth.IsToothMandible, false);
                        var indexOfOld = listTeethOnSide.IndexOf(bindableOld);
                        var indexOfNew = listTeethOnSide.IndexOf(tooth);
                        if (indexOfOld != indexOfNew + 1 && indexOfOld != indexOfNew - 1) {
                            //If we skipped a tooth, set the default direction.
                            SetDefaultDirection();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Acts only in the BleedingPoints sequence and ignores None. If the current cell has a
        /// value, the flag goes on it. Otherwise it goes on the position one step backwards,
        /// matching AdvanceSurface(false), and the cursor does not move.
        /// </summary>
        public IAsyncCommand<BleedingFlags> BleedingFlagCommand {
            get {
                return SetCommand<BleedingFlags>(() => BleedingFlagCommand, (BleedingFlags flag) => {
                    if (ToothBindableCur.SequenceCur != PerioSequenceType.BleedingPoints || flag == BleedingFlags.None) { return; }

                    if (!string.IsNullOrEmpty(PerioToothBindable.GetSurfaceValue(ToothBindableCur.ListMeasurementsForTooth,
                        ToothBindableCur.SurfaceCur, ToothBindableCur.SequenceCur))) {
                        ToothBindableCur.SetBleedingFlag(flag, PerioToothBindable.GetDirectionForSurface(ToothBindableCur.ToothNum, ToothBindableCur.SurfaceCur));
                    } else {
                        PerioToothBindable newTooth;
                        PerioDirection directionNew;
                        bool autoSetDirection;
                        GetNextToothAndDirection(ListPerioToothBindables,
                            ToothBindableCur, IsAlternativeFlow, !IsDirectionLeft, out newTooth, out directionNew,
                            out autoSetDirection);
                        newTooth.SetBleedingFlag(flag, directionNew);
                    }
                });
            }
        }

        /// <summary>
        /// Reverses the screen direction used by the following steps.
        /// </summary>
        public IAsyncCommand ArrowTapped {
            get {
                return SetCommand(() => ArrowTapped, () => {
                    IsDirectionLeft = !IsDirectionLeft;
                });
            }
        }

        /// <summary>
        /// Passes the current settings and teeth to the options popup and copies the three settings
        /// back once the push call returns.
        /// </summary>
        public IAsyncCommand MoreOptionsCommand {
            get {
                return SetCommandReentranceBlockAsync(() => MoreOptionsCommand, async () => {
                    PerioExamEditMoreOptionsVM perioSettingVM = new PerioExamEditMoreOptionsVM(this.Patient, this.PerioExam, this.ListPerioToothBindables,
                        new PerioExamSettings(this.IsEnteringTriplets, this.DoChangeTeethAutoAdvance, this.IsDirectionLeft));
                    await NavigationManager.Inst.PushPopupAsync(new PerioExamEditMoreOptionsPopup(perioSettingVM), true);

                    //now update properties
                    this.DoChangeTeethAutoAdvance = perioSettingVM.PerioExamSettings.DoAutoAdvance;
                    this.IsEnteringTriplets = perioSettingVM.PerioExamSettings.IsTriplets;
                    this.IsDirectionLeft = perioSettingVM.PerioExamSettings.IsDirectionLeft;
                });
            }
        }

        public override async Task HandleSignals() {
            //Check for model changes
            if (Injection.ResolveCache<DefCache>().ListModifiedPKs.IsNullOrEmpty()) { return; }
        }

        /// <summary>
        /// The loop waits first, so the first background save happens SaveDelayMS after
        /// construction. It runs on the thread pool for as long as the flag stays true.
        /// </summary>
        private void RunSave() {
            Task.Run(async () => {
                while (_shouldContinueSaving) {
                    await Task.Delay(SaveDelayMS);
                    SaveExamMeasurements();
                }
            });
        }

        /// <summary>
        /// Captures a deep copy of every tooth's measurements and the exam number at call time, so
        /// later edits do not change what this request saves. If no save is running, the request
        /// starts now; otherwise it replaces the pending one. Example: while A runs, B and C are
        /// requested; C overwrites B and starts when A finishes.
        /// </summary>
        public void SaveExamMeasurements(bool overrideDelay = false) {
            var listAllMeasurements = ListPerioToothBindables.SelectMany(x => 
            x.ListMeasurementsForTooth.GetDeepCopy()).ToList();
            long examNum = PerioExam.PerioExamNum;
            // Queuing is itself fire-and-forget, so callers return before the lock is taken.
            Func<Task> funcQueueSave = async () => {
                //Queue the save with lock
                await _lockObjectSave.LockAsync(async () => {
                    Func<Task> funcSave = async () => {
                        // The save runs on the thread pool, so alerts are sent back to the main
                        // thread.
                        await Task.Run(async () => {
                            try {
                                await ConnectionManager.Inst.RunUntilCompletion(async () => {
                                    await Injection.Resolve<IPerio>().SaveMeasurementsForExam(examNum, listAllMeasurements);
                                });
                            } catch (XamException xam) {
                                await Device.InvokeOnMainThreadAsync(() => DisplayAlert("Unable to Save Exam", xam.Message, "Ok"));
                            } catch (Exception ex) {
                                ODException.SubmitUnhandledException(ex, false);
                                await Device.InvokeOnMainThreadAsync(() => DisplayAlert("Unable to Save Exam", "An unknown error occurred.", "Ok"));
                            }
                            //Start the next queued save, if any
                            await _lockObjectSave.LockAsync(async () => {
                                _saveTaskCur = null;
                                if (_saveTaskNext != null) {
                                    _saveTaskCur = _saveTaskNext();
                                    _saveTaskCur.FireAndForget();
                                    _saveTaskNext = null;
                                }
                            });
                        });
                    };
                    if (_saveTaskCur == null) {
                        _saveTaskCur = funcSave();
                        _saveTaskCur.FireAndForget();
                    } else {
                        _saveTaskNext = funcSave;
                    }
                });
            };
            TaskEx.FireAndForget(funcQueueSave);
        }

        /// <summary>
        /// Picks the starting screen direction for the current tooth's row from its arch and
        /// whether the current surface is frontal.
        /// </summary>
        private void SetDefaultDirection() {
            if (!ToothBindableCur.IsToothMandible) {
                if (ToothBindableCur.IsFrontalSurface) {
                    //This is the top right, starting on the left 
                    IsDirectionLeft = true;
                } else {
                    //This is the top left, starting on the right (defaults to far right)
                    IsDirectionLeft = false;
                }
            } else {
                // With the alternative flow, both mandible rows flip: frontal starts moving right
                // and non-frontal starts moving left.
                if (ToothBindableCur.IsFrontalSurface) {
                    //This is the bottom left, starting on the far right (but the left direction).
                    IsDirectionLeft = !IsAlternativeFlow;
                } else {
                    //This is the bottom right, starting on the far left
                    IsDirectionLeft = IsAlternativeFlow;
                }
            }
        }

        /// <summary>
        /// isNext true steps forward in the current direction and false steps backwards. Keypad,
        /// backspace and voice commands all move the cursor through here.
        /// </summary>
        private async Task AdvanceSurface(bool isNext) {
            if (ToothBindableCur.IsTreatedAsSkipped || !DoChangeTeethAutoAdvance) { return; } //Don't advance

            var perioSurfaceOld = ToothBindableCur.SurfaceCur;
            var perioToothNumOld = ToothBindableCur.ToothNum;
            // The sequence is captured before any tooth change because SelectToothCommand can
            // switch MGJ to GingMargin. The captured value is reapplied to the new cell below.
            var sequenceCur = ToothBindableCur.SequenceCur;

            // Equality maps the stored direction and isNext to a screen side. IsDirectionLeft true
            // with isNext false gives false, one step right; IsDirectionLeft false with isNext
            // false gives true, one step left.
            bool isDirectionLeft = (IsDirectionLeft == isNext);

            PerioToothBindable toothNew;
            PerioDirection directionNew;
            bool autoSetDirection;
            GetNextToothAndDirection(ListPerioToothBindables,
                ToothBindableCur, IsAlternativeFlow, isDirectionLeft, out toothNew, out directionNew,
                out autoSetDirection);

            // Tooth changes go through SelectToothCommand so the selection marks, arch list and
            // view callback stay in step. The cell is then set on the new current tooth.
            if (toothNew != ToothBindableCur) {
                await SelectToothCommand.ExecuteAsync(toothNew);
            }
            await ToothBindableCur.SetSelectedCell(sequenceCur, PerioToothBindable.GetSurfaceForDirection(ToothBindableCur.ToothNum, directionNew), true, false, autoSetDirection); //Don't error in this function or we'll have an infinite loop.

            // A step that leaves tooth number and surface as they were counts as reaching the last
            // cell. The prompt then appears only once per view model.
            if (!_hasBeenPromptedForGraphical && perioToothNumOld == ToothBindableCur.ToothNum && perioSurfaceOld == ToothBindableCur.SurfaceCur) {
                //We're on the last cell
                //Close Voice
                if (IsVoiceControlActive) {
                    // Voice is turned off before the prompt. Recording is marked on so that
                    // ActivateSpeech4 takes its stop path, even when a voice result has cleared it.
                    IsVoiceControlActive = false;
                    IsRecording = true;
                    await ActivateSpeech4.ExecuteAsync();
                }

                _hasBeenPromptedForGraphical = true;
                if (await DisplayYesNo("Complete!", "All measurements have been filled out. Would you like to open the Grapical Chart?")) {
                    OpenGraphicalChart();
                }
            }
            // Edge turns and ends request a fresh default direction after the cell is set.
            if (autoSetDirection) {
                SetDefaultDirection();
            }
        }


        /// <summary>
        /// Being async void, callers cannot await this method, and it shows its own errors. The
        /// server call returns a number used to download the chart bytes and get a local file path;
        /// 0 is sent for a missing patient or exam.
        /// </summary>
        private async void OpenGraphicalChart() {
            await ShowLoadingPage("Loading perio exam...");
            long mobileDataByteNum = 0;
            // RunWebMethod returns false after one of the three handlers has shown its alert, and
            // the loading page is then hidden here.
            if (!await ConnectionManager.Inst.RunWebMethod(async () => {
                mobileDataByteNum = await Injection.Resolve<IPerio>().CreatePerioChartPdf(this.Patient?.PatNum ?? 0, this.PerioExam?.PerioExamNum ?? 0);
            }, async web => {
                await DisplayAlert("Connection Error", "Could not establish a connection. Please reload and try again.", "Ok");
            }, async xam => {
                await DisplayAlert("Error", xam.Message, "Ok");
            }, async ex => {
                await DisplayAlert("Unknown Error", $"An unknown error occurred. Please try again.", "Ok");
            })) {
                await HideLoadingPage();
                return;
            }
            string localFilePath = await StorageManager.GetPathForPdf(mobileDataByteNum, await ConnectionManager.Inst.RunWebGetMobileDataBytes(this, mobileDataByteNum));

            // An empty path stops here with an alert, and no viewer opens.
            if (localFilePath.IsNullOrEmpty()) {
                await HideLoadingPage();
                await DisplayAlert("File Not Found", "The graphical perio chart could not be found.", "Ok");
                return;
            }

            await HideLoadingPage();
            var docX = new DocumentX() { AppFilePath = localFilePath, Description = "Perio Chart" };
            await ViewManager.FileViewerVC.OpenSecondaryPage(docX, true);
        }

        #region textstuff
        /// <summary>
        /// Builds one bindable per tooth number from 1 to 32, each given only the measurements
        /// whose IntTooth matches. Measurements with any other number are left out. The method is
        /// static, so it needs no view model instance.
        /// </summary>
        public static List<PerioToothBindable> CreateToothBindables(PerioExamX exam, List<PerioMeasureX> listMeasurements, IAsyncCommand<PerioToothBindable> onToothSelected = null, Action<bool, bool> onSurfaceChanged = null) {
            var listPerioTooth = new List<PerioToothBindable>();

            for (var i = 0; i < 32; i++) {
                listPerioTooth.Add(new PerioToothBindable(i + 1, false, exam, listMeasurements.Where(x => x.IntTooth == i + 1).ToList(),
                    onToothSelected, onSurfaceChanged));
            }
            return listPerioTooth;
        }

        /// <summary>
        /// Works out where one step goes without changing anything; the caller applies the result.
        /// Inside an arch it moves through a row's left, center and right cells and on to the
        /// neighbouring tooth. At an edge it turns to the other row or arch. autoSetDirection is
        /// true for every edge case, ends included, and false for normal steps.
        /// </summary>
        private void GetNextToothAndDirection(List<PerioToothBindable> listAllTeeth, PerioToothBindable toothCur, bool isUsingAltFlow, bool isDirectionLeft,
            out PerioToothBindable toothNew, out PerioDirection directionNew, out bool autoSetDirection) {

            PerioDirection directionCur = PerioToothBindable.GetDirectionForSurface(toothCur.ToothNum, toothCur.SurfaceCur);
            PerioSequenceType sequenceCur = toothCur.SequenceCur;
            // The defaults keep the cursor in place, so every "end" branch below returns the
            // current tooth and direction, which AdvanceSurface reads as the last cell.
            toothNew = toothCur;
            directionNew = directionCur;

            autoSetDirection = true;
            if (IsToothOnEdge(listAllTeeth, toothCur, isDirectionLeft)) {
                //Handle what to do when we're on the edge
                if (!toothCur.IsToothMandible) {
                    // Non-mandible edge: TopLeft ends. TopRight switches to BottomRight on the
                    // same tooth, except that MGJ goes to the first mandible tooth and the
                    // alternative flow goes to the last one. BottomRight switches to TopRight, or
                    // in the alternative flow goes to the last mandible tooth. BottomLeft goes to
                    // the first mandible tooth, or ends in the alternative flow.
                    if (directionCur == PerioDirection.TopLeft) {
                        //End
                    } else if (directionCur == PerioDirection.TopRight) {
                        if (isUsingAltFlow) {
                            var listToothBindables = GetPerioToothBindablesForSide(listAllTeeth, true, false);
                            if (listToothBindables.IsNullOrEmpty()) {
                                //end
                            } else {
                                toothNew = listToothBindables.Last();
                                directionNew = PerioDirection.BottomRight;
                            }
                        } else {
                            // MGJ is not switched to the other row here; it goes straight to the
                            // first mandible tooth's BottomLeft cell.
                            if (sequenceCur == PerioSequenceType.MGJ) {
                                //continue last direction
                                var listToothBindables = GetPerioToothBindablesForSide(listAllTeeth, true, false);
                                if (listToothBindables.IsNullOrEmpty()) {
                                    //end
                                } else {
                                    toothNew = listToothBindables.First();
                                    directionNew = PerioDirection.BottomLeft;
                                }
                            } else {
                                directionNew = PerioDirection.BottomRight;
                            }
                        }
                    } else if (directionCur == PerioDirection.BottomRight) {
                        if (isUsingAltFlow) {
                            var listToothBindables = GetPerioToothBindablesForSide(listAllTeeth, true, false);
                            if (listToothBindables.IsNullOrEmpty()) {
                                //end
                            } else {
                                toothNew = listToothBindables.Last();
                                directionNew = PerioDirection.TopRight;
                            }
                        } else {
                            directionNew = PerioDirection.TopRight;
                        }
                    } else if (directionCur == PerioDirection.BottomLeft) {
                        if (isUsingAltFlow) {
                            //end
                        } else {
                            //continue last direction
                            var listToothBindables = GetPerioToothBindablesForSide(listAllTeeth, true, false);
                            if (listToothBindables.IsNullOrEmpty()) {
                                //end
                            } else {
                                toothNew = listToothBindables.First();
                                directionNew = PerioDirection.BottomLeft;
                            }
                        }
                    } else if (directionCur == PerioDirection.None) {
                        var listBindablesTop = GetPerioToothBindablesForSide(listAllTeeth, false, false);
                        if (listBindablesTop.First() == toothCur && !isDirectionLeft) {
                            //end
                        } else if (listBindablesTop.Last() == toothCur) {
                            var listBindablesBottom = GetPerioToothBindablesForSide(listAllTeeth, true, false);
                            if (listBindablesBottom.IsNullOrEmpty()) {
                                //end
                            } else {
                                if (isUsingAltFlow) {
                                    toothNew = listBindablesBottom.Last();
                                } else {
                                    toothNew = listBindablesBottom.First();
                                }
                            }
                        }
                    }
                } else {
                    // Mandible edge without the alternative flow: BottomLeft goes to the first
                    // non-mandible tooth, BottomRight and TopRight switch rows on the same tooth,
                    // and TopLeft stays. With the alternative flow, the left cells switch rows and
                    // the right cells go to the last non-mandible tooth, except MGJ on TopRight,
                    // which stays in place.
                    if (directionCur == PerioDirection.BottomLeft) {
                        if (isUsingAltFlow) {
                            directionNew = PerioDirection.TopLeft;
                        } else {
                            var listToothBindables = GetPerioToothBindablesForSide(listAllTeeth, false, false);
                            if (listToothBindables.IsNullOrEmpty()) {
                                //end
                            } else {
                                toothNew = listToothBindables.First();
                                directionNew = PerioDirection.BottomLeft;
                            }
                        }
                    } else if (directionCur == PerioDirection.BottomRight) {
                        if (isUsingAltFlow) {
                            var listToothBindables = GetPerioToothBindablesForSide(listAllTeeth, false, false);
                            if (listToothBindables.IsNullOrEmpty()) {
                                //end
                            } else {
                                toothNew = listToothBindables.Last();
                                directionNew = PerioDirection.TopRight;
                            }
                        } else {
                            directionNew = PerioDirection.TopRight;
                        }
                    } else if (directionCur == PerioDirection.TopRight) {
                        if (isUsingAltFlow) {
                            if (sequenceCur == PerioSequenceType.MGJ) {
                                //continue last direction
                            } else {
                                var listToothBindables = GetPerioToothBindablesForSide(listAllTeeth, false, false);
                                if (listToothBindables.IsNullOrEmpty()) {
                                    //end
                                } else {
                                    toothNew = listToothBindables.Last();
                                    directionNew = PerioDirection.BottomRight;
                                }
                            }
                        } else {
                            directionNew = PerioDirection.BottomRight;
                        }
                    } else if (directionCur == PerioDirection.TopLeft) {
                        if (isUsingAltFlow) {
                            directionNew = PerioDirection.BottomLeft;
                        }
                    }
                }
            } else {
                //process normally
                bool shouldAdvanceTooth = false;
                // Center cells never change tooth. None always changes tooth and stays None. Any
                // direction value not listed throws.
                switch (directionCur) {
                    default:
                        throw new ApplicationException("Unknown PerioDirection: " + directionCur.ToString());
                    case PerioDirection.None:
                        //No Direction, just continue
                        shouldAdvanceTooth = true;
                        directionNew = PerioDirection.None;
                        break;
                    case PerioDirection.TopLeft:
                        shouldAdvanceTooth = !isDirectionLeft; //Just keep going left.
                        directionNew = isDirectionLeft ? PerioDirection.TopCenter : PerioDirection.TopRight; //Current is Left, go Center. Current is right, go to the next tooth's Right.
                        break;
                    case PerioDirection.TopCenter:
                        directionNew = isDirectionLeft ? PerioDirection.TopRight : PerioDirection.TopLeft; //Current is Left, go Right. Current is right, go Left.
                        break;
                    case PerioDirection.TopRight:
                        shouldAdvanceTooth = isDirectionLeft; //Just keep going right.
                        directionNew = isDirectionLeft ? PerioDirection.TopLeft : PerioDirection.TopCenter; //Current is Left, go to the next tooth's Left. Current is right, go Center.
                        break;
                    case PerioDirection.BottomLeft:
                        shouldAdvanceTooth = !isDirectionLeft; //Just keep going left.
                        directionNew = isDirectionLeft ? PerioDirection.BottomCenter : PerioDirection.BottomRight; //Current is Left, go Center. Current is right, go to the next tooth's Right.
                        break;
                    case PerioDirection.BottomCenter:
                        directionNew = isDirectionLeft ? PerioDirection.BottomRight : PerioDirection.BottomLeft; //Current is Left, go Right. Current is right, go Left.
                        break;
                    case PerioDirection.BottomRight:
                        shouldAdvanceTooth = isDirectionLeft; //Just keep going right.
                        directionNew = isDirectionLeft ? PerioDirection.BottomLeft : PerioDirection.BottomCenter; //Current is Left, go to the next tooth's Left. Current is right, go Center.
                        break;
                }

                // Left steps go to the next index and right steps to the previous one in the side
                // list of non-skipped teeth. For each direction that advances, IsToothOnEdge has
                // already sent the steps that would run past either end to the edge branch.
                if (shouldAdvanceTooth) {
                    var listAdvanceTeeth = GetPerioToothBindablesForSide(listAllTeeth, toothCur.IsToothMandible, false);
                    if (isDirectionLeft) {
                        toothNew = listAdvanceTeeth[listAdvanceTeeth.IndexOf(toothCur) + 1];
                    } else {
                        toothNew = listAdvanceTeeth[listAdvanceTeeth.IndexOf(toothCur) - 1];
                    }
                }
                autoSetDirection = false;
            }
        }

        /// <summary>
        /// A step leaves the arch when the tooth is the last non-skipped one, the step goes left
        /// and the cell is on the right side or None. The same holds for the first one when the
        /// step goes right and the cell is on the left side or None. Center cells are never on the
        /// edge.
        /// </summary>
        public bool IsToothOnEdge(List<PerioToothBindable> listAllBindables, PerioToothBindable toothBindable, bool isDirectionLeft) {
            var listBindablesOnSide = GetPerioToothBindablesForSide(listAllBindables, toothBindable.IsToothMandible, false);
            PerioDirection directionCur = PerioToothBindable.GetDirectionForSurface(toothBindable.ToothNum, toothBindable.SurfaceCur);
            if (isDirectionLeft) {
                if (listBindablesOnSide.Last() != toothBindable) {
                    return false;
                }
                return directionCur.In(PerioDirection.TopRight, PerioDirection.BottomRight, PerioDirection.None);
            } else {
                if (listBindablesOnSide.First() != toothBindable) {
                    return false;
                }
                return directionCur.In(PerioDirection.TopLeft, PerioDirection.BottomLeft, PerioDirection.None);
            }
        }

        /// <summary>
        /// Requires exactly 32 entries in the given list but otherwise ignores it and returns the
        /// cached top or bottom list. With includeSkipped true, the cached list itself is returned;
        /// with false, a new filtered list.
        /// </summary>
        List<PerioToothBindable> GetPerioToothBindablesForSide(List<PerioToothBindable> listAllBindables, bool isMandible, bool includeSkipped = true) {
            if (listAllBindables.IsNullOrEmpty() || listAllBindables.Count != 32) {
                throw new ApplicationException("Invalid number of teeth.");
            }

            List<PerioToothBindable> listBindablesAvailable;
            if (!isMandible) {
                listBindablesAvailable = ListAvailableToothTopBindables;
            } else {
                listBindablesAvailable = ListAvailableToothBottomBindables;
            }
            if (!includeSkipped) {
                listBindablesAvailable = listBindablesAvailable.Where(x => !x.IsTreatedAsSkipped).ToList();
            }
            return listBindablesAvailable;
        }
        #endregion

        #region voice
        /// <summary>
        /// Toggles on IsRecording: when not recording it starts a recognition pass, otherwise it
        /// stops and turns voice control off. Reentrance is allowed because the recognition
        /// callbacks call this command again to restart listening after each phrase.
        /// </summary>
        public IAsyncCommand ActivateSpeech4 { get { return SetCommandReentranceAllowAsync(() => ActivateSpeech4, async () => {
            if (!IsRecording) {
                // The start animation plays only when voice control was off, so restarts between
                // phrases do not replay it.
                if (!IsVoiceControlActive) {
                    AnimateRecordingStart?.Invoke();
                }
                IsVoiceControlActive = true;
                try {
                    _speechRecognitionInst = DependencyService.Get<ISpeechRecognitionDevice>();
                    IsRecording = true;
                    await InitiateSpeech4.ExecuteAsync();
                } catch (Exception ex) {
                    _speechRecognitionInst.TryStopSpeechRecognition();
                    AnimateRecordingStop?.Invoke();
                    await DisplayAlert("Error", "Speech to text encountered an error and had to stop:\r\n" + ex.Message, "OK");
                    IsRecording = false;
                    IsVoiceControlActive = false;
                }
            } else {
                AnimateRecordingStop?.Invoke();
                _speechRecognitionInst.TryStopSpeechRecognition();
                IsVoiceControlActive = false;
                IsRecording = false;
            }

        });}}

        /// <summary>
        /// Starts one recognition pass with a result callback and an error callback. Both stop
        /// recognition first. If voice control is still active, both then clear IsRecording and
        /// call ActivateSpeech4, which starts the next pass.
        /// </summary>
        public IAsyncCommand InitiateSpeech4 { get { return SetCommandReentranceBlockAsync(() => InitiateSpeech4, async () => {
            _speechRecognitionInst.TryStartSpeechRecognition(async input => {
                _speechRecognitionInst.TryStopSpeechRecognition();
                // If voice control was turned off in the meantime, for example before the
                // completion prompt, the result is dropped.
                if (!IsVoiceControlActive) { return; }
                IsRecording = false;
                await ProcessPerioVoiceSTTResults(input);
                ActivateSpeech4.ExecuteAsync().FireAndForget();
            }, async error => {
                // A non-empty error ends voice control with an alert; an empty or blank one only
                // restarts listening.
                if (!string.IsNullOrWhiteSpace(error)) {
                    _speechRecognitionInst.TryStopSpeechRecognition();
                    AnimateRecordingStop?.Invoke();
                    await DisplayAlert("Error", "Speech to text encountered an error and had to stop:\r\n" + error, "OK");
                    IsRecording = false;
                    IsVoiceControlActive = false;
                }
                _speechRecognitionInst.TryStopSpeechRecognition();
                if (!IsVoiceControlActive) { return; }
                IsRecording = false;
                ActivateSpeech4.ExecuteAsync().FireAndForget();
            });
        });}}

        public IAsyncCommand ToggledVoiceCommand {
            get {
                return SetCommandReentranceAllowAsync(() => ToggledVoiceCommand, async () => {

                    // Permission is checked through the top view model, and a missing one shows an
                    // alert before the toggle runs.
                    if (!await NavigationManager.Inst.GetTopViewModel().PermissionIsGranted<Permissions.Microphone>()) {
                        await DisplayAlert("Error", "Speech to text encountered requires recording permissions.", "OK");
                    }

                    await ActivateSpeech4.ExecuteAsync();
                });
            }
        }

        /// <summary>
        /// Shows the raw phrase, splits it on single spaces and lets the voice processor turn the
        /// words into actions. The actions run one at a time, in order, each awaited.
        /// </summary>
        public async Task ProcessPerioVoiceSTTResults(string results) {
            VoiceText = results;
            var listActions = _voiceProcessor.ProcessVoiceOutput(results.Split(new char[] { ' ' }).ToList());
            foreach (PerioVoiceAction action in listActions) {
                await HandleVoiceAction(action);
            }
        }

        /// <summary>
        /// Returns true if we should stop processing actions.
        /// </summary>
        private async Task<bool> HandleVoiceAction(PerioVoiceAction action) {
            if (action == null) { return false; }
            int num;

            // Each action reuses the keypad and navigation commands, so voice entry follows the
            // same stepping and saving rules.
            switch (action.ActionType) {
                case PerioActionType.EntryValue:
                    await NumberPressedCommand.ExecuteAsync((int)action.ActionValue);
                    break;
                case PerioActionType.BleedingFlags:
                    await BleedingFlagCommand.ExecuteAsync((BleedingFlags)action.ActionValue);
                    break;
                case PerioActionType.Next:
                    await AdvanceSurface(true);
                    break;
                case PerioActionType.Previous:
                    await AdvanceSurface(false);
                    break;
                // Left and Right are fixed screen sides, whatever the arrow shows. With
                // IsDirectionLeft false, Left calls AdvanceSurface(false), whose equality gives a
                // left step; with it true, AdvanceSurface(true) also steps left.
                case PerioActionType.Left:
                    await AdvanceSurface(IsDirectionLeft);
                    break;
                case PerioActionType.Right:
                    await AdvanceSurface(!IsDirectionLeft);
                    break;
                case PerioActionType.Backspace:
                    await BackspaceCommand.ExecuteAsync();
                    break;
                // The spoken number must match a ToothNum from 1 to 32, because First throws
                // otherwise.
                case PerioActionType.SelectTooth:
                    num = (int)action.ActionValue;
                    await SelectToothCommand.ExecuteAsync(ListPerioToothBindables.First(x => x.ToothNum == num));
                    // Only a tooth selection returns true; every other action returns false.
                    return true;
                case PerioActionType.SkipFlag:
                    await ToothSkippedCommand.ExecuteAsync();
                    break;
            }

            return false;
        }

        #endregion
    }
}
