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
        Success = layoutSuccess,
        //The layouts under the names that the eClipboard check-in page uses: one page per field (first name, last name, birthdate), or all
        //on one page (SinglePage); each shows while the CheckinStatus of the same value is current.
        FirstName = layoutEnterPatient,
        LastName = layoutEnterPatientFName,
        Birthdate = layoutEnterPatientLName,
        Confirmation = layoutConfirmAppt,
        SinglePage = 7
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
        //The same steps under the names that the older check-in uses; it ends at Return (the success layout), where its checklist's
        //submission also leaves it (the family's list: no page shows one, so the success layout, which returns to the start).
        NONE = EnterPatient,
        CONFIRM = ConfirmAppt,
        RETURN = Success,
        FamilyList = Success,
        //The steps under the names that the eClipboard check-in uses: Start is the one-page form; EnterPatient asks the first name,
        //EnterFirstName the last name and EnterLastName the birthdate, one page each (FirstName, LastName, Birthday: the field asked).
        Start = 7,
        EnterFirstName = EnterPatientFName,
        EnterLastName = EnterPatientLName,
        Confirm = ConfirmAppt,
        Complete = Success,
        FirstName = EnterPatient,
        LastName = EnterPatientFName,
        Birthday = EnterPatientLName
    }
}
