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
        layoutSuccess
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
        Success
    }
}
