namespace BELDADEX {
    /// <summary>
    /// Members take implicit values from zero in listed order, so insert new ones only at the end.
    /// </summary>
    public enum LicenseDialogType {
        NoDialog, LicenseInfoGeneral, LicenseLimitsExceeded, LicenseLimitsWouldExceeded,LicenseTrialFirstStart,LicenseTrial,LicenseIsExpired
    }
}
