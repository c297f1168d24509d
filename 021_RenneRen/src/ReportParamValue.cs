/*
 * Generic report parameter holding a typed value and flags, plus a subclass that starts from the
 * type's default value.
 */
using System;
using Newtonsoft.Json;

namespace RenneRen
{
    public class ReportParam<T> : ReportParam
    {
        public T Value { get; set; }
        public bool IsSuperficial { get; set; }
        public bool IsRequired { get; set; }
        
        /// <summary>
        /// Kept out of JSON; the default function returns false.
        /// </summary>
        [JsonIgnore]
        public Func<bool> IsHiddenFunc { get; set; } = () => false;

        public ReportParam(ReportParamType parmaType,
            T value,
            bool isSuperficial = false,
            Func<bool> isHiddenFunc = null,
            bool isRequired = false) 
            : base(parmaType)
        {
            Value = value;
            IsSuperficial = isSuperficial;
            // A null argument keeps the initializer's false-returning function, so IsHiddenFunc is
            // not null after construction.
            IsHiddenFunc = isHiddenFunc ?? IsHiddenFunc;
            IsRequired = isRequired;
        }
    }

    public class ReportLogicParam<T> : ReportParam<T>
    {
        /// <summary>
        /// Value starts as default(T), e.g. 0 for long or null for string, and every flag stays
        /// false.
        /// </summary>
        public ReportLogicParam(ReportParamType paramType) : base(paramType, default(T))
        {
        }
    }
}
