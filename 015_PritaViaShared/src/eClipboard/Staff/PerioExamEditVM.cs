/*
 * Drives a perio exam entry screen. It builds one bindable per tooth number from 1 to 32 out of
 * the exam's measurements, tracks the selected tooth, and writes keypad, bleeding-flag and voice
 * input into the current surface. After each entry, AdvanceSurface asks GetNextToothAndDirection
 * for the next cell and switches teeth through SelectToothCommand, which carries the sequence and
 * direction over to the new tooth. Each edit calls SaveExamMeasurements, which snapshots every
 * measurement and saves it off the UI thread after a delay, one save at a time. Voice input runs
 * as a loop of single-utterance recognitions whose parsed actions are replayed through the same
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Drawing;
using Xamarin.Essentials;
using Xamarin.Forms;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using Math = System.Math;
using Color = System.Drawing.Color;
using static PritaVia.Shared.eClipboard.Common.General;
using static PritaVia.Base.General;
using Rg.Plugins.Popup.Extensions;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamPage(22, false)]
	public class PerioExamEditVM : ViewModelBase
	{
		/// <summary>
		/// Receives the newly selected tooth from the ToothBindableCur setter and from
		/// OnAppearingExt.
		/// </summary>
		private Action<object> _onToothCurSet;
		/// <summary>
		/// Guards _saveTaskCur and _saveTaskNext so that a running save and the single queued save
		/// are swapped atomically.
		/// </summary>
		private AsyncLock _lockObjectSave = new AsyncLock(1, 1);
		/// <summary>
		/// The save that is running or delayed, or null when none is pending.
		/// </summary>
		private Task _saveTaskCur;
		/// <summary>
		/// The most recent save requested while another was running. A newer request overwrites it,
		/// so only the latest snapshot waits.
		/// </summary>
		private Func<Task> _saveTaskNext;
		/// <summary>
		/// Makes the "all measurements filled" prompt appear at most once per view model instance.
		/// </summary>
		private bool _hasBeenPromptedForGraphical = false;
		private ISpeechRecognitionDevice _speechRecognition = Injection.Resolve<ISpeechRecognitionDevice>();
		private ISpeechRecognitionDevice _speechRecognitionInst;
		PerioVoiceProcessor _voiceProcessor = new PerioVoiceProcessor();
		/// <summary>
		/// Delay in milliseconds before each save hits the server. Rapid keypad edits are therefore
		/// collapsed into at most one running and one queued save.
		/// </summary>
		public int SaveDelayMS = 3000;
		/// <summary>
		/// Hooks for the view to animate the microphone button. They may be null.
		/// </summary>
		public Action AnimateRecordingStart;
		public Action AnimateRecordingStop;

		#region BINDABLE
		/// <summary>
		/// If PerioExam is null, the date part becomes null and the concatenation yields "Name - ".
		/// </summary>
		public string Title {
			get { return Patient?.DisplayFirstName + " - " + PerioExam?.ExamDate.ToShortDateString(); }
		}

		/// <summary>
		/// Each color is read from the def cache on every get and built from the stored ARGB
		/// integer, so it follows the current definitions.
		/// </summary>
		[ODBindableProperty(nameof(CalculusColor), nameof(BleedingColor), nameof(SuppurationColor))]
		public Color PlaqueColor {
			get { return Color.FromArgb(Injection.ResolveCache<DefCache>().MiscColorPerioPlaque.ItemColor); }
		}

		public Color CalculusColor {
			get { return Color.FromArgb(Injection.ResolveCache<DefCache>().MiscColorPerioCalculus.ItemColor); }
		}

		public Color BleedingColor {
			get { return Color.FromArgb(Injection.ResolveCache<DefCache>().MiscColorPerioBleeding.ItemColor); }
		}

		public Color SuppurationColor {
			get { return Color.FromArgb(Injection.ResolveCache<DefCache>().MiscColorPerioSuppuration.ItemColor); }
		}

		/// <summary>
		/// Title is computed from this value and PerioExam.
		/// </summary>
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

		public bool IsEnteringTriplets {
			get { return GetBindableProperty(() => IsEnteringTriplets, false); }
			set { SetBindableProperty(() => IsEnteringTriplets, value); }
		}

		public bool IsGingMargPositive {
			get { return GetBindableProperty(() => IsGingMargPositive, false); }
			set { SetBindableProperty(() => IsGingMargPositive, value); }
		}

		public bool IsDirectionLeft {
			get { return GetBindableProperty(() => IsDirectionLeft, true); }
			set { SetBindableProperty(() => IsDirectionLeft, value); }
		}

		public bool DoChangeTeethAutoAdvance {
			get { return GetBindableProperty(() => DoChangeTeethAutoAdvance, true); }
			set { SetBindableProperty(() => DoChangeTeethAutoAdvance, value); }
		}

		/// <summary>
		/// Read from the preference cache on every access. It swaps the cross-jaw routing in
		/// GetNextToothAndDirection and the mandible defaults in SetDefaultDirection.
		/// </summary>
		public bool IsAlternativeFlow { get { return PreferenceXamCache.Inst.UseAltPerioFlow; } }


		public bool IsVoiceControlActive {
			get => GetBindableProperty(() => IsVoiceControlActive, false);
			set {
				SetBindableProperty(() => IsVoiceControlActive, value);
			}
		}
		public string VoiceText {
			get => GetBindableProperty(() => VoiceText, "");
			set {
				SetBindableProperty(() => VoiceText, value);
			}
		}

		/// <summary>
		/// Setting this refreshes the visible tooth strip when the selection moves to the other
		/// jaw, then notifies _onToothCurSet.
		/// </summary>
		public PerioToothBindable ToothBindableCur {
			get { return GetBindableProperty(() => ToothBindableCur, null); }
			private set {
				var toothBindableCur = ToothBindableCur;
				// Despite its name, this holds the old tooth's jaw, or the new tooth's jaw when
				// nothing was selected yet, so the first assignment never rebuilds the list.
				var hasJawChanged = toothBindableCur == null ? value.IsToothMandible : toothBindableCur.IsToothMandible;
				SetBindableProperty(() => ToothBindableCur, value);
				// Example: moving from tooth 14 (IsToothMandible false) to tooth 20 (true)
				// rebuilds ListAvailableToothBindables as teeth 32 down to 17, skipped ones
				// included.
				if(hasJawChanged != value.IsToothMandible) {
					var newToothBindables = new CustomObservableCollection<PerioToothBindable>();
					GetPerioToothBindablesForSide(ListPerioToothBindables, ToothBindableCur.IsToothMandible)
							.ForEach(x => newToothBindables.Add(x));
					ListAvailableToothBindables = newToothBindables;
				}
				_onToothCurSet?.Invoke(value);
			}
		}

		/// <summary>
		/// Always the 32 bindables in tooth-number order. GetPerioToothBindablesForSide throws if
		/// the count differs.
		/// </summary>
		public List<PerioToothBindable> ListPerioToothBindables {
			get { return GetBindableProperty(() => ListPerioToothBindables, null); }
			set { SetBindableProperty(() => ListPerioToothBindables, value); }
		}

		public CustomObservableCollection<PerioToothBindable> ListAvailableToothBindables {
			get { return GetBindableProperty(() => ListAvailableToothBindables, null); }
			set { SetBindableProperty(() => ListAvailableToothBindables, value); }
		}
		#endregion BINDABLE

		#region INIT
		/// <summary>
		/// Builds the bindables, shows the IsToothMandible-false jaw first and selects the first
		/// tooth that is not treated as skipped, falling back to tooth 1.
		/// </summary>
		public PerioExamEditVM(PatientX patient, PerioExamX exam, List<PerioMeasureX> listMeasurements,
				Action<object> onToothCurSet = null)
		{
			Patient = patient;
			PerioExam = exam;
			// When a tooth reports a surface change with autoSet true, the travel direction is
			// reset to the default for that row.
			var listAllToothBindables = CreateToothBindables(exam, listMeasurements, SelectToothCommand, (top, autoSet) => {
				if(autoSet) {
					SetDefaultDirection();
				}
			});
			ListPerioToothBindables = listAllToothBindables;

			var newToothBindables = new CustomObservableCollection<PerioToothBindable>();
			var listAvailableToothBindables = GetPerioToothBindablesForSide(listAllToothBindables, false);
			listAvailableToothBindables.ForEach(x => newToothBindables.Add(x));
			ListAvailableToothBindables = newToothBindables;
			SelectToothCommand.Execute(listAllToothBindables.FirstOrDefault(x => !x.IsTreatedAsSkipped) ?? listAllToothBindables.First());

			// The callback is wired only after the initial selection, and OnAppearingExt later
			// pushes the current tooth to it.
			_onToothCurSet = onToothCurSet;
		}

		public override async System.Threading.Tasks.Task OnAppearingExt()
		{
			_onToothCurSet?.Invoke(ToothBindableCur);
		}

		/// <summary>
		/// Leaving the page requests one more save, so the last edits are still queued even if no
		/// other edit follows.
		/// </summary>
		public override async Task OnPagePopped()
		{
			SaveExamMeasurements();
		}
		#endregion INIT

		#region COMMANDS
		/// <summary>
		/// Writes a digit into the current cell and auto-advances, then saves once for the whole
		/// press.
		/// </summary>
		public IAsyncCommand<int> NumberPressedCommand {
			get {
				return SetCommandReentranceBlockAsync(() => NumberPressedCommand, async (num) => {
					// In triplet mode the same value fills three consecutive cells, except in the
					// ToothNumber sequence, which takes one entry per press.
					for(int i = 0; i < (IsEnteringTriplets && ToothBindableCur.SequenceCur != PerioSequenceType.ToothNumber ? 3 : 1); i++) {
						string val = "";
						// With positive gingival margin on, values of 10 or more drop the 10 and
						// every nonzero value gets a "+". For example, 12 becomes "2+", 5 becomes
						// "5+" and 0 stays "0".
						if(ToothBindableCur.SequenceCur == PerioSequenceType.GingivalMargin && IsGingMargPositive && num != 0) {
							val = (num >= 10 ? (num - 10).ToString() : num.ToString()) + "+";
						}
						else {
							val = num.ToString();
						}
						ToothBindableCur.SetCurrentSurfaceValue(val);
						await AdvanceSurface(true);
					}
					SaveExamMeasurements();
				});
			}
		}

		/// <summary>
		/// Steps back first and then clears, so the cell that was filled last is erased. When
		/// advancing is blocked (skipped tooth or auto-advance off), the current cell is cleared
		/// instead.
		/// </summary>
		public IAsyncCommand BackspaceCommand {
			get {
				return SetCommandReentranceBlockAsync(() => BackspaceCommand, async () => {
					await AdvanceSurface(false);
					ToothBindableCur.SetCurrentSurfaceValue("");
					SaveExamMeasurements();
				});
			}
		}

		public IAsyncCommand ToothSkippedToggled {
			get { return SetCommand(() => ToothSkippedToggled, () => { SaveExamMeasurements(); }); }
		}

		/// <summary>
		/// Moves the selection to another tooth, keeping the current sequence and the same
		/// direction column, and decides whether the travel direction must be reset.
		/// </summary>
		public IAsyncCommand<PerioToothBindable> SelectToothCommand {
			get {
				return SetCommandReentranceBlockAsync(() => SelectToothCommand, async (tooth) => {
					var bindableOld = ToothBindableCur;
					if(bindableOld != null) {
						// True when the old cell is on the top row, meaning a non-mandible frontal
						// surface or a mandible non-frontal surface. The flag passed to
						// SetSelectedCell is derived by comparing this with the new tooth's jaw
						// and surface.
						var isTopChanged = (!bindableOld.IsToothMandible && bindableOld.IsFrontalSurface) || (bindableOld.IsToothMandible && !bindableOld.IsFrontalSurface);
						var newSequenceType = ToothBindableCur.SequenceCur;
						var newSurface = PerioToothBindable.GetSurfaceForDirection(tooth.ToothNum, PerioToothBindable
								.GetDirectionForSurface(ToothBindableCur.ToothNum, ToothBindableCur.SurfaceCur));
						await tooth.SetSelectedCell(newSequenceType, newSurface, false,
								((isTopChanged != (!tooth.IsToothMandible && tooth.IsFrontalSurface) || (tooth.IsToothMandible && !tooth.IsFrontalSurface))), false);

						// A non-mandible, non-frontal surface falls back from MucogingivalJunction
						// to GingivalMargin.
						if(newSequenceType == PerioSequenceType.MucogingivalJunction && !tooth.IsFrontalSurface && !tooth.IsToothMandible) {
							tooth.SequenceCur = PerioSequenceType.GingivalMargin;
						}
					}
					// Exactly one bindable stays marked as selected.
					ListPerioToothBindables.ForEach(x => x.IsSelected = false);
					tooth.IsSelected = true;
					ToothBindableCur = tooth;
					if(bindableOld == null) {
						return;
					}

					// Switching jaws always resets the direction to that row's default.
					if(bindableOld.IsToothMandible != tooth.IsToothMandible) {
						SetDefaultDirection();
						return;
					}

					// Example: in the non-skipped list, going from index 3 to index 4 is a
					// neighbor step and keeps the direction, while a jump from 3 to 9 resets it.
					var listTeeth = GetPerioToothBindablesForSide(ListPerioToothBindables, tooth.IsToothMandible, false);
					var indexOld = listTeeth.IndexOf(bindableOld);
					var indexNew = listTeeth.IndexOf(tooth);
					if(indexOld != indexNew + 1 && indexOld != indexNew - 1) {
						SetDefaultDirection();
					}
				});
			}
		}

		/// <summary>
		/// Ignored outside the Bleeding sequence and for BleedingFlags.None.
		/// </summary>
		public IAsyncCommand<BleedingFlags> BleedingFlagCommand {
			get {
				return SetCommand(() => BleedingFlagCommand, (flag) => {
					if(ToothBindableCur.SequenceCur != PerioSequenceType.Bleeding || flag == BleedingFlags.None) {
						return;
					}

					// If the current cell already has a value, the flag goes on it. Otherwise it
					// goes on the cell one step against the travel direction, which is the cell
					// filled just before auto-advance moved on.
					if(!string.IsNullOrEmpty(PerioToothBindable.GetSurfaceValue(ToothBindableCur.ListMeasurementsForTooth,
							ToothBindableCur.SurfaceCur, ToothBindableCur.SequenceCur))) {
						ToothBindableCur.SetBleedingFlag(flag, PerioToothBindable.GetDirectionForSurface(ToothBindableCur.ToothNum, ToothBindableCur.SurfaceCur));
					}
					else {
						GetNextToothAndDirection(ListPerioToothBindables, ToothBindableCur, IsAlternativeFlow, !IsDirectionLeft,
								out var toothNew, out var directionNew, out var autoSetDirection);
						toothNew.SetBleedingFlag(flag, directionNew);
					}
					SaveExamMeasurements();
				});
			}
		}

		/// <summary>
		/// Flips the travel direction without moving the selection.
		/// </summary>
		public IAsyncCommand ArrowTapped {
			get { return SetCommand(() => ArrowTapped, () => IsDirectionLeft = !IsDirectionLeft); }
		}

		/// <summary>
		/// Opens the options popup with the current settings and copies triplet, auto-advance and
		/// direction back once the push call completes.
		/// </summary>
		public IAsyncCommand MoreOptionsCommand {
			get {
				return SetCommandReentranceBlockAsync(() => MoreOptionsCommand, async () => {
					var perioSettingVM = new PerioExamEditMoreOptionsVM(Patient, PerioExam, ListPerioToothBindables,
								new PerioExamSettings(IsEnteringTriplets, DoChangeTeethAutoAdvance, IsDirectionLeft));
					await NavigationManager.Inst.PushPopupAsync(new PerioExamEditMoreOptionsPopup(perioSettingVM), true);
					DoChangeTeethAutoAdvance = perioSettingVM.PerioExamSettings.DoAutoAdvance;
					IsEnteringTriplets = perioSettingVM.PerioExamSettings.IsTriplets;
					IsDirectionLeft = perioSettingVM.PerioExamSettings.IsDirectionLeft;
				});
			}
		}
		#endregion COMMANDS

		public override async Task HandleSignals()
		{
			if(Injection.ResolveCache<DefCache>().ListModifiedPKs.IsNullOrEmpty()) {
				return;
			}
		}

		#region METHODS

		/// <summary>
		/// The snapshot is taken on the caller's thread. Deep copies keep later edits from changing
		/// what is being saved.
		/// </summary>
		void SaveExamMeasurements(bool overrideDelay = false) //Saved outside of UI thread.
		{
			var listAllMeasurements = ListPerioToothBindables.SelectMany(x => x.ListMeasurementsForTooth.GetDeepCopy()).ToList();
			var examNum = PerioExam.PerioExamNum;
			TaskEx.FireAndForget(async () => {
				// Under the lock, this starts the save if none is pending; otherwise it replaces
				// the queued save with this snapshot.
				await _lockObjectSave.LockAsync(async () => {
					Func<Task> saveTask = async () => {
						// The save body runs on the thread pool. The outer locked block has
						// already finished by the time the body reaches its own LockAsync after
						// the delay.
						await Task.Run(async () => {
							await Task.Delay(SaveDelayMS);
							try {
								await ConnectionManager.Inst.RunUntilCompletion(async () => {
									await Injection.Resolve<IPerio>().SaveMeasurementsForExam(examNum, listAllMeasurements);
								});
							}
							catch(XamException xam) {
								await Device.InvokeOnMainThreadAsync(() => { return DisplayAlert("Unable to Save Exam", xam.Message, "Ok"); });
							}
							catch(Exception ex) {
								ODException.SubmitUnhandledException(ex, false);
								await Device.InvokeOnMainThreadAsync(() => { return DisplayAlert("Unable to Save Exam", "An unknown error occurred.", "Ok"); });
							}
							// Once a save finishes, it clears itself and starts the queued save,
							// if any, so saves never overlap.
							await _lockObjectSave.LockAsync(async () => {
								_saveTaskCur = null;
								if(_saveTaskNext != null) {
									_saveTaskCur = _saveTaskNext();
									TaskEx.FireAndForget(_saveTaskCur);
									_saveTaskNext = null;
								}
							});
						});
					};
					if(_saveTaskCur == null) {
						_saveTaskCur = saveTask();
						TaskEx.FireAndForget(_saveTaskCur);
					}
					else {
						_saveTaskNext = saveTask;
					}
				});
			});
		}

		/// <summary>
		/// Non-mandible rows always go left on frontal surfaces and right otherwise. Mandible rows
		/// do the same in the standard flow and the opposite in the alternative flow.
		/// </summary>
		void SetDefaultDirection()
		{
			if(ToothBindableCur.IsToothMandible) {
				if(ToothBindableCur.IsFrontalSurface) {
					IsDirectionLeft = IsAlternativeFlow ? false : true;
				}
				else {
					IsDirectionLeft = IsAlternativeFlow ? true : false;
				}
			}
			else {
				if(ToothBindableCur.IsFrontalSurface) {
					IsDirectionLeft = true;
				}
				else {
					IsDirectionLeft = false;
				}
			}
		}

		/// <summary>
		/// Moves the selection one cell forward (isNext) or back along the current direction,
		/// across teeth and jaws, and prompts for the chart when no further move is possible.
		/// </summary>
		async Task AdvanceSurface(bool isNext)
		{
			if(ToothBindableCur.IsTreatedAsSkipped || !DoChangeTeethAutoAdvance) {
				return;
			}
			var perioSurfaceOld = ToothBindableCur.SurfaceCur;
			var perioToothNumOld = ToothBindableCur.ToothNum;
			var sequenceCur = ToothBindableCur.SequenceCur;
			// Forward keeps IsDirectionLeft and back inverts it. For example, IsDirectionLeft true
			// with isNext false gives false, so the move goes right.
			var isDirectionLeftNew = IsDirectionLeft == isNext;
			GetNextToothAndDirection(ListPerioToothBindables, ToothBindableCur, IsAlternativeFlow, isDirectionLeftNew, out var toothNew, out var directionNew, out var autoSetDirection);
			// A different tooth is selected first so that it inherits the sequence before its cell
			// is set.
			if(toothNew != ToothBindableCur) {
				await SelectToothCommand.ExecuteAsync(toothNew);
			}
			await ToothBindableCur.SetSelectedCell(sequenceCur, PerioToothBindable.GetSurfaceForDirection(ToothBindableCur.ToothNum, directionNew), true, false, autoSetDirection);
			
			// An unchanged tooth and surface means GetNextToothAndDirection found no further cell,
			// which is read here as the end of the chart.
			if(!_hasBeenPromptedForGraphical && perioToothNumOld == ToothBindableCur.ToothNum && perioSurfaceOld == ToothBindableCur.SurfaceCur) {
				if(IsVoiceControlActive) {
					// Marking recording as on before the toggle makes ActivateSpeech4 take its
					// stop path, even when a voice result has already cleared it.
					IsVoiceControlActive = false;
					IsRecording = true;
					await ActivateSpeech4.ExecuteAsync();
				}
				_hasBeenPromptedForGraphical = true;
				if(await DisplayYesNo("Complete!", "All measurements have been filled out. Would you like to open the Grapical Chart?")) {
					OpenGraphicalChart();
				}
			}

			// Jaw and edge transitions ask for the row default direction. Ordinary in-row steps
			// keep the current one.
			if(autoSetDirection) {
				SetDefaultDirection();
			}
		}

		/// <summary>
		/// Asks the server to build a PDF of the chart, downloads it by the returned number, stores
		/// it under Documents and opens it in the file viewer.
		/// </summary>
		async void OpenGraphicalChart()
		{
			await ShowLoadingPage("Loading...");

			long mobileDataByteNum = 0;
			// If RunWebMethod reports failure, its handlers have already shown the alert, so only
			// the loading page is hidden here. A null patient or exam is sent as 0.
			if(!await ConnectionManager.Inst.RunWebMethod(async () => {
				mobileDataByteNum = await Injection.Resolve<IPerio>().CreatePerioChartPdf(Patient?.PatNum ?? 0, PerioExam?.PerioExamNum ?? 0);
			}, async (web) => {
				await DisplayAlert("Connection Error", "Could not establish a connection. Please reload and try again.", "Ok");
			}, async (xam) => {
				await DisplayAlert("Error", xam.Message, "Ok");
			}, async (ex) => {
				await DisplayAlert("Unknown Error", "An unknown error occurred. Please try again.", "Ok");
			}, true)) {
				await HideLoadingPage();
				return;
			}

			var mobileFileNum = mobileDataByteNum;
			var fileBytes = await ConnectionManager.Inst.RunWebGetMobileDataBytes(this, mobileDataByteNum);
			var localFilePath = await StorageManager.GetPathForPdf(mobileFileNum, fileBytes, DirectoryType.Documents);
			if(localFilePath.IsNullOrEmpty()) { //This shouldn't happen since we create a file on the server before this.
				await HideLoadingPage();
				await DisplayAlert("File Not Found", "The graphical perio chart could not be found.", "Ok");
				return;
			}
			await HideLoadingPage();

			await NavigationManager.Inst.PushAsync(new FileViewerPage(localFilePath, DirectoryType.Documents, "Perio Chart"), false);
		}

		/// <summary>
		/// Computes the next cell from the current tooth and direction column. Each tooth has top
		/// and bottom rows with left, center and right columns, or None. autoSetDirection stays
		/// true only for edge moves.
		/// </summary>
		static void GetNextToothAndDirection(List<PerioToothBindable> listAllTeeth, PerioToothBindable toothCur, bool isUsingAltFlow, bool isDirectionLeft, out PerioToothBindable toothNew, out PerioDirection directionNew, out bool autoSetDirection)
		{
			var directionCur = PerioToothBindable.GetDirectionForSurface(toothCur.ToothNum, toothCur.SurfaceCur);
			var sequenceTypeCur = toothCur.SequenceCur;
			autoSetDirection = true;
			toothNew = toothCur;
			directionNew = directionCur;
			// Edge moves change rows or jump jaws. A branch that returns without changes leaves
			// toothNew and directionNew equal to the current cell, which marks the end of travel.
			if(IsToothOnEdge(listAllTeeth, toothCur, isDirectionLeft)) {
				if(!toothCur.IsToothMandible) {
					if(directionCur == PerioDirection.TopLeft) {
						return;
					}
					if(directionCur == PerioDirection.TopRight) {
						// In the alternative flow, the right end of the top row continues at the
						// last tooth of the IsToothMandible-true side, bottom right.
						if(isUsingAltFlow) {//go to the other side
							var toothsLower = GetPerioToothBindablesForSide(listAllTeeth, true, false);
							if(toothsLower.IsNullOrEmpty()) {
								return;
							}
							toothNew = toothsLower.Last();
							directionNew = PerioDirection.BottomRight;
						}
						else {
							// In the standard flow, MucogingivalJunction jumps straight to the
							// first IsToothMandible-true tooth, bottom left; other sequences drop
							// to the bottom row of the same tooth.
							if(sequenceTypeCur == PerioSequenceType.MucogingivalJunction) {//Skipping the # row
								var toothsLower = GetPerioToothBindablesForSide(listAllTeeth, true, false);
								if(toothsLower.IsNullOrEmpty()) {
									return;
								}
								toothNew = toothsLower.First();
								directionNew = PerioDirection.BottomLeft;
							}
							else {
								directionNew = PerioDirection.BottomRight;
							}
						}
						return;
					}
					if(directionCur == PerioDirection.BottomRight) {
						if(isUsingAltFlow) {//go to the other side
							var toothsUpper = GetPerioToothBindablesForSide(listAllTeeth, true, false);
							if(toothsUpper.IsNullOrEmpty()) {
								return;
							}
							toothNew = toothsUpper.Last();
							directionNew = PerioDirection.TopRight;
						}
						else {
							directionNew = PerioDirection.TopRight;
						}
						return;
					}
					if(directionCur == PerioDirection.BottomLeft) {
						if(isUsingAltFlow) {
							return;
						}
						else {
							var toothsUpper = GetPerioToothBindablesForSide(listAllTeeth, true, false);
							if(toothsUpper.IsNullOrEmpty()) {
								return;
							}
							toothNew = toothsUpper.First();
							directionNew = PerioDirection.BottomLeft;
						}
						return;
					}
					// For None columns, the last tooth of this side continues on the other side:
					// its last tooth in the alternative flow, its first tooth otherwise. Any other
					// edge position stays put.
					if(directionCur == PerioDirection.None) {
						var teeth = GetPerioToothBindablesForSide(listAllTeeth, false, false);
						if(teeth.First() == toothCur && !isDirectionLeft) {
							return;
						}
						if(teeth.Last() == toothCur) {
							var toothsLower = GetPerioToothBindablesForSide(listAllTeeth, true, false);
							if(toothsLower.IsNullOrEmpty()) {
								return;
							}
							if(isUsingAltFlow) {
								toothNew = toothsLower.Last();
							}
							else {
								toothNew = toothsLower.First();
							}
						}
						return;
					}
					return;
				}
				else {
					// On the IsToothMandible side, the alternative flow turns back to the other
					// row of the same tooth or jumps to the last tooth of the other side. The
					// standard flow mostly turns rows, and at bottom left it continues at the
					// first tooth of the other side.
					if(directionCur == PerioDirection.BottomLeft) {
						if(isUsingAltFlow) {//go to the other side
							directionNew = PerioDirection.TopLeft;
							return;
						}
						var toothsUpper = GetPerioToothBindablesForSide(listAllTeeth, false, false);
						if(toothsUpper.IsNullOrEmpty()) {
							return;
						}
						toothNew = toothsUpper.First();
						directionNew = PerioDirection.BottomLeft;
						return;
					}
					if(directionCur == PerioDirection.BottomRight) {
						if(isUsingAltFlow) {//go to the other side
							var toothsUpper = GetPerioToothBindablesForSide(listAllTeeth, false, false);
							if(toothsUpper.IsNullOrEmpty()) {
								return;
							}
							toothNew = toothsUpper.Last();
							directionNew = PerioDirection.TopRight;
						}
						else {
							directionNew = PerioDirection.TopRight;
						}
						return;
					}
					if(directionCur == PerioDirection.TopRight) {
						if(isUsingAltFlow) {
							if(sequenceTypeCur == PerioSequenceType.MucogingivalJunction) {
								return;
							}
							var toothsUpper = GetPerioToothBindablesForSide(listAllTeeth, false, false);
							if(toothsUpper.IsNullOrEmpty()) {
								return;
							}
							toothNew = toothsUpper.Last();
							directionNew = PerioDirection.BottomRight;
						}
						else {//stay same
							directionNew = PerioDirection.BottomRight;
						}
						return;
					}
					if(directionCur == PerioDirection.TopLeft) {
						if(isUsingAltFlow) {
							directionNew = PerioDirection.BottomLeft;
							return;
						}
						return;
					}
					return;
				}
			}
			else {
				// Inside a row, isDirectionLeft true steps left, center, right and then to the
				// left cell of the following list entry. False walks the reverse way.
				bool goToNextTooth = false;
				switch(directionCur) {
					case PerioDirection.None:
						goToNextTooth = true;
						directionNew = PerioDirection.None;
						break;
					case PerioDirection.TopLeft:
						goToNextTooth = !isDirectionLeft;
						directionNew = isDirectionLeft ? PerioDirection.TopCenter : PerioDirection.TopRight;
						break;
					case PerioDirection.TopCenter:
						directionNew = isDirectionLeft ? PerioDirection.TopRight : PerioDirection.TopLeft;
						break;
					case PerioDirection.TopRight:
						goToNextTooth = isDirectionLeft;
						directionNew = isDirectionLeft ? PerioDirection.TopLeft : PerioDirection.TopCenter;
						break;
					case PerioDirection.BottomLeft:
						goToNextTooth = !isDirectionLeft;
						directionNew = isDirectionLeft ? PerioDirection.BottomCenter : PerioDirection.BottomRight;
						break;
					case PerioDirection.BottomCenter:
						directionNew = isDirectionLeft ? PerioDirection.BottomRight : PerioDirection.BottomLeft;
						break;
					case PerioDirection.BottomRight:
						goToNextTooth = isDirectionLeft;
						directionNew = isDirectionLeft ? PerioDirection.BottomLeft : PerioDirection.BottomCenter;
						break;
					default:
						throw new ApplicationException("Unknown PerioDirection: " + directionCur);
				}
				// Because the edge check above failed, a current tooth that is not skipped is
				// neither last (moving left) nor first (moving right), so index plus or minus 1
				// stays in range.
				if(goToNextTooth) {
					var teeth = GetPerioToothBindablesForSide(listAllTeeth, toothCur.IsToothMandible, false);
					if(isDirectionLeft) {
						toothNew = teeth[teeth.IndexOf(toothCur) + 1];
					}
					else {
						toothNew = teeth[teeth.IndexOf(toothCur) - 1];
					}
				}
				autoSetDirection = false;
			}
		}

		#region STATIC METHODS
		/// <summary>
		/// Creates one bindable per tooth number 1 to 32, each given only the measurements whose
		/// IntTooth matches it. Selection and surface callbacks are passed through.
		/// </summary>
		public static List<PerioToothBindable> CreateToothBindables(PerioExamX exam, List<PerioMeasureX> listMeasurements,
				IAsyncCommand<PerioToothBindable> onToothSelected = null, Action<bool, bool> onSurfaceChanged = null)
		{
			var results = new List<PerioToothBindable>();

			for(int i = 0; i < 32; i++) {
				results.Add(new PerioToothBindable(i + 1, false, exam,
						listMeasurements.Where(x => x.IntTooth == i + 1).ToList(), onToothSelected, onSurfaceChanged));
			}
			return results;
		}

		/// <summary>
		/// True only for the outermost non-skipped tooth in the travel direction: the last when
		/// moving left, with a right column or None; the first when moving right, with a left
		/// column or None. If every tooth on the side is skipped, First and Last throw.
		/// </summary>
		public static bool IsToothOnEdge(List<PerioToothBindable> listAllBindables, PerioToothBindable toothBindable, bool isDirectionLeft)
		{
			var sideTeeth = GetPerioToothBindablesForSide(listAllBindables, toothBindable.IsToothMandible, includeSkipped: false); //these are ordered left to right (for the non-selectable gridview version)
			var directionCur = PerioToothBindable.GetDirectionForSurface(toothBindable.ToothNum, toothBindable.SurfaceCur);
			if(isDirectionLeft) {
				if(sideTeeth.Last() != toothBindable) {
					return false;
				}
				return directionCur.In(new[] { PerioDirection.TopRight, PerioDirection.BottomRight, PerioDirection.None });
			}
			else {
				if(sideTeeth.First() != toothBindable) {
					return false;
				}
				return directionCur.In(new[] { PerioDirection.TopLeft, PerioDirection.BottomLeft, PerioDirection.None });
			}
		}

		/// <summary>
		/// Returns one jaw in display order from a sorted copy, leaving the caller's list
		/// untouched. false gives teeth 1 to 16 ascending; true gives 32 down to 17.
		/// </summary>
		static List<PerioToothBindable> GetPerioToothBindablesForSide(List<PerioToothBindable> listAllBindables, bool isMandible, bool includeSkipped = true)
		{
			if(listAllBindables.IsNullOrEmpty() || listAllBindables.Count != 32) {
				throw new ApplicationException("Invalid number of teeth.");
			}
			listAllBindables = listAllBindables.OrderBy(x => x.ToothNum).ToList();
			List<PerioToothBindable> listRetVal;
			if(!isMandible) {
				listRetVal = listAllBindables.GetRange(0, 16);
			}
			else {
				listRetVal = listAllBindables.GetRange(16, 16);
				listRetVal.Reverse();
			}
			if(!includeSkipped) {
				listRetVal = listRetVal.Where(x => !x.IsTreatedAsSkipped).ToList();
			}
			return listRetVal;
		}
		#endregion
		#endregion

		#region VOICE RECOGNITION
		/// <summary>
		/// Plain flag, not bindable. ActivateSpeech4 uses it to choose between starting and
		/// stopping recognition.
		/// </summary>
		public bool IsRecording { get; set; } = false;

		public IAsyncCommand ToggledVoiceCommand {
			get {
				// Requests microphone permission through the top view model, then toggles
				// recognition through ActivateSpeech4.
				return SetCommandReentranceAllowAsync(() => ToggledVoiceCommand, async () => {
					if(!await NavigationManager.Inst.GetTopViewModel().PermissionIsGranted<Permissions.Microphone>(true, true)) {
						await DisplayAlert("Error", "Speech to text encountered requires recording permissions.", "OK");
					}
					await ActivateSpeech4.ExecuteAsync();
				});
			}
		}


		/// <summary>
		/// Toggles one recognition cycle. The start path also runs again after each utterance,
		/// because the result handlers clear IsRecording before re-arming.
		/// </summary>
		public IAsyncCommand ActivateSpeech4 {
			get {
				return SetCommandReentranceAllowAsync(() => ActivateSpeech4, async () => {
					if(!IsRecording) {
						// Start animation of button if mic is starting up with animation
						if(!IsVoiceControlActive)
							AnimateRecordingStart?.Invoke();

						IsVoiceControlActive = true;
						try {
							_speechRecognitionInst = DependencyService.Get<ISpeechRecognitionDevice>();
							IsRecording = true;
							await InitiateSpeech4.ExecuteAsync();
						}
						catch(Exception ex) {
							// On failure, recognition is stopped, the user is told and both flags
							// are cleared so that the next toggle starts fresh.
							_speechRecognitionInst.TryStopSpeechRecognition();//failsafe

							AnimateRecordingStop?.Invoke();

							await DisplayAlert("Error", "Speech to text encountered an error and had to stop:\r\n" + ex.Message, "OK");
							IsRecording = false;
							IsVoiceControlActive = false;
						}
					}
					else {
						AnimateRecordingStop?.Invoke();
						_speechRecognitionInst.TryStopSpeechRecognition();
						IsVoiceControlActive = false;
						IsRecording = false;
					}
				});
			}
		}


		public IAsyncCommand InitiateSpeech4 {
			get {
				return SetCommandReentranceBlockAsync(() => InitiateSpeech4, async () => {
					// Each recognition session ends after a single result. Both callbacks stop the
					// device and, while voice control is still on, re-arm through ActivateSpeech4.
					_speechRecognitionInst.TryStartSpeechRecognition(
					onPartialResult: async (input) => {

						_speechRecognitionInst.TryStopSpeechRecognition();
						// Voice control turned off during recognition discards the result.
						if(!IsVoiceControlActive)
							return;

						IsRecording = false;
						await ProcessPerioVoiceSTTResults(input);

						// Re-arm, to be ready for next input
						TaskEx.FireAndForget(ActivateSpeech4.ExecuteAsync());

					},
					onCompleteResult: async (error) => {
						// After an error, both flags are cleared, so the check below returns and
						// no re-arm happens.
						if(!string.IsNullOrWhiteSpace(error)) {
							_speechRecognitionInst.TryStopSpeechRecognition();

							AnimateRecordingStop?.Invoke();

							await DisplayAlert("Error", "Speech to text encountered an error and had to stop:\r\n" + error, "OK");
							IsRecording = false;
							IsVoiceControlActive = false;
						}

						_speechRecognitionInst.TryStopSpeechRecognition();
						if(!IsVoiceControlActive)
							return;

						IsRecording = false;

						// Re-arm, to be ready for next input
						TaskEx.FireAndForget(ActivateSpeech4.ExecuteAsync());

					});
				});
			}
		}


		/// <summary>
		/// Shows the raw text, splits it on single spaces and runs the resulting actions in order,
		/// awaiting each one.
		/// </summary>
		public async Task ProcessPerioVoiceSTTResults(string results)
		{
			VoiceText = results;
			var newActions = _voiceProcessor.ProcessVoiceOutput(results.Split(' ').ToList());

			foreach(var action in newActions) {
				await HandleVoiceAction(action);
			}
		}

		/// <summary>
		/// Replays one parsed voice action through the same commands as the keypad. It returns true
		/// only for tooth selection, and false for null or any other action.
		/// </summary>
		async Task<bool> HandleVoiceAction(PerioVoiceAction action)
		{
			if(action == null) {
				return false;
			}

			switch(action.ActionType) {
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

				// Left and Right are absolute. Passing IsDirectionLeft as isNext makes
				// AdvanceSurface move left, and its negation makes it move right, whatever the
				// current direction.
				case PerioActionType.Left:
					await AdvanceSurface(IsDirectionLeft);
					break;

				case PerioActionType.Right:
					await AdvanceSurface(!IsDirectionLeft);
					break;

				case PerioActionType.Backspace:
					await BackspaceCommand.ExecuteAsync();
					break;

				case PerioActionType.SelectTooth:
					// First throws if no bindable has the spoken tooth number.
					var toothNum = (int)action.ActionValue;
					await SelectToothCommand.ExecuteAsync(ListPerioToothBindables.First(x => x.ToothNum == toothNum));
					return true;

				default:
					break;
			}
			return false;
		}

		#endregion
	}
}
