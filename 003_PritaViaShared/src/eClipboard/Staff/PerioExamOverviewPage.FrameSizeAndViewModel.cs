/*
 * Backs a perio exam overview screen. The page gains two two-way bindable frame-size properties,
 * and the view model supplies a title, four colors read from DefCache, and per-sequence counts of
 * teeth with red values. The constructor sets Patient, PerioExam and the tooth list. Every count
 * property enumerates that tooth list, so the list must be set before the counts are read.
 */
using System;
using System.Linq;
using PritaVia.Base;
using Xamarin.Forms;
using System.Drawing;
using System.Timers;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;
using Color = System.Drawing.Color;
using WeldaNex;
using RenneRen;
namespace PritaVia.Shared.eClipboard.Staff {
	public partial class PerioExamOverviewPage : PritaVia.Base.PageBase {
		/// <summary>
		/// Width defaults to 20 and height to 30, both as float.
		/// </summary>
		public static BindableProperty FrameWidthProperty = BindableProperty.Create(nameof(FrameWidth), typeof(float), typeof(PerioExamOverviewPage), 20f, BindingMode.TwoWay);
		public static BindableProperty FrameHeightProperty = BindableProperty.Create(nameof(FrameHeight), typeof(float), typeof(PerioExamOverviewPage), 30f, BindingMode.TwoWay);
}

	[XamPage(26, false)]
	public class PerioExamOverviewVM : ViewModelBase {
		public string Title {
			get {
				// With no Patient, the name part is empty and the title starts with " - ". With
				// neither Patient nor PerioExam it is just " - ".
				return Patient?.DisplayFirstName + " - " + PerioExam?.ExamDate.ToShortDateString();
			}
		}

		[ODBindableProperty("CalculusColor", "BleedingColor", "SuppurationColor")]
		public Color PlaqueColor {
			get {
				// Each read resolves DefCache again and converts the stored ARGB value, so the
				// color follows whatever the cache holds at that moment.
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

		public int ProbeRedCount {
			get {
				// Counts teeth, not sites. A tooth with three red probe readings adds one, and a
				// tooth with none adds zero.
				return ListPerioToothBindables.Count(x => x.HasAnyRedValue(PerioSequenceType.Probe));
			}
		}

		public int MGJRedCount {
			get {
				return ListPerioToothBindables.Count(x => x.HasAnyRedValue(PerioSequenceType.MGJ));
			}
		}

		public int GingMargRedCount {
			get {
				return ListPerioToothBindables.Count(x => x.HasAnyRedValue(PerioSequenceType.GingMarg));
			}
		}

		public int CalRedCount {
			get {
				return ListPerioToothBindables.Count(x => x.HasAnyRedValue(PerioSequenceType.CAL));
			}
		}

		public int FurcRedCount {
			get {
				return ListPerioToothBindables.Count(x => x.HasAnyRedValue(PerioSequenceType.Furcation));
			}
		}

		public int MobilityRedCount {
			get {
				return ListPerioToothBindables.Count(x => x.HasAnyRedValue(PerioSequenceType.Mobility));
			}
		}

		/// <summary>
		/// Tags Title as depending on this property, as PerioExam does below, since Title reads
		/// both.
		/// </summary>
		[ODBindableProperty(nameof(Title))]
		public PatientX Patient {
			get => GetBindableProperty(() => Patient);
			set => SetBindableProperty(() => Patient, value);
		}

		[ODBindableProperty(nameof(Title))]
		public PerioExamX PerioExam {
			get => GetBindableProperty(() => PerioExam);
			set => SetBindableProperty(() => PerioExam, value);
		}

		public List<PerioToothBindable> ListPerioToothBindables {
			get => GetBindableProperty(() => ListPerioToothBindables);
			set => SetBindableProperty(() => ListPerioToothBindables, value);
		}

		public PerioExamOverviewVM(PatientX pat, PerioExamX exam, List<PerioMeasureX> listMeasurements) {
			Patient = pat;
			PerioExam = exam;
			// Tooth bindables come from the exam and its measurements via the edit view model's
			// builder.
			ListPerioToothBindables = PerioExamEditVM.CreateToothBindables(exam, listMeasurements);
		}
	}
}
