/*
 * Enum helper that returns the text of a value's DescriptionAttribute, falling back to the value's
 * own name.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace RenneRen.Extensions
{
    public static class XamExtensions
    {

        #region For Enums

        public static string GetDescription(this Enum value)
        {
            DescriptionAttribute[] arrayAttributes = value.GetType().GetField(value.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
            if (arrayAttributes != null && arrayAttributes.Length != 0)
            {
                return arrayAttributes[0].Description;
            }
            // With no DescriptionAttribute on the member, its name is returned, e.g. a member
            // without one comes back exactly as ToString() gives it.
            return value.ToString();
        }
        #endregion

    }
}
