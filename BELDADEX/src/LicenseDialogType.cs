namespace BELDADEX {
    /// <summary>
    /// Members take implicit values from zero in listed order, so insert new ones only at the end.
    /// </summary>
    public enum LicenseDialogType {
        NoDialog, LicenseInfoGeneral, LicenseLimitsExceeded, LicenseLimitsWouldExceeded,LicenseTrialFirstStart,LicenseTrial,LicenseIsExpired,
        /// <summary>
        /// The other parts' names: NO and None are NoDialog, LicenseInformation is LicenseInfoGeneral,
        /// EXCEEDED, LicenseExceeded and LicenseExceededSmall (the exceeded text the licence logic writes)
        /// are LicenseLimitsExceeded, FirstTimeUse is LicenseTrialFirstStart, LICENCEEXPIRED is
        /// LicenseIsExpired. The names after them have no counterpart.
        /// </summary>
        NO = NoDialog,
        None = NoDialog,
        LicenseInformation = LicenseInfoGeneral,
        EXCEEDED = LicenseLimitsExceeded,
        LicenseExceeded = LicenseLimitsExceeded,
        LicenseExceededSmall = LicenseLimitsExceeded,
        FirstTimeUse = LicenseTrialFirstStart,
        LICENCEEXPIRED = LicenseIsExpired,
        NEAREXPIRATION_TRIAL = 7,
        NEAREXPIRATION_LICENSEKEY = 8,
        Hidden = 9,
        Notification = 10,
        Invitation = 11,
        Normal = 12,
        TimeLimited = 13,
        TrialLimitsExceeded = 14,
        MachineIDError = 15,
    }
}
