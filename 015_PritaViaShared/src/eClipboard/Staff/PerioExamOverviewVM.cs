/*
 * Supplies the perio exam overview page with the patient, exam and per-tooth data it shows. The
 * constructor stores the patient and exam and builds the tooth list once through
 * PerioExamEditVM.CreateToothBindables. The title and the counts are computed again on each read
 * from those stored values. The four chart colors are read from the definition cache on each
 * access.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff.Charting;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamPage(XamPageName.PerioExamOverview)]
    public class PerioExamOverviewVM : ViewModelBase
    {
        public PerioExamOverviewVM(PatientX pat, PerioExamX exam, List<PerioMeasureX> listMeasurements)
        {
            Patient = pat;
            PerioExam = exam;
            // The tooth list is built from both the exam and the measurements, and every red count
            // below reads it.
            ListPerioToothBindables = PerioExamEditVM.CreateToothBindables(exam, listMeasurements);
        }


        /// <summary>
        /// Null patient or exam leaves its part empty, so with both null the title is just " - ".
        /// </summary>
        public string Title => $"{Patient?.DisplayFirstName} - {PerioExam?.ExamDate.ToShortDateString()}";


        /// <summary>
        /// Title is named here because Title is computed from this property.
        /// </summary>
        [ODBindableProperty(new[] { "Title" })]
        public PatientX Patient { get => GetBindableProperty(() => Patient); set => SetBindableProperty(() => Patient, value); }

        [ODBindableProperty(new[] { "Title" })]
        public PerioExamX PerioExam { get => GetBindableProperty(() => PerioExam); set => SetBindableProperty(() => PerioExam, value); }

        public List<PerioToothBindable> ListPerioToothBindables { get => GetBindableProperty(() => ListPerioToothBindables); set => SetBindableProperty(() => ListPerioToothBindables, value); }


        [ODBindableProperty(nameof(CalculusColor), nameof(BleedingColor), nameof(SuppurationColor))]
        public Color PlaqueColor => Color.FromArgb(Injection.ResolveCache<DefCache>().MiscColorPerioPlaque.ItemColor);
        public Color CalculusColor => Color.FromArgb(Injection.ResolveCache<DefCache>().MiscColorPerioCalculus.ItemColor);
        public Color BleedingColor => Color.FromArgb(Injection.ResolveCache<DefCache>().MiscColorPerioBleeding.ItemColor);
        public Color SuppurationColor => Color.FromArgb(Injection.ResolveCache<DefCache>().MiscColorPerioSuppuration.ItemColor);

        /// <summary>
        /// Counts teeth rather than sites, so a tooth with three red probing values adds only one
        /// to the total.
        /// </summary>
        public int ProbeRedCount => ListPerioToothBindables.Count(x => x.HasAnyRedValue(PerioSequenceType.Probing));
        public int MGJRedCount => ListPerioToothBindables.Count(x => x.HasAnyRedValue(PerioSequenceType.MGJ));
        public int GingMargRedCount => ListPerioToothBindables.Count(x => x.HasAnyRedValue(PerioSequenceType.RecessionGingMarg));
        public int CalRedCount => ListPerioToothBindables.Count(x => x.HasAnyRedValue(PerioSequenceType.CAL));
        public int FurcRedCount => ListPerioToothBindables.Count(x => x.HasAnyRedValue(PerioSequenceType.FurcationInvolvement));
        public int MobilityRedCount => ListPerioToothBindables.Count(x => x.HasAnyRedValue(PerioSequenceType.Mobility));
    }
}
