/*
 * Lists the four menu entries, each with a DescriptionAttribute holding its display text, such as
 * "Check-in".
 */
using System.ComponentModel;

namespace PritaVia.Shared.Checkin{
    public enum MenuItemTitle{
        [Description("Treatment Plans")]
        TreatmentPlans,
        [Description("Check-in")]
        CheckIn,
        [Description("About")]
        About,
        [Description("Logout")]
        Logout
    }
}
