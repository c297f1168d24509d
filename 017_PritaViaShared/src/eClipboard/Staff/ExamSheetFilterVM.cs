/*
 * Holds a start and end date-time as bindable properties and provides an OK command that closes
 * the current modal page.
 */
using PritaVia.Base;
using WeldaNex.MobileWeb;
using System;
using System.Linq.Expressions;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class ExamSheetFilterVM : ViewModelBase
	{
		public DateTime DateTimeStart
		{
			get
			{
				// There is no backing field; the getter and setter pass the property expression to
				// the base class, which holds the value.
				return GetBindableProperty(() => DateTimeStart);
			}
			set
			{
				SetBindableProperty(() => DateTimeStart, value);
			}
		}

		public DateTime DateTimeEnd
		{
			get
			{
				return GetBindableProperty(() => DateTimeEnd);
			}
			set
			{
				SetBindableProperty(() => DateTimeEnd, value);
			}
		}


		public IAsyncCommand OkCommand => SetCommandReentranceBlockAsync(
			() => OkCommand,
			async () =>
			{
				// Closing the modal leaves both date-times as they were set on this view model.
				await NavigationManager.Inst.PopModalAsync();

			});

	}
}
