namespace SYDERA
{
    /// <summary>
    /// What the program was started to do, read from its first argument (SyncService.Main).
    /// </summary>
    internal enum StartCommand
    {
        Nothing,
        UpdateByDirectory,
        QuitImmediately,
        StartFromSetup,
        ProtocolLink,
        ShowDiagnosticInformation,
        RunScript,
        StartedByService,
        SetServer
    }
}
