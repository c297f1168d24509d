namespace PritaVia.Base
{
    /// <summary>
    /// Layouts Available for the CheckinViewModel
    /// </summary>
    public enum CheckinLayouts
    {
        layoutEnterPatient,
        layoutEnterPatientFName,
        layoutEnterPatientLName,
        layoutEnterPatientBirthday,
        layoutConfirmAppt,
        layoutSuccess,
        //The same layouts under the names that the older check-in page uses.
        EnterInfo = layoutEnterPatient,
        Confirm = layoutConfirmAppt,
        Success = layoutSuccess
    }

    /// <summary>
    /// Steps in the Checkin process for the CheckinViewModel
    /// </summary>
    public enum CheckinStatus
    {
        /// <summary>
        /// Members match CheckinLayouts by name and position; add or reorder steps in both enums
        /// together.
        /// </summary>
        EnterPatient,
        EnterPatientFName,
        EnterPatientLName,
        EnterPatientBirthday,
        ConfirmAppt,
        Success,
        //The same steps under the names that the older check-in uses; it ends at Return (the success layout) and goes on to the family's list.
        NONE = EnterPatient,
        CONFIRM = ConfirmAppt,
        RETURN = Success,
        FamilyList
    }
}
