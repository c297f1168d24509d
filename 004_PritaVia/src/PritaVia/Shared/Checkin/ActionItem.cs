/*
 * Wraps one check-in checklist entry, with an untyped Tag that IsValid checks and GetTag casts to
 * the type the caller chooses.
 */
using System;
using PritaVia.Base;

namespace PritaVia.Shared.Checkin
{
	public class ActionItem : ExtendedBindableObject
	{
		public string Title { get; set; }
		public object Tag;
		public bool IsActionNeeded
		{
			get { return GetBindableProperty<bool>(() => IsActionNeeded, true); }
			set { SetBindableProperty(() => IsActionNeeded, value); }
		}
		public CheckinActionType ActionType { get; set; }

		public bool IsValid<T>()
		{
			if (Tag == null)
			{
				return false;
			}
			if (!(Tag is T))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Throws instead of returning default when Tag is null or of another type, so callers
		/// check IsValid first.
		/// </summary>
		public T GetTag<T>()
		{
			if (!IsValid<T>())
			{
				throw new Exception("ActionItem.Tag is not a valid " + typeof(T).ToString());
			}
			return (T)Tag;
		}
	}
}
