/*
 * Holds one check-in action item whose untyped Tag can be tested against a type with IsValid and
 * read back through GetTag, which throws when that test fails.
 */
using PritaVia.Base;
using System;
using System.Linq.Expressions;

namespace PritaVia.Shared.eClipboard.Patient
{
    public class ActionItem:ExtendedBindableObject
    {
        public object Tag;

        public string Title { get; set; }
        public string Description { get; set; }
        public bool IsActionNeeded { get { return GetBindableProperty(() => IsActionNeeded, true); } set { SetBindableProperty(() => IsActionNeeded, value); } }

        public CheckinActionType ActionType { get; set; }

        /// <summary>
        /// A null Tag fails for every T. A boxed int Tag passes IsValid&lt;int&gt;() but fails
        /// IsValid&lt;long&gt;().
        /// </summary>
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

        public bool IsPatientPhoto { get; set; }

        public T GetTag<T>()
        {
            if (!IsValid<T>())
            {
                throw new Exception($"ActionItem.Tag is not a valid {typeof(T)}");
            }
            return (T)Tag;
        }
    }
}
