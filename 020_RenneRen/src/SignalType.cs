namespace RenneRen
{
    /// <summary>
    /// Kinds of signal, numbered explicitly from 0 to 9, so reordering keeps each value.
    /// </summary>
    public enum SignalType
    {
        Clinic = 0,
        Def = 1,
        Operatory = 2,
        Pharamacy = 3,
        Pref = 4,
        Provider = 5,
        Sms = 6,
        Unsupported = 7,
        AppointmentType = 8,
        Appointment = 9,
    }
}
