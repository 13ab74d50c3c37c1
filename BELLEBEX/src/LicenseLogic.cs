/*
 * Decides whether the current license allows the user's sync networks, stops or restarts syncing
 * to match, and queues license notifications for the GUI. A LicenseLogic is built from a
 * LicenseInfo, and that license's current edition feeds a LicenseRestrictions object that supplies
 * every numeric limit. CheckLicense runs CheckLicenseRestrictions and then CheckForShowLicense.
 * Both of those call CheckLicenseLimits, which writes the shared fields bLimitsExceeded,
 * licenseExceededReason and networkWhichLeadedToLicenseExceeding, and GetLicenseText later reads
 * those fields to build the message. timeOfLastShow is shared by all the notification paths and
 * throttles how often dialogs are queued. The remaining public methods count networks, folders and
 * peers from SyncInfo.Instance for callers that display or compare them.
 */
using System;
using BELDADEX;
using BELVITOR;
using System.Windows.Forms;

namespace BELLEBEX
{
    /// <summary>
    /// Handles the license logic.
    /// </summary>
    public partial class LicenseLogic
    {
        /// <summary>
        /// Stores the current SNEdition.
        /// </summary>
        private SNEdition snedition;

        /// <summary>
        /// Stores the current license restrictions.
        /// </summary>
        private LicenseRestrictions licenseRestrictions;

        /// <summary>
        /// Stores the license info.
        /// </summary>
        private LicenseInfo licInfo;

        /// <summary>
        /// Stores if the limints are exceeded
        /// </summary>
        private bool bLimitsExceeded = false;

        /// <summary>
        /// Stores the reason why the licence limits were exceeded
        /// </summary>
        private LicenseExceededReason licenseExceededReason = LicenseExceededReason.LicenseOK;

        /// <summary>
        /// Stores the last time the license dialog was shown.
        /// </summary>
        private DateTime timeOfLastShow = DateTime.MinValue;

        /// <summary>
        /// Stores the Name of the Network that lead to the exceeding of the license limits.
        /// </summary>
        private string networkWhichLeadedToLicenseExceeding = string.Empty;

        /// <summary>
        /// How often the trial key is tried to bne renewed
        /// </summary>
        private static int NrOfTrialKeyRenewings = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseLogic"/> class.
        /// </summary>
        public LicenseLogic()
        {
        }

        /// <summary>
        /// Copies constructor.
        /// </summary>
        /// <param name="info">Info.</param>
        public LicenseLogic(LicenseInfo info)
        {
            // The parameterless constructor leaves licInfo, snedition and licenseRestrictions
            // unset. CheckLicenseLimits, CheckForShowLicense and the Max properties all read these
            // fields, so those paths need this constructor.
            licInfo = info;

            snedition = info.CurrentEdition;
            // The restrictions are derived from the edition once, here. Later edition changes must
            // go through the Edition setter so that the edition and its limits stay in step.
            licenseRestrictions = new LicenseRestrictions(snedition);
        }

        /// <summary>
        /// Checks the license.
        /// </summary>
        public void CheckLicense()
        {
            // Everything in this try block is only a notice. Any exception, such as a missing
            // server address, is swallowed so that the license checks below still run.
            try
            {
                /// Check if <see cref="LicenseInfo_FREE"/> should be used.
                if (SyncInfo.Instance != null && SyncInfo.Instance.P2PState != null)
                {
                    string strServerName = SyncInfo.Instance.P2PState.GetServerAddress();
                    // The first prefix is compared after the address is lowercased; the second is
                    // compared as it stands.
                    if (strServerName.ToLower().StartsWith("int-sv") ||
                        strServerName.StartsWith("dev-host"))
                    {
                        // MessageBox.Show is modal, so the license checks below wait until the
                        // user closes this box.
                        DialogResult dlr = MessageBox.Show("For testing purpose the online service is currently using the FREE server. This server only has limit of maximum 10 peers per online group.",
                                                            "LicenseInfo_FREE used");
                    }
                }
            }
            catch
            {
            }
            SyncInfo.Instance.InfoLog.WriteTrace("Scheck restrictions", false);
            // Restrictions run first, so syncing is stopped or restarted and any exceeded
            // notification is queued before CheckForShowLicense runs. The timeOfLastShow that the
            // restriction check may set then throttles CheckForShowLicense's own dialogs.
            CheckLicenseRestrictions();

            SyncInfo.Instance.InfoLog.WriteTrace("Scheck for show license", false);
            CheckForShowLicense();

            SyncInfo.Instance.InfoLog.WriteTrace("End of check license", false);
        }

        /// <summary>
        /// Checks the license followed by symbols.
        /// </summary>
        public void CheckLicenseLimits()
        {
            // An expired license exceeds the license limits
            bLimitsExceeded = this.licInfo.IsExpired();
            // If the license is expired, the reason is fixed as LicenseExpired before any network
            // is looked at.
            if (bLimitsExceeded)
            {
                licenseExceededReason = LicenseExceededReason.LicenseExpired;
            }

            // Each block below runs only while no limit has been found yet. The first failing
            // check therefore decides the reason, in this order: expiry, online peers, online
            // networks, online folders, online emails, then the friend-to-friend checks. The
            // online network count is the exception: it is tested even after a peer overflow, and
            // it then overwrites both the reason and the network name.
            if (bLimitsExceeded == false && SyncInfo.Instance.OLNetworks != null)
            {
                // Check the exceeding of number of online networks
                int existingNets = 0;
                // Both counters include only networks whose status is not UNKNOWN; a network in
                // any other status counts toward the limits.
                int existingPFolders = 0;
                // Leaving this loop with break on a peer overflow also stops the counting, so
                // existingNets then covers only the networks seen up to that point.
                foreach (OLNetwork onet in SyncInfo.Instance.OLNetworks)
                {
                    if (onet.Status != NetworkStatus.UNKNOWN)
                    {
                        existingNets++;

                        // Peers must be non-null before the non-mobile peer count is compared.
                        // Mobile peers are left out of the MaxOLPeers limit. Example: with a limit
                        // of 10, eleven non-mobile peers exceed it and ten do not, because the
                        // test is strictly greater.
                        if (onet.Peers != null)
                        {
                            /// Check the exceeding of maximum online peers
                            if (onet.NotMobilePeers.Count > licenseRestrictions.MaxOLPeers)
                            {
                                SyncInfo.Instance.InfoLog.Write("To many peers online network: " + onet.NetworkName + " - Peers: " + onet.Peers.Count + " Max: " + licenseRestrictions.MaxOLPeers, true);
                                bLimitsExceeded = true;
                                licenseExceededReason = LicenseExceededReason.MaxOLPeersExceeded;
                                // The network name is kept so that GetLicenseText can put it into
                                // the message in place of XXX-NETWORK-NAME-XXX.
                                networkWhichLeadedToLicenseExceeding = onet.NetworkName;
                                break;
                            }
                        }
                        if (onet.PrivateFolders != null)
                        {
                            // Private folders are summed across all counted networks and compared
                            // with MaxOLFolders only after the loop. Example: 3 + 4 folders
                            // against a limit of 5 gives 7 > 5, which exceeds.
                            existingPFolders += onet.PrivateFolders.Count;
                        }
                    }
                }

                // Example: with MaxOLNetworks at 2, three networks not in UNKNOWN status give 3 >
                // 2. The name is cleared because no single network is to blame.
                if (existingNets > licenseRestrictions.MaxOLNetworks)
                {
                    SyncInfo.Instance.InfoLog.Write("To many online networks - Networks: " + existingNets + " Max: " + licenseRestrictions.MaxOLNetworks, true);
                    bLimitsExceeded = true;
                    licenseExceededReason = LicenseExceededReason.MaxOLNetworksExceeded;
                    networkWhichLeadedToLicenseExceeding = string.Empty;
                }

                if (bLimitsExceeded == false)
                {
                    if (existingPFolders > licenseRestrictions.MaxOLFolders)
                    {
                        // Whole-account limits such as this one clear the stored network name,
                        // since GetLicenseText uses no name for them.
                        SyncInfo.Instance.InfoLog.Write("To many private folders - Folders: " + existingPFolders + " Max: " + licenseRestrictions.MaxOLFolders, true);
                        bLimitsExceeded = true;
                        licenseExceededReason = LicenseExceededReason.MaxOLFoldersExceeded;
                        networkWhichLeadedToLicenseExceeding = string.Empty;
                    }
                }

                //Check if an online network with a invalid email exists
                if (bLimitsExceeded == false && licInfo != null)
                {
                    // Only personal and free licenses restrict membership this way. A group counts
                    // as exceeded as soon as it holds a peer whose email differs, ignoring case,
                    // from this peer's email, so every member must use the same account email.
                    if (licInfo.IsPersonal || licInfo.IsFree)
                    {
                        foreach (OLNetwork onet in SyncInfo.Instance.OLNetworks)
                        {
                            if (onet.Status != NetworkStatus.UNKNOWN)
                            {
                                if (onet.Peers != null)
                                {
                                    foreach (SNNetworkPeer peer in onet.Peers)
                                    {
                                        if (peer.UserEmail.ToLower() != SyncInfo.Instance.ThisPeer.EmailAddress.ToLower())
                                        {
                                            bLimitsExceeded = true;
                                            licenseExceededReason = LicenseExceededReason.P2PUserOfOnlineGroupExceeded;
                                            networkWhichLeadedToLicenseExceeding = onet.NetworkName;
                                        }

                                        // This inner break and the outer one at the end of each
                                        // network stop both loops at the first foreign peer, so
                                        // the reason and name refer to that network.
                                        if (bLimitsExceeded)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            if (bLimitsExceeded)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // The friend-to-friend checks mirror the online ones, using MaxFSPeers and
            // MaxFSNetworks, with no folder limit in this pass. They are skipped entirely once
            // expiry or an online limit has been found.
            if (bLimitsExceeded == false && SyncInfo.Instance.FSNetworks != null)
            {
                // Check the exceeding of number of friend to friend networks
                int existingFSNets = 0;
                foreach (FSNetwork fsnet in SyncInfo.Instance.FSNetworks)
                {
                    if (fsnet.Status != NetworkStatus.UNKNOWN)
                    {
                        existingFSNets++;

                        // As with online networks, only non-mobile peers count, and the first
                        // overflowing network ends the loop.
                        if (fsnet.Peers != null)
                        {
                            /// Check the exceeding of maximum friend to friend peers
                            if (fsnet.NotMobilePeers.Count > licenseRestrictions.MaxFSPeers)
                            {
                                SyncInfo.Instance.InfoLog.Write("To many peers in friend to friend network: " + fsnet.NetworkName + " - Peers: " + fsnet.Peers.Count + " Max: " + licenseRestrictions.MaxFSPeers, true);
                                bLimitsExceeded = true;
                                licenseExceededReason = LicenseExceededReason.MaxFSPeersExceeded;
                                networkWhichLeadedToLicenseExceeding = fsnet.NetworkName;
                                break;
                            }
                        }
                    }
                }

                // Like the online count, this check runs even after a peer overflow, and it then
                // replaces the peer reason with MaxFSNetworksExceeded.
                if (existingFSNets > licenseRestrictions.MaxFSNetworks)
                {
                    SyncInfo.Instance.InfoLog.Write("To many friend to friend networks - Networks: " + existingFSNets + " Max: " + licenseRestrictions.MaxFSNetworks, true);
                    bLimitsExceeded = true;
                    licenseExceededReason = LicenseExceededReason.MaxFSNetworksExceeded;
                    networkWhichLeadedToLicenseExceeding = string.Empty;
                }

                //Check if an friend to friend network with a invalid email exists
                if (bLimitsExceeded == false && licInfo != null)
                {
                    // The same single-email rule applies as for online groups, reported here as
                    // P2PUserOfFSGroupExceeded.
                    if (licInfo.IsPersonal || licInfo.IsFree)
                    {
                        foreach (FSNetwork fsnet in SyncInfo.Instance.FSNetworks)
                        {
                            if (fsnet.Status != NetworkStatus.UNKNOWN)
                            {
                                if (fsnet.Peers != null)
                                {
                                    foreach (SNNetworkPeer peer in fsnet.Peers)
                                    {
                                        if (peer.UserEmail.ToLower() != SyncInfo.Instance.ThisPeer.EmailAddress.ToLower())
                                        {
                                            bLimitsExceeded = true;
                                            licenseExceededReason = LicenseExceededReason.P2PUserOfFSGroupExceeded;
                                            networkWhichLeadedToLicenseExceeding = fsnet.NetworkName;
                                        }

                                        if (bLimitsExceeded)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            if (bLimitsExceeded)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the license restrictions. Happens at startup.
        /// </summary>
        public void CheckLicenseRestrictions()
        {
            try
            {
                /// Check if the license limits are exceeded
                bool bLicenseLimitsExceeded;

                // The previous result is read before CheckLicenseLimits overwrites it. The
                // notification below therefore fires only on a change from within limits to
                // exceeded, not on every call while the limits stay exceeded.
                bool oldExceeding = this.LicenseLimitsExceeded;

                CheckLicenseLimits();

                // Check if it is admissible to restart syncing in case of exceeding
                if (SyncInfo.Instance.SyncingStopped == true && this.LicenseLimitsExceeded == false)
                {
                    // Syncing that was stopped earlier is restarted as soon as a recheck finds no
                    // limit exceeded.
                    SyncInfo.Instance.InfoLog.Write("Account activated - restart syncing", false);
                    SyncInfo.Instance.RestartSyncing();
                }

                bLicenseLimitsExceeded = this.LicenseLimitsExceeded;

                /// If the syncing is stoped the dialog should be show anyway
                if (SyncInfo.Instance.SyncingStopped == false)
                {
                    // Example: the first call finds 3 networks over a limit of 2 while
                    // oldExceeding is false, so one notification is queued; a second call that is
                    // still over the limit queues nothing here. Stamping timeOfLastShow also
                    // delays the 30-second and one-day dialog paths in CheckForShowLicense.
                    if (bLicenseLimitsExceeded == true && oldExceeding == false)
                    {
                        timeOfLastShow = DateTime.Now;

                        // The text is built after CheckLicenseLimits, so it uses the reason and
                        // network name just found.
                        string strText = GetLicenseText(LicenseDialogType.EXCEEDED);

                        // Expiry gets its own dialog type name so the GUI can tell it apart from a
                        // limit overflow; both carry text from GetLicenseText.
                        if (licenseExceededReason == LicenseExceededReason.LicenseExpired)
                        {
                            SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(
                                new UserNotification(UserNotification.ActionType.NOACTION,
                                                     UserNotification.NotificationButtons.OK,
                                                     BELDADEX.LicenseDialogType.LICENCEEXPIRED.ToString(),
                                                     strText));
                        }
                        else
                        {                                
                            SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(
                                new UserNotification(UserNotification.ActionType.NOACTION,
                                                     UserNotification.NotificationButtons.OK,
                                                     BELDADEX.LicenseDialogType.EXCEEDED.ToString(),
                                                     strText));
                        }
                    }

                    // Expiry alone does not stop syncing here, but every other reason does. This
                    // holds even when no notification was queued above because the state did not
                    // change.
                    if (bLicenseLimitsExceeded && licenseExceededReason != LicenseExceededReason.LicenseExpired)
                    {
                        SyncInfo.Instance.InfoLog.Write("Syncing only starts when all account licensing limit checks pass, Stopping syncing", true);
                        SyncInfo.Instance.StopSyncing();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failed check leaves bLimitsExceeded
                // and the syncing state as they were at the point of failure.
                SyncInfo.Instance.InfoLog.Write("Exception: " + ex.ToString(), true);
            }
            SyncInfo.Instance.InfoLog.WriteTrace("End of restrictions", false);
        }

        /// <summary>
        /// Determines the dialog type at program startup.
        /// </summary>
        /// <returns></returns>
        public LicenseDialogType DialogTypeAtStartup(string strAction, bool firstStart)
        {
            LicenseDialogType ldt = LicenseDialogType.NO;       
            
            
            // A DaysLeft of -1 skips the warning altogether. Otherwise the warning fires at
            // exactly 15 days left or at 5 or fewer: 15 and 3 warn, while 10 does not. The trial
            // flag only chooses which near-expiration type is returned.
            if (licInfo.DaysLeft() != -1)
            {
                if (licInfo.DaysLeft() == 15 || licInfo.DaysLeft() <= 5)
                {
                    if (licInfo.IsTrial)
                    {
                        ldt = LicenseDialogType.NEAREXPIRATION_TRIAL;
                    }
                    else
                    {
                        ldt = LicenseDialogType.NEAREXPIRATION_LICENSEKEY;
                    }
                }                
            }

            if (ldt != LicenseDialogType.NO)
            {
                // Recording the time here makes CheckForShowLicense wait at least a day before its
                // own near-expiration dialog, because its ts.Days test measures from this moment.
                timeOfLastShow = DateTime.Now;
            }

            return ldt;
        }
        

        /// <summary>
        /// Checks if the license dialog should be showen.
        /// </summary>
        public void CheckForShowLicense()
        {
            DateTime dtInstallDate = licInfo.GetFirstInstallDate(false);

            /// Update Hidden License file
            licInfo.CheckForHiddenLicenseFile();

            // Activate TrialKey, if expired
            LicenseDialogType ldt = LicenseDialogType.NO;
            // An expired license takes the renewal path and skips CheckLicenseLimits. A valid
            // license is checked against the limits, and the code goes on to the reminder dialogs
            // below only if no limit is exceeded.
            if (licInfo.IsExpired() == true)
            {
                // Activate Trial of accounting is pending
                if (string.IsNullOrEmpty(licInfo.LicenseKey) == false && LicenseLogic.NrOfTrialKeyRenewings < 5)
                {
                    // NrOfTrialKeyRenewings is static, so the cap of five attempts holds across
                    // every LicenseLogic instance for the life of the process. Once the cap is
                    // reached, or if no key is stored, only a log line is written.
                    bool callSucceeded = true;                                                   
                    LicenseLogic.NrOfTrialKeyRenewings++;                    
                    SyncInfo.Instance.InfoLog.WriteTrace("Try to renew trail key - TrialKeyTries: " + LicenseLogic.NrOfTrialKeyRenewings, false);
                    try
                    {
                        // Activate reports a failed call through callSucceeded and a status
                        // through its return value. Only callSucceeded true together with status 0
                        // is treated as success.
                        int nRes = licInfo.Activate(licInfo.LicenseKey, 
                                                    SyncInfo.Instance.ThisPeer.EmailAddress, 
                                                    SyncInfo.Instance.ThisPeer.PeerName, 
                                                    SyncInfo.Instance.ThisPeer.p2pPeerID, 
                                                    SyncInfo.Instance.Language.GetActiveLanguageShort(), 
                                                    out callSucceeded);

                        if (callSucceeded == false)
                        {
                            SyncInfo.Instance.InfoLog.WriteTrace("ActivateTrial Failed: ", true);
                        }
                        else if (nRes == 0)
                        {
                            // Going through the Edition setter also updates licenseRestrictions,
                            // so the next limit check uses the new edition's limits.
                            this.Edition = licInfo.CurrentEdition;
                            SyncInfo.Instance.InfoLog.WriteTrace("ActivateTrial succeded", true);
                        }
                        else
                        {
                            SyncInfo.Instance.InfoLog.WriteTrace("ActivateTrial error: " + nRes.ToString(), true);
                        }
                        // The method ends after any activation attempt that did not throw,
                        // whatever its outcome, so no dialog is queued on this call. An exception
                        // instead falls through to the reminder logic below.
                        return;
                    }
                    catch (Exception ee)
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace("ActivateTrial Exeption: " + ee.ToString(), true);
                        SyncInfo.Instance.InfoLog.Write("No valid trius key for ActivateTrial", true);
                    }
                }
                else
                {
                    SyncInfo.Instance.InfoLog.Write("No valid trius key for ActivateTrial", true);
                }
            }
            else
            {
                // The freshly computed bLimitsExceeded is used directly here, whereas
                // CheckLicenseRestrictions compares it with the previous value.
                CheckLicenseLimits();
                if (bLimitsExceeded)
                {
                    SyncInfo.Instance.InfoLog.Write("Exceeding of license limits - close Syncing", true);

                    // Stop syncing, when license limits are exceeded
                    if (SyncInfo.Instance.SyncingStopped == false)
                    {
                        // Syncing is stopped only if it is not already stopped, so repeated calls
                        // do not stop it twice.
                        SyncInfo.Instance.StopSyncing();
                    }

                    /// Show license dialog if it wasn't shown for the last 30 seconds
                    if (timeOfLastShow.AddSeconds(30) < DateTime.Now)
                    {
                        // The exceeded text is queued at most once every 30 seconds: a call 20
                        // seconds after the last show queues nothing, and one 31 seconds after
                        // queues again. Because timeOfLastShow starts at DateTime.MinValue, the
                        // first call always passes this test.
                        string strText = GetLicenseText(LicenseDialogType.EXCEEDED);
                        SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(
                            new UserNotification(UserNotification.ActionType.NOACTION,
                                                 UserNotification.NotificationButtons.OK,
                                                 BELDADEX.LicenseDialogType.EXCEEDED.ToString(),
                                                 strText));
                        timeOfLastShow = DateTime.Now;
                    }
                    // Returning here keeps the trial and near-expiration reminders from being
                    // queued while a limit is exceeded.
                    return;
                }
            }

            // While timeOfLastShow is still DateTime.MinValue, ts spans thousands of years, so the
            // one-day test never holds back the first reminder.
            TimeSpan ts = DateTime.Now - timeOfLastShow;

            // A trial can be reminded about on any day, but a limited license only at exactly 15
            // or at 5 or fewer days left. A non-trial license whose edition has an UNLIMITED
            // duration never gets this reminder.
            if (licInfo.IsTrial || (snedition.DurationType != DurationType.UNLIMITED && (licInfo.DaysLeft() == 15 || licInfo.DaysLeft() <= 5)))
            {
                /// Show no dialog if it was not showen for the last 1 day.
                if (ts.Days >= 1)
                {
                    // ts.Days counts whole days, so 23 hours since the last show gives 0 and
                    // nothing is queued. The DoNotRememberLicense setting suppresses only the
                    // near-expiration dialog for keys, not the trial reminder.
                    if (licInfo.IsTrial)
                    {
                        ldt = LicenseDialogType.NEAREXPIRATION_TRIAL;
                    }
                    else if (bLimitsExceeded)
                    {
                        ldt = LicenseDialogType.EXCEEDED;
                    }
                    else if (SyncInfo.Instance.IniData.DoNotRememberLicense == true)
                    {
                        ldt = LicenseDialogType.NO;
                    }
                    else
                    {
                        ldt = LicenseDialogType.NEAREXPIRATION_LICENSEKEY;
                    }
                }                
            }

            // Example of the first-day test: with DaysTrialExpiresAfter at 30, a DaysLeft of 30 is
            // greater than 29 and gets a notification with empty text, while 29 and below get the
            // full text.
            if (ldt != LicenseDialogType.NO)
            {
                /// Show the trial notification without text on the first trial day
                if (ldt == LicenseDialogType.NEAREXPIRATION_TRIAL &&
                    licInfo.DaysLeft() > (licInfo.currentEdition.DaysTrialExpiresAfter-1))
                {
                    timeOfLastShow = DateTime.Now;

                    SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(
                        new UserNotification(UserNotification.ActionType.TRIALMESSAGE,
                                             UserNotification.NotificationButtons.OK,
                                             ldt.ToString(),
                                             string.Empty));
                }
                else
                {
                    // Outside the first trial day, two notifications are queued with the same
                    // dialog type and text, one as TRIALMESSAGE and one as NOACTION.
                    timeOfLastShow = DateTime.Now;

                    string strText = GetLicenseText(ldt);
                    SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(
                        new UserNotification(UserNotification.ActionType.TRIALMESSAGE,
                                             UserNotification.NotificationButtons.OK,
                                             ldt.ToString(),
                                             strText));

                    SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(
                        new UserNotification(UserNotification.ActionType.NOACTION,
                                             UserNotification.NotificationButtons.OK,
                                             ldt.ToString(),
                                             strText));
                }
            }
        }

        /// <summary>
        /// Retuns the current existing online networks.
        /// </summary>
        /// <returns></returns>
        public int ExistingOLNetworks()
        {
            // Returns 0 when the list is null. Otherwise it counts networks whose status is not
            // UNKNOWN, the same rule CheckLicenseLimits applies, so GetLicenseText shows the kind
            // of number that was compared.
            if (SyncInfo.Instance.OLNetworks == null)
            {
                return 0;
            }

            int cnt = 0;

            foreach (OLNetwork onet in SyncInfo.Instance.OLNetworks)
            {
                if (onet.Status != NetworkStatus.UNKNOWN)
                {
                    cnt++;
                }
            }

            return cnt;
        }

        /// <summary>
        /// Retuns the current existing friend to friend networks.
        /// </summary>
        /// <returns></returns>
        public int ExistingFSNetworks()
        {
            // Returns 0 for a null list and otherwise applies the same status rule as the
            // friend-to-friend network count in CheckLicenseLimits.
            if (SyncInfo.Instance.FSNetworks == null)
            {
                return 0;
            }

            int cnt = 0;

            foreach (FSNetwork fsnet in SyncInfo.Instance.FSNetworks)
            {
                if (fsnet.Status != NetworkStatus.UNKNOWN)
                {
                    cnt++;
                }
            }

            return cnt;
        }


        /// <summary>
        /// Retuns the current existing private folders of all online networks.
        /// </summary>
        /// <returns></returns>
        public int ExistingOLFolders()
        {
            if (SyncInfo.Instance.OLNetworks == null)
            {
                return 0;
            }

            int cnt = 0;

            foreach (OLNetwork onet in SyncInfo.Instance.OLNetworks)
            {
                // Only networks in WAITING_FOR_NETWORK_CONFIRM status contribute here, whereas the
                // folder sum in CheckLicenseLimits takes every status except UNKNOWN.
                if (onet.Status == NetworkStatus.WAITING_FOR_NETWORK_CONFIRM)
                { 
                    cnt += onet.PrivateFolders.Count;
                }            
            }

            return cnt;
        }

        /// <summary>
        /// Tries to find the peers of an invited network.
        /// </summary>
        /// <param name="networkName"></param>
        /// <param name="networkID"></param>
        /// <param name="complete"></param>
        /// <returns></returns>
        public int PeersOfInvitedNetwork(string networkName, string networkID, bool complete, out System.Collections.ArrayList users)
        {
            string netID = string.Empty; ;
            bool isOwner = false;
            string nrOfInvitedPeers = string.Empty;
            string nrOfInvitedPeersWhichAccepted = string.Empty;
            P2PState p2pstate = SyncInfo.Instance.P2PState;

            // GetInfoAboutInvitation fills users along with the ownership and count outputs; the
            // counts arrive as strings and are parsed below.
            netID = p2pstate.GetInfoAboutInvitation(networkName, networkID, complete, out isOwner, out nrOfInvitedPeers, out users, out nrOfInvitedPeersWhichAccepted);


            // A return of -1 means this peer is not the owner or the invitation data is
            // incomplete, which keeps it apart from a result of zero free invitations.
            if (isOwner == false || netID == string.Empty || nrOfInvitedPeers == string.Empty)
            {
                return -1;
            }

            /// <summary>
            /// Stores the number of invited peers
            /// </summary>
            int nrOfPeers = 1;


            /// parse data
            try
            {
                // An invited count that does not parse keeps the default of 1, and a bad accepted
                // count keeps 0.
                nrOfPeers = int.Parse(nrOfInvitedPeers);
            }
            catch
            {
            }

            /// <summary>
            /// Stores the number of invited peers which accepted
            /// </summary>
            int nrAccepted = 0;

            try
            {
                nrAccepted = int.Parse(nrOfInvitedPeersWhichAccepted);
            }
            catch
            {
            }

            /// <summary>
            /// Stores the capacity to accept further invitations
            /// </summary>
            int freeInvotes = nrOfPeers - nrAccepted;

            // Example: "5" invited and "2" accepted return 3; an unparsable invited count with "1"
            // accepted returns 0.
            return freeInvotes;
        }

        /// <summary>
        /// Tries to find the folders of an invited network.
        /// </summary>
        /// <param name="networkName"></param>
        /// <param name="networkID"></param>
        /// <returns></returns>
        public int FoldersOfInvitedNetwork(string networkName, string networkID)
        {
            // Passes both arguments straight to SyncInfo and returns its count unchanged.
            return SyncInfo.Instance.GetNumberFoldersOfInvitedNetwork(networkName, networkID);
        }

        /// <summary>
        /// Returns the number of peers for one online network.
        /// </summary>
        /// <param name="networkID"></param>
        /// <returns></returns>
        public int PeersOfOLNetwork(string networkID)
        {
            // A return of -1 means no network has this ID, its status is UNKNOWN, or it has no
            // peer list. Otherwise the count includes mobile peers, unlike the limit check, which
            // uses NotMobilePeers.
            OLNetwork onet = SyncInfo.Instance.GetOLNetworkByID(networkID);

            if (onet != null)
            {
                if (onet.Status != NetworkStatus.UNKNOWN && onet.Peers != null)
                {
                    return onet.Peers.Count;
                }
            }

            return -1;
        }

        /// <summary>
        /// MOBILE
        /// Returns the number of mobile peers for one online network.
        /// </summary>
        /// <param name="networkID"></param>
        /// <returns></returns>
        public int MobilePeersOfOLNetwork(string networkID)
        {
            OLNetwork onet = SyncInfo.Instance.GetOLNetworkByID(networkID);

            if (onet != null)
            {
                if (onet.Status != NetworkStatus.UNKNOWN && onet.Peers != null)
                {
                    // The -1 rules are the same as in PeersOfOLNetwork, with the null test on
                    // Peers, but only the MobilePeers subset is counted.
                    return onet.MobilePeers.Count;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the number of not mobile peers for one online network.
        /// MOBILE
        /// </summary>
        /// <param name="networkID"></param>
        /// <returns></returns>
        public int NotMobilePeersOfOLNetwork(string networkID)
        {
            OLNetwork onet = SyncInfo.Instance.GetOLNetworkByID(networkID);

            if (onet != null)
            {
                if (onet.Status != NetworkStatus.UNKNOWN && onet.Peers != null)
                {
                    // This is the count that CheckLicenseLimits compares with MaxOLPeers; -1
                    // follows the same rules as PeersOfOLNetwork.
                    return onet.NotMobilePeers.Count;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the number of peers for one friend to friend network.
        /// </summary>
        /// <param name="networkID"></param>
        /// <returns></returns>
        public int PeersOfFSNetwork(string networkID)
        {
            // A return of -1 means no friend-to-friend network has this ID, its status is UNKNOWN,
            // or it has no peer list; otherwise mobile peers are included.
            FSNetwork fsnet = SyncInfo.Instance.GetFSNetworkByID(networkID);

            if (fsnet != null)
            {
                if (fsnet.Status != NetworkStatus.UNKNOWN && fsnet.Peers != null)
                {
                    return fsnet.Peers.Count;
                }
            }

            return -1;
        }

        /// <summary>
        /// MOBILE
        /// Returns the number of mobile peers for one friend to friend network.
        /// </summary>
        /// <param name="networkID"></param>
        /// <returns></returns>
        public int MobilePeersOfFSNetwork(string networkID)
        {
            FSNetwork fsnet = SyncInfo.Instance.GetFSNetworkByID(networkID);

            if (fsnet != null)
            {
                if (fsnet.Status != NetworkStatus.UNKNOWN && fsnet.Peers != null)
                {
                    // Same -1 rules as PeersOfFSNetwork, counting only the MobilePeers subset.
                    return fsnet.MobilePeers.Count;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the number of not mobile peers for one friend to friend network.
        /// MOBILE
        /// </summary>
        /// <param name="networkID"></param>
        /// <returns></returns>
        public int NotMobilePeersOfFSNetwork(string networkID)
        {
            FSNetwork fsnet = SyncInfo.Instance.GetFSNetworkByID(networkID);

            if (fsnet != null)
            {
                if (fsnet.Status != NetworkStatus.UNKNOWN && fsnet.Peers != null)
                {
                    // This is the count that CheckLicenseLimits compares with MaxFSPeers, or -1
                    // under the same rules as PeersOfFSNetwork.
                    return fsnet.NotMobilePeers.Count;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the license dialog text.
        /// </summary>
        /// <param name="type">Type.</param>
        /// <returns>License dialog text.</returns>
        public string GetLicenseText(LicenseDialogType type)
        {
            string strExceeded = string.Empty;

            // Only the EXCEEDED type with a reason other than LicenseOK yields text. Every other
            // input, including the near-expiration types passed in from CheckForShowLicense,
            // returns an empty string.
            if (type == LicenseDialogType.EXCEEDED && licenseExceededReason != LicenseExceededReason.LicenseOK)
            {
                LicenseExceededReason reason = licenseExceededReason;

                switch (reason)
                {
                    case LicenseExceededReason.MaxFSNetworksExceeded:
                        // Each limit case follows the same pattern: the translated header, then
                        // the MAX_FS_NETWORKS_STR placeholder, then a reason-specific translated
                        // suffix. Replace then swaps every occurrence of the placeholder for the
                        // relevant limit, and where present swaps FS_CUR_PEERS_STR for the current
                        // count. Example: MaxFSNetworks of 3 with 4 existing networks puts 3 and 4
                        // into those slots.
                        strExceeded = SyncInfo.Instance.Language.TransMsg(LanguageKeys._192_LICENSEDIALOG_EXCEEDED) + MAX_FS_NETWORKS_STR;
                        strExceeded += SyncInfo.Instance.Language.TransMsg(LanguageKeys._193_LICENSEDIALOG_SUFFIX_MAX_FS_NETS);
                        strExceeded = strExceeded.Replace(MAX_FS_NETWORKS_STR, MaxFSNetworks.ToString());
                        strExceeded = strExceeded.Replace(FS_CUR_PEERS_STR, ExistingFSNetworks().ToString());
                        break;

                    case LicenseExceededReason.MaxOLNetworksExceeded:
                        strExceeded = SyncInfo.Instance.Language.TransMsg(LanguageKeys._192_LICENSEDIALOG_EXCEEDED) + MAX_FS_NETWORKS_STR;
                        strExceeded += SyncInfo.Instance.Language.TransMsg(LanguageKeys._194_LICENSEDIALOG_SUFFIX_MAX_OL_NETS);
                        strExceeded = strExceeded.Replace(MAX_FS_NETWORKS_STR, MaxOLNetworks.ToString());
                        strExceeded = strExceeded.Replace(FS_CUR_PEERS_STR, ExistingOLNetworks().ToString());
                        break;

                    case LicenseExceededReason.MaxFSPeersExceeded:
                        strExceeded = SyncInfo.Instance.Language.TransMsg(LanguageKeys._192_LICENSEDIALOG_EXCEEDED) + MAX_FS_NETWORKS_STR;
                        strExceeded += SyncInfo.Instance.Language.TransMsg(LanguageKeys._195_LICENSEDIALOG_SUFFIX_MAX_FS_PEERS);
                        strExceeded = strExceeded.Replace(MAX_FS_NETWORKS_STR, MaxFSPeers.ToString());
                        // The network name stored by CheckLicenseLimits fills the
                        // XXX-NETWORK-NAME-XXX slot in the suffix.
                        strExceeded = strExceeded.Replace("XXX-NETWORK-NAME-XXX", this.networkWhichLeadedToLicenseExceeding);
                        break;

                    case LicenseExceededReason.MaxOLPeersExceeded:
                        strExceeded = SyncInfo.Instance.Language.TransMsg(LanguageKeys._192_LICENSEDIALOG_EXCEEDED) + MAX_FS_NETWORKS_STR;
                        strExceeded += SyncInfo.Instance.Language.TransMsg(LanguageKeys._196_LICENSEDIALOG_SUFFIX_MAX_OL_PEERS);
                        strExceeded = strExceeded.Replace(MAX_FS_NETWORKS_STR, MaxOLPeers.ToString());
                        strExceeded = strExceeded.Replace("XXX-NETWORK-NAME-XXX", this.networkWhichLeadedToLicenseExceeding);
                        break;

                    case LicenseExceededReason.MaxOLFoldersExceeded:
                        strExceeded = SyncInfo.Instance.Language.TransMsg(LanguageKeys._192_LICENSEDIALOG_EXCEEDED) + MAX_FS_NETWORKS_STR;
                        strExceeded += SyncInfo.Instance.Language.TransMsg(LanguageKeys._197_LICENSEDIALOG_SUFFIX_MAX_OL_FOLDERS);
                        strExceeded = strExceeded.Replace(MAX_FS_NETWORKS_STR, MaxOLFolders.ToString());
                        break;

                    case LicenseExceededReason.LicenseExpired:
                        // Expiry uses a single translated text with no placeholders.
                        strExceeded = SyncInfo.Instance.Language.TransMsg(LanguageKeys._723_LICENSEDIALOG_EXPIRED);                        
                        break;

                    case LicenseExceededReason.P2PUserOfFSGroupExceeded:
                        strExceeded = SyncInfo.Instance.Language.TransMsg(LanguageKeys._192_LICENSEDIALOG_EXCEEDED) + MAX_FS_NETWORKS_STR;
                        strExceeded += SyncInfo.Instance.Language.TransMsg(LanguageKeys._295_LICENSEDIALOG_SUFFIX_P2P_PEERS);
                        strExceeded = strExceeded.Replace("XXX-NETWORK-NAME-XXX", this.networkWhichLeadedToLicenseExceeding);
                        break;

                    case LicenseExceededReason.P2PUserOfOnlineGroupExceeded:
                        strExceeded = SyncInfo.Instance.Language.TransMsg(LanguageKeys._192_LICENSEDIALOG_EXCEEDED) + MAX_FS_NETWORKS_STR;
                        strExceeded += SyncInfo.Instance.Language.TransMsg(LanguageKeys._294_LICENSEDIALOG_SUFFIX_P2P_PEERS);
                        strExceeded = strExceeded.Replace("XXX-NETWORK-NAME-XXX", this.networkWhichLeadedToLicenseExceeding);
                        break;

                }
            }

            return strExceeded;
        }

        /// <summary>
        /// Gets or sets the edition.
        /// </summary>
        /// <value>The edition.</value>
        public SNEdition Edition
        {
            get
            {
                return snedition;
            }

            set
            {
                // The setter updates the edition and its restrictions together, so the Max
                // properties and the next limit check follow the new edition. It needs
                // licenseRestrictions to exist, which only the LicenseInfo constructor provides.
                snedition = value;

                licenseRestrictions.Edition = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the license limits are exceeded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if exceeded; otherwise, <c>false</c>.
        /// </value>
        public bool LicenseLimitsExceeded
        {
            get
            {
                // Reflects the last CheckLicenseLimits run and is false before any run has
                // happened.
                return bLimitsExceeded;
            }
        }

        /// <summary>
        /// Gets the max one line folders.
        /// </summary>
        /// <value>The max one line folders.</value>
        public int MaxOLFolders
        {
            get
            {
                // Every Max property reads from licenseRestrictions, so all of them change when
                // Edition is set.
                return licenseRestrictions.MaxOLFolders;
            }
        }

        /// <summary>
        /// Gets the max online peers.
        /// </summary>
        /// <value>The max online peers.</value>
        public int MaxOLPeers
        {
            get
            {
                return licenseRestrictions.MaxOLPeers;
            }
        }

        /// <summary>
        /// Gets the max online networks.
        /// </summary>
        /// <value>The max online networks.</value>
        public int MaxOLNetworks
        {
            get
            {
                return licenseRestrictions.MaxOLNetworks;
            }
        }

        /// <summary>
        /// Gets the max friend to friend folders.
        /// </summary>
        /// <value>The max friend to friend folders.</value>
        public int MaxFSFolders
        {
            get
            {
                return licenseRestrictions.MaxFSFolders;
            }
        }

        /// <summary>
        /// Gets the max friend to friend peers.
        /// </summary>
        /// <value>The max friend to friend peers.</value>
        public int MaxFSPeers
        {
            get
            {
                return licenseRestrictions.MaxFSPeers;
            }
        }

        /// <summary>
        /// Gets the max friend to friend networks.
        /// </summary>
        /// <value>The max friend to friend networks.</value>
        public int MaxFSNetworks
        {
            get
            {
                return licenseRestrictions.MaxFSNetworks;
            }
        }

        public bool IsExceeded
        {
            get
            {
                // Reports expiry only, asking licInfo on each read. The peer, network and folder
                // limits are reported by LicenseLimitsExceeded instead.
                return licInfo.IsExpired();
            }
        }
    }
}
