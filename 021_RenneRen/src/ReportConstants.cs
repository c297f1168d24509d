using System;

namespace RenneRen
{
    public enum ApplicationPlatform
    {
        Android,
        iOS,
        UWP,
        /// <summary>
        /// Unknown is last, so default(ApplicationPlatform) is Android, not Unknown.
        /// </summary>
        Unknown
    }

    public enum ApplicationTarget
    {
        None,
        Checkin,
        MobileWeb,
        ODhq,
        ODFullPatient,
        ODMobile
    }

    /// <summary>
    /// Values are powers of two so they combine, e.g. Blood | Plaque = 5 and Blood | Calculus = 9.
    /// </summary>
    [Flags]
    public enum BleedingFlags
    {
        None = 0,
        Blood = 1,
        Suppuration = 2,
        Plaque = 4,
        Calculus = 8,
        /// <summary>
        /// Bleeding is an alias of Blood (1), not a separate bit. ToString of 1 may return either
        /// name.
        /// </summary>
        Bleeding = Blood
    }

    public enum DefCat
    {
        Unknown,
        ApptConfirmed,
        AppointmentColors,
        MiscColors,
        BlockoutTypes,
        AccountColors,
        HolidaysAndBackgroundColors,
        ImageCats,
        LetterMergeCats,
        PayPlanCategories,
        PerioColors,
        PerioSequenceType,
        ScheduleColor,
        TxPriorities
    }

    public enum AptStatus
    {
        /// <summary>
        /// Members take implicit values from 0. Inserting one shifts every later value wherever the
        /// numbers are stored or exchanged.
        /// </summary>
        Scheduled,
        Complete,
        Unscheduled,
        Planned,
        Broken,
        UnschedList,
        PtNote
    }

    //Summary:
    //    What alignment the appointment lies.
    public enum ApptViewAlignment
    {
        //Summary:
        //    In the main Appointment View area of a stack.
        Main,
        //Summary:
        //    In the Upper or base column of a stack.
        UR,
        //Summary:
        //    In the lower or second column of a stack only.
        LR
    }

    //
    // Summary:
    //     How ApptView stacked appointments are to be used.
    public enum ApptViewStackBehavior
    {
        //
        // Summary:
        //     Stacked appointments are to be displayed vertically, which is the default.
        Vertical,
        //
        // Summary:
        //     Stacked appointments are to be placed horizontally.
        Horizontal
    }
}
