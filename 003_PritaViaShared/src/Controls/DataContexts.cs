/*
 * Holds the data behind appointment slots and appointment drag-and-drop. AppointmentTimeSlot wraps
 * ApptCur, passing operatory and start time through to it and working out the end time from its
 * pattern. Display and selection values are bindable properties, and the colors and text computed
 * from them are listed through the DependsOn attributes.
 */
using PritaVia.Base;
using RenneRen;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Xamarin.Forms;

namespace PritaVia.Shared.Controls
{
   public class AppointmentDragDropData
   {
      /// <summary>
      /// Key under which an AppointmentDragDropData is stored during a drag.
      /// </summary>
      public const string DataKey = "DragDropAppointment";

      public AppointmentTimeSlot Appt { get; set; }
      public TimeSlotBindable TargetTimeSlot { get; set; }
   }

   public class AppointmentTimeSlot : TimeSlotBindable
   {
      /// <summary>
      /// Reads and writes go straight through to ApptCur, so moving the slot moves the appointment
      /// itself.
      /// </summary>
      public override OperatoryX OpCur
      {
         get => ApptCur.Operatory; 
         set => ApptCur.Operatory = value;
      }

      public override DateTime StartTime
      {
         get => ApptCur.AptDateTime;
         set => ApptCur.AptDateTime = value;
      }

      public override DateTime EndTime
      {
         // Each pattern character counts as five minutes: a 12-character pattern starting at 9:00
         // ends at 10:00.
         get => ApptCur.AptDateTime.AddMinutes(ApptCur.Pattern.Length * 5);
      }

      public Color ApptColor
      {
         get => GetBindableProperty(() => ApptColor, Color.Default);
         set => SetBindableProperty(() => ApptColor, value);
      }

      ///<summary>The color of the appointment's confirmation status, which the slot shows beside it (set by the appointment pages).</summary>
      public Color ConfirmedColor
      {
         get => GetBindableProperty(() => ConfirmedColor, Color.Default);
         set => SetBindableProperty(() => ConfirmedColor, value);
      }

      public Color ApptColorWithSelection
      {
         get => IsSelected ? Color.LightBlue : ApptColor;
      }

      /// <summary>
      /// Names DisplayStr, whose getter reads this list.
      /// </summary>
      [ODBindableProperty(DependsOn: new[] { nameof(DisplayStr) })]
      public List<string> ListDisplayItems
      {
         get => GetBindableProperty<List<string>>(() => ListDisplayItems, null);
         set => SetBindableProperty(() => ListDisplayItems, value);
      }

      public string DisplayStr
      {
         // A null list gives an empty string.
         get => string.Join("\r\n", ListDisplayItems ?? new List<string>());
      }

      /// <summary>
      /// Names the properties whose getters read IsSelected.
      /// </summary>
      [ODBindableProperty(DependsOn: new[] { nameof(BorderColor), nameof(ApptColor), nameof(ApptColorWithSelection) })]
      public bool IsSelected
      {
         get => GetBindableProperty(() => IsSelected, false);
         set => SetBindableProperty(() => IsSelected, value);
      }

      public Color BorderColor
      {
         get => IsSelected
            ? Color.Blue
            : Color.Transparent;
      }

      public bool IsBroken
      {
         // A null ApptCur gives false, because null never equals UnschedList.
         get => ApptCur?.Status == AptStatus.UnschedList;
      }

      public IAsyncCommand<AppointmentTimeSlot> SelectApptCommand { get; set; }
   }
}
