namespace SYDERA
{
    /// <summary>
    /// Which wizard buttons a page shows (WizardDialog.ShowCurrentAndDisableCancel).
    /// </summary>
    public enum ButtonLayout
    {
        NextBackCancel,
        NextCancel,
        Finish,
        FinishOne,
        BeginOnly,
        RetryNextCancel,
        BeginCancel,
        RetryBeginCancel,
        BeginBack,
        NextOnly,
        NextBack,
        YesNoCancel
    }
}
