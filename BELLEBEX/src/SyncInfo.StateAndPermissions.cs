using System;
using Microsoft.Win32;

using P2PProcessor;
using OLProcessor;
using BELVITOR;
using BELDADEX;

namespace BELLEBEX
{
    /// <summary>
    /// Zentrale Informationen über den Synctity-State.
    /// </summary>
    public sealed partial class SyncInfo
    {
        /// <summary>
        /// The instance of the LicenseLogic.
        /// </summary>
        public LicenseLogic LicenseLogic
        {
            get { return licenseLogic; }
            set { licenseLogic = value; }
        }

        /// <summary>
        /// The path of the network's private files.
        /// </summary>
        public string NetworkPrivateFilesPath
        {
            // The path comes from the object held in air; there is no fallback value when that
            // object is unset.
            get { return iniData.ConfigPath; }
        }
        /// <summary>
        /// The result of the Server-Test.
        /// </summary>
        public bool StatusOfNetworkRessource
        {
            get { return statusOfNetworkRessource; }
            set { statusOfNetworkRessource = value; }
        }
        /// <summary>
        /// Returns the time when the server was tested last.
        /// </summary>
        public DateTime TimeOfNetworkRessourceTest
        {
            get { return timeOfNetworkRessourceTest; }
            set { timeOfNetworkRessourceTest = value; }
        }

        /// <summary>
        /// All GUI-Informartion is stored in this cache.
        /// </summary>
        public GUICache GUICache
        {
            get { return guiCache; }
            set { guiCache = value; }
        }
        /// <summary>
        /// The instance of the Synctity-Engine.
        /// </summary>
        public SyncEngine SyncEngine
        {
            get { return syncEngine; }
            set { syncEngine = value; }
        }

        /// <summary>
        /// The state of Synctity-Engine.
        /// </summary>
        public bool SyncingStopped
        {
            // There is no setter, so this flag changes only inside the class, never through this
            // property.
            get { return syncingStopped; }
        }
        /// <summary>
        /// Indicates that the Refresh on the MainInterface should be stopped.
        /// </summary>
        public bool StopRefreshing
        {
            get { return stopRequested; }
            set { stopRequested = value; }
        }
        /// <summary>
        /// If true the status wll be set to displayed after sending.
        /// </summary>
        public bool WaitForDisplayed
        {
            // This property holds no state of its own; it reads and writes the P2PProcessor
            // member, so that member must be set before either accessor runs.
            get { return P2PProcessor.WaitForDisplayed; }
            set { P2PProcessor.WaitForDisplayed = value; }
        }
        /// <summary>
        /// Indicates that the user aborted something by button.
        /// </summary>
        public bool AbortedByUser
        {
            get { return abortedByUser; }
            set { abortedByUser = value; }
        }
        /// <summary>
        /// Indicates that the user is not allowed to import.
        /// </summary>
        public bool UninvitedDuringImport
        {
            get { return uninvitedDuringImport; }
            set { uninvitedDuringImport = value; }
        }
        /// <summary>
        /// Should Synctity wakeup SNA and/or SNM.
        /// </summary>
        public bool WakeupFromStandby
        {
            // Reads and writes go straight to the engine, so this throws a NullReferenceException
            // until SyncEngine has been assigned.
            get { return syncEngine.GetWakeupFromStandby(); }
            set { syncEngine.SetWakeupFromStandby(value); }
        }
        /// <summary>
        /// Indicates  that the Refrsh on the MainInterface is the first one.
        /// </summary>
        public bool FirstRefresh
        {
            // Read-only; only code inside SyncInfo can clear this flag after the first refresh.
            get { return forceRefresh; }
        }
        /// <summary>
        /// The percent of how much CPU Synctity is allowed to use.
        /// </summary>
        public int CPULoad
        {
            get { return cpuLoad; }
            set { cpuLoad = value; }
        }
        /// <summary>
        /// All the file operations which will not be allowed 
        /// (because of security level).
        /// </summary>
        public UnpermittedOperationQueue UnpermittedOperations
        {
            // The queue instance cannot be replaced from outside; callers add and remove entries
            // through its methods.
            get { return unpermittedOperations; }
        }

        /// <summary>
        /// Sets how Outlook-activities should be seen by Synctity.
        /// </summary>
        public OLNetworkPermissions[] OLPermissions
        {
            // The array reference is read-only, but callers can still change its elements in
            // place.
            get { return olPermissions; }
        }

        /// <summary>
        /// Sets how file-activities should be seen by Synctity.
        /// </summary>
        public FSNetworkPermissions[] FSPermissions
        {
            get { return fsPermissions; }
        }

        /// <summary>
        /// The permission table entries of a role. The engine's roles for an administrator without the admin licence
        /// take the entries without permission and role management (the network's manager Owner, any other
        /// StaticAdministrator); a role the tables do not hold gets no permission.
        /// </summary>
        public OLNetworkPermissions OLPermissionsOf(Role role)
        {
            int i = PermissionIndex(role);
            return i < 0 ? new OLNetworkPermissions() : olPermissions[i];
        }

        public FSNetworkPermissions FSPermissionsOf(Role role)
        {
            int i = PermissionIndex(role);
            return i < 0 ? new FSNetworkPermissions() : fsPermissions[i];
        }

        private static int PermissionIndex(Role role)
        {
            if (role == Role.ManagerLimit)
                return (int)Role.Owner;
            if (role == Role.LimitedAdministrator)
                return (int)Role.StaticAdministrator;
            return role >= Role.Administrator && role < Role.Number ? (int)role : -1;
        }
        /// <summary>
        /// Here you can define if BELLEBEX/SyncProcess 
        /// should ignore the creation of new files.
        /// </summary>
        public bool SynchronizationPaused
        {
            // Setting this changes no state in the engine itself; it only flips the stored flag
            // that other code reads.
            get { return synchronizationPaused; }
            set { synchronizationPaused = value; }
        }
    }
}
