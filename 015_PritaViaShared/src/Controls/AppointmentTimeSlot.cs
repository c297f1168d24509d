/*
 * Wraps an appointment as a bindable time slot. Operatory and start time read and write straight
 * through to the appointment. End time and display text are computed, and the colours follow
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using System.Linq;

namespace PritaVia.Shared.Controls {
	public class AppointmentTimeSlot : TimeSlotBindable {
		public override OperatoryX OpCur {
			get => ApptCur.Operatory;
			set => ApptCur.Operatory = value;
		}

		public override DateTime StartTime {
			get => ApptCur.AptDateTime;
			set => ApptCur.AptDateTime = value;
		}

		public override DateTime EndTime {
			// Each pattern character counts as five minutes, so a six-character pattern starting
			// at 9:00 ends at 9:30.
			get => ApptCur.AptDateTime.AddMinutes(ApptCur.Pattern.Length*5);
		}

		public Color ApptColorWithSelection=> IsSelected?Color.LightBlue:ApptColor;

		/// <summary>
		/// Names the derived property computed from this list.
		/// </summary>
		[ODBindableProperty(nameof(DisplayStr))]
		public List<string> ListDisplayItems {
			get => GetBindableProperty(() => ListDisplayItems, (List<string>)null);
			set => SetBindableProperty(() => ListDisplayItems, value);
		}

		/// <summary>
		/// A null list gives an empty string, and items are joined one per line with CRLF.
		/// </summary>
		public string DisplayStr => string.Join("\r\n",ListDisplayItems ?? new List<string>());

		/// <summary>
		/// Names the colour properties that depend on selection.
		/// </summary>
		[ODBindableProperty(nameof(BorderColor),nameof(ApptColor),nameof(ApptColorWithSelection))]
		public bool IsSelected {
			get => GetBindableProperty(()=>IsSelected, false);
			set => SetBindableProperty(() => IsSelected,value);
		}

		public Color BorderColor => IsSelected?Color.Blue:Color.Transparent;

		/// <summary>
		/// A null appointment makes the comparison false rather than throwing.
		/// </summary>
		public bool IsBroken => ApptCur?.Status == AptStatus.Broken;

		public IAsyncCommand<AppointmentTimeSlot> SelectApptCommand { get; set; }
	}
}
