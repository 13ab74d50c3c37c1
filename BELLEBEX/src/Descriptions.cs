/*
 * Fixed texts of the sync engine, kept as constants. The parts named 1, 2, 3 or End are fragments:
 * each begins or ends with the space or quote that separates it from a value placed between them.
 * For example, RemoveRequestForExistingFolder1 + folder + RemoveRequestForExistingFolder2 +
 * network + RemoveRequestForExistingFolder3 reads "Removing request for folder F of network N: the
 * folder does not exist". BufferFolder, NetworkID and SentRequestClone are names and values rather
 * than log lines.
 */
namespace BELLEBEX
{
    /// <summary>
    /// Texts of the sync engine: log messages, the buffer folder name, the network ID attribute of
    /// a network message and the clone type of a sent request.
    /// </summary>
    public static class Descriptions
    {
        public const string NotYet = "not yet started";
        public const string SyncEngineCreating = "SyncEngine: creating";
        /// <summary>
        /// Used as a folder name, so a change here changes the name of the folder itself.
        /// </summary>
        public const string BufferFolder = "Buffer";
        public const string ExceptionInSyncEngineConstructor = "ERROR in SyncEngine constructor: ";
        public const string BarrierInAutomaticModeWaitsStillAsAutomaticModeIsInProgess = "StopSyncRun: barrier is set, automatic mode is still in progress";
        public const string SendXMLChangedEvents = "StopSyncRun: sending XML changed events";
        public const string NoSuccessStoppingAutomaticModeStill = "StopSyncRun: no success stopping automatic mode, still running: ";
        public const string SyncRunThreadTryingToStop = "StopSyncRun: trying to stop the sync thread";
        public const string SyncRunThreadStopped = "StopSyncRun: sync thread stopped";
        public const string CannotCleanNotification = "Cannot clean up notification file: ";
        public const string P2PProcessorNotInitiated = "P2PProcessor is not initialised";
        public const string ClearUpEmptyP2PMessage = "Clearing up empty P2P message";
        public const string DeleteMySyncMessage = "Deleting own sync message";
        /// <summary>
        /// An attribute name rather than log text; changing it changes which attribute of a network
        /// message is read.
        /// </summary>
        public const string NetworkID = "networkID";
        public const string RemoveSMAsTreeToMissingOLNetwork1 = "Removing sync message of network ";
        public const string RemoveSMAsTreeToMissingOLNetwork2 = ", which is not present any more";
        /// <summary>
        /// The two parts put the message name in quotes, for example: Removing corrupted sync
        /// message "M", it could not be read.
        /// </summary>
        public const string RemoveCorrputedSMAsTreeToException1 = "Removing corrupted sync message \"";
        public const string RemoveCorrputedSMAsTreeToException2 = "\", it could not be read";
        public const string InitialDataTransferGoingOn1 = "Initial data transfer of network ";
        public const string InitialDataTransferGoingOn2 = " is going on, requests are kept";
        public const string TidyUpRequest = "Tidy up requests of network ";
        public const string RemoveRequestForExistingFolder1 = "Removing request for folder ";
        public const string RemoveRequestForExistingFolder2 = " of network ";
        public const string RemoveRequestForExistingFolder3 = ": the folder does not exist";
        public const string ExceptionInTidyUp = "ERROR in tidy up: ";
        /// <summary>
        /// The spaces on both sides let it join two values, for example an error text and the step
        /// it happened in.
        /// </summary>
        public const string ExceptionInWhile = " while: ";
        public const string ConflictsAtMyComFor = "Checking conflicts on this computer for network ";
        public const string CheckForReferenzes1 = "Checking for references of network ";
        public const string CheckForReferenzesEnd = " done";
        public const string ExisteenceCheckErrorFrom = "ERROR checking the existence of a response file: ";
        public const string DeleteOldFilesException = "ERROR deleting old files: ";
        public const string CheckConflictsInTidyup = "Checking conflicts in tidy up";
        public const string SendRequest1 = "Sending request ";
        public const string SendRequest2 = " done";
        /// <summary>
        /// A clone type value rather than a log line, so it has to keep exactly this text.
        /// </summary>
        public const string SentRequestClone = "Sent Request";
    }
}
