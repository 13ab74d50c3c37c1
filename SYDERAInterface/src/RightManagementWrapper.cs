using System;
using System.Windows.Forms;
using System.Collections.Specialized;
using BELLEBEX;
using BELDADEX;

namespace SYDERAInterface {
    ///<summary>Public wrapper class encapsulating right management features</summary>
    public class RightManagementWrapper {
        
        #region values for sync role transhipping
        /// <summary>
        /// max number of administrator accounts
        /// [-1] if unlimited
        /// </summary>
        public static int maxAdministratorAccount = -1;
        #endregion

         public RightManagementWrapper() {
        }

        #region functions for extern access
        ///<summary>Outlook: Checks wheter the user can set the role of other users ('Manage users' function)</summary>
        ///<param name="networkID">The Network ID</param>
        ///<returns>True if the execution succeeded, false elsewise</returns>
        public bool AssignRoleAllowed(string networkID) {
            //Search Outlook networks for networkID
            lock(GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot) {
                foreach(GuiCacheNetwork cacheNetwork in GUIInterface.Instance.CacheOLNetworksUnsafe) {
                    // Entries with Role.None are skipped, and the search goes on to the
                    // file-server cache. The role's integer value indexes the permission table
                    // directly.
                    if(cacheNetwork.ID == networkID && cacheNetwork.Role != Role.None) {
                        return SyncInfo.Instance.OLPermissionsOf(cacheNetwork.Role).AssignRoleAllowed;
                    }
                }
            }
            //Search File Server networks for networkID
            lock(GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot) {
                foreach(GuiCacheNetwork cacheNetwork in GUIInterface.Instance.CacheFSNetworksUnsafe) {
                    if(cacheNetwork.ID == networkID && cacheNetwork.Role != Role.None) {
                        return SyncInfo.Instance.FSPermissionsOf(cacheNetwork.Role).AssignRoleAllowed;
                    }
                }
            }
            // An id in neither cache, or cached only with Role.None, means not allowed.
            return false;
        }

        ///<summary>Outlook: Checks wheter the user can invite other users to a synced folder ('Invite users' function)</summary>
        ///<param name="networkID">The Network ID</param>
        ///<returns>True if the execution succeeded, false elsewise</returns>
        public bool InviteAllowed(string networkID) {
            //Search Outlook networks for networkID
            lock(GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot) {
                foreach(GuiCacheNetwork cacheNetwork in GUIInterface.Instance.CacheOLNetworksUnsafe) {
                    if(cacheNetwork.ID == networkID && cacheNetwork.Role != Role.None) {
                        return SyncInfo.Instance.OLPermissionsOf(cacheNetwork.Role).InviteAllowed;
                    }
                }
            }
            //Search File Server networks for networkID
            lock(GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot) {
                foreach(GuiCacheNetwork cacheNetwork in GUIInterface.Instance.CacheFSNetworksUnsafe) {
                    if(cacheNetwork.ID == networkID && cacheNetwork.Role != Role.None) {
                        return SyncInfo.Instance.FSPermissionsOf(cacheNetwork.Role).InviteAllowed;
                    }
                }
            }
            return false;
        }

        ///<summary>Outlook: Checks wheter the user can remove invited users from a synced folder ('Remove peers' function)</summary>
        ///<param name="networkID">The Network ID</param>
        ///<returns>True if the execution succeeded, false elsewise</returns>
        public bool UninviteAllowed(string networkID) {
            //Search Outlook networks for networkID
            lock(GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot) {
                foreach(GuiCacheNetwork cacheNetwork in GUIInterface.Instance.CacheOLNetworksUnsafe) {
                    if(cacheNetwork.ID == networkID && cacheNetwork.Role != Role.None) {
                        return SyncInfo.Instance.OLPermissionsOf(cacheNetwork.Role).UninviteAllowed;
                    }
                }
            }
            //Search File Server networks for networkID
            lock(GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot) {
                foreach(GuiCacheNetwork cacheNetwork in GUIInterface.Instance.CacheFSNetworksUnsafe) {
                    if(cacheNetwork.ID == networkID && cacheNetwork.Role != Role.None) {
                        return SyncInfo.Instance.FSPermissionsOf(cacheNetwork.Role).UninviteAllowed;
                    }
                }
            }
            return false;
        }

        ///<summary>Gets whether the user can add a folder</summary>
        ///<param name="networkID">The Network ID</param>
        ///<returns>True if the execution succeeded, false elsewise</returns>
        public bool AddFolderAllowed(string networkID) {
            //Search Outlook networks for networkID
            lock(GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot) {
                // Only Outlook networks are searched, so any file-server network id returns false.
                foreach(GuiCacheNetwork cacheNetwork in GUIInterface.Instance.CacheOLNetworksUnsafe) {
                    if(cacheNetwork.ID == networkID && cacheNetwork.Role != Role.None) {
                        return SyncInfo.Instance.OLPermissionsOf(cacheNetwork.Role).AddFolderAllowed;
                    }
                }
            }
            return false;
        }

        ///<summary>Gets whether the user can remove a folder</summary>
        ///<param name="networkID">The Network ID</param>
        ///<returns>True if the execution succeeded, false elsewise</returns>
        public bool RemoveFolderAllowed(string networkID) {
            //Search Outlook networks for networkID
            lock(GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot) {
                // Only Outlook networks are searched, so any file-server network id returns false.
                foreach(GuiCacheNetwork cacheNetwork in GUIInterface.Instance.CacheOLNetworksUnsafe) {
                    if(cacheNetwork.ID == networkID && cacheNetwork.Role != Role.None) {
                        return SyncInfo.Instance.OLPermissionsOf(cacheNetwork.Role).RemoveFolderAllowed;
                    }
                }
            }
            return false;
        }

        ///<summary>Promotes or degrades the sync role of a peer</summary>
        ///<param name="networkID">The network id</param>
        ///<param name="peerID">The peer id</param>
        ///<param name="role">The new role</param>
        ///<returns>Whether the role was changed</returns>
        public bool SetPeerRole(string networkID, string peerID, Role role) {
            // Syncing is paused while roles are checked and rewritten. The finally block restarts
            // it on every exit path, including the early returns and exceptions.
            GUIInterface.Instance.StopSyncing();
            try {
                OLNetwork olNetwork = SyncInfo.Instance.GetOLNetworkByID(networkID);
                if(olNetwork != null && olNetwork.Peers != null) {
                    SNNetworkPeer checkpeer = olNetwork.GetPeerById(peerID);
                    // An unknown peer, or one that already has the requested role, reports false
                    // without a message.
                    if(checkpeer == null || checkpeer.Role == role)
                        return false;

                    //Admin check for the peer to be changed
                    if(role == Role.Administrator) {
                        int n=0;

                        //Check if Administrator account limit is reached
                        if(maxAdministratorAccount != -1) {
                            n = GetNumberOfAdministratorAccounts(networkID);
                            // The count is of distinct admin e-mails, not peers. With a limit of 3
                            // and 3 admin users, 3 + 1 > 3 refuses the promotion. The check runs
                            // even when the target's user already holds Administrator on another
                            // peer.
                            if(n + 1 > maxAdministratorAccount) {
                                MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_11d_SetRole_UsageAccountLicenseExhausted));
                                return false;
                            }
                        }

                        //Check if last allowed admin peer
                        bool allowedAdmins = false;
                        n = GetNumberOfAdminAllowedPeers(networkID, peerID, ref allowedAdmins);

                        // Zero also comes back when the network or peer is missing from the GUI
                        // cache, so the same message covers those cases.
                        if(n == 0) {
                            MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_11d_SetRole_NoPeerCandidateError));
                            return false;
                        }

                        // Only a hint is shown and the promotion goes on. This happens when some,
                        // but not all, of the user's peers are admin-allowed.
                        if(!allowedAdmins) {
                            MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_11d_SetRole_LastAllowedAdministratorHintText));
                        }
                    }

                    //Admin and allow Admin check for other peers
                    if(role != Role.Administrator) {
                        bool foundAdmin = false;
                        foreach(SNNetworkPeer checkPeer in olNetwork.Peers) {
                            // Peers of the same user are skipped, since they will take the new
                            // role too and cannot count as the remaining admin. Owner and
                            // PuddleAdministrator also count as admins here, but the file-server
                            // branch counts only Administrator.
                            if(
                                checkPeer.PeerID != peerID &&
                                checkPeer.UserEmail.ToLower() != checkpeer.UserEmail.ToLower() &&
                                (checkPeer.Role == Role.Administrator || checkPeer.Role == Role.Owner || checkPeer.Role == Role.PuddleAdministrator)) {
                                foundAdmin = true;
                            }
                        }
                        if(!foundAdmin) {
                            MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_11d_SetRole_DegradeAdministratorError));
                            return false;
                        }
                    }

                    // Every peer sharing the changed peer's e-mail (compared case-insensitively)
                    // gets the new role, so one user's devices never end up with different roles.
                    // Each changed peer is written back with WritePeerCustomData.
                    foreach(SNNetworkPeer checkPeer in olNetwork.Peers) {
                        if(checkPeer.UserEmail.ToLower() == checkpeer.UserEmail.ToLower() && checkPeer.Role != role) {
                            checkPeer.Role = role;
                            checkPeer.WritePeerCustomData(olNetwork.P2PTeamID, true);
                        }
                    }
                    return true;
                } else {
                    FSNetwork fsNetwork = SyncInfo.Instance.GetFSNetworkByID(networkID);
                    if(fsNetwork != null && fsNetwork.Peers != null) {

                        SNNetworkPeer checkpeer = fsNetwork.GetPeerById(peerID);
                        if(checkpeer == null || checkpeer.Role == role)
                            return false;

                        //Admin check for the peer to be changed
                        if(role == Role.Administrator) {
                            int n=0;
                            //Check if Administrator account limit is reached
                            if(maxAdministratorAccount != -1) {
                                n = GetNumberOfAdministratorAccounts(networkID);
                                if(n + 1 > maxAdministratorAccount) {
                                    MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_11d_SetRole_UsageAccountLicenseExhaustedFS));
                                    return false;
                                }
                            }

                            //Check if last allowed admin peer
                            bool allowedAdmins = false;
                            n = GetNumberOfAdminAllowedPeers(networkID, peerID, ref allowedAdmins);

                            if(n == 0) {
                                MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_11d_SetRole_NoPeerCandidateError));
                                return false;
                            }

                            if(!allowedAdmins) {
                                MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_11d_SetRole_LastAllowedAdministratorHintText));
                            }
                        }

                        //Admin check for other peers
                        if(role != Role.Administrator) {
                            bool foundAdmin = false;
                            foreach(SNNetworkPeer checkPeer in fsNetwork.Peers) {
                                if(checkPeer.PeerID != peerID && checkPeer.UserEmail.ToLower() != checkpeer.UserEmail.ToLower() && checkPeer.Role == Role.Administrator) {
                                    foundAdmin = true;
                                }
                            }
                            if(!foundAdmin) {
                                MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_11d_SetRole_DegradeAdministratorErrorFS));
                                return false;
                            }
                        }

                        foreach(SNNetworkPeer checkPeer in fsNetwork.Peers) {
                            if(checkPeer.UserEmail.ToLower() == checkpeer.UserEmail.ToLower() &&
                                checkPeer.Role != role) {
                                checkPeer.Role = role;
                                checkPeer.WritePeerCustomData(fsNetwork.P2PTeamID, true);
                            }
                        }
                        // Only file-server networks also push the role to the user rights. The
                        // Outlook branch stops after writing the peer data.
                        fsNetwork.SetP2PUserRights(checkpeer.UserEmail, role);
                        return true;
                    }
                    // Reached when the id matches neither an Outlook nor a file-server network, or
                    // the matched network has no peer list.
                    return false;
                }
            } catch(Exception ex) {
                // Every exception is logged and reported as false, so callers cannot tell a
                // failure from a refused change.
                GUIInterface.Instance.GuiLog.Write("Exception at method RightManagementWrapper.SetPeerRole\nNetworkID: " + networkID + "\nPeerID: " + peerID + "\nRole: " + role.ToString() + "\nException: " + ex.ToString(), true);
                return false;
            } finally {
                GUIInterface.Instance.StartSyncing();
            }
        }

        ///<summary>Returns the number of administrator allowed peers</summary>
        ///<param name="networkID">The network id</param>
        ///<param name="peerID">The peer id</param>
        ///<param name="all">whether all peers of a user are admin allowed</param>
        public int GetNumberOfAdminAllowedPeers(string networkID, string peerID, ref bool all) {

            //set var all
            all = false;


            //get cacheNetwork by networkID (OL or FS!)
            GuiCacheNetwork cacheNetwork = null;
            lock(GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot) {
                // There is no break, so if several cached networks share the id, the last one
                // wins. The file-server cache is searched only when the Outlook cache has no
                // match.
                foreach(GuiCacheNetwork tempCacheNetwork in GUIInterface.Instance.CacheOLNetworksUnsafe) {
                    if(tempCacheNetwork.ID == networkID) {
                        cacheNetwork = tempCacheNetwork;
                    }
                }
            }
            if(cacheNetwork == null) {
                lock(GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot) {
                    foreach(GuiCacheNetwork tempCacheNetwork in GUIInterface.Instance.CacheFSNetworksUnsafe) {
                        if(tempCacheNetwork.ID == networkID) {
                            cacheNetwork = tempCacheNetwork;
                        }
                    }
                }
            }
            if(cacheNetwork == null) {
                GUIInterface.Instance.WriteLog("Error at RightManagementWrapper.GetNumberOfAdminAllowedPeers:\nThe steered network id '" + networkID + "' does not seem to exist.", true);
                return 0;
            }


            //get GuiCacheNetworkPeer for the parameter peerID
            GuiCacheNetworkPeer peer = null;
            foreach(GuiCacheNetworkPeer tempPeer in cacheNetwork.Peers) {
                if(tempPeer.PeerID == peerID) {
                    peer = tempPeer;
                }
            }
            if(peer == null) {
                GUIInterface.Instance.WriteLog("Error at RightManagementWrapper.GetNumberOfAdminAllowedPeers:\nThe steered peer id '" + peerID + "' does not seem to exist in the network with id " + networkID + ".", true);
                return 0;
            }

            int n;
            int m;
            #region count by email (all)
            n = 0;
            m = 0;
            // Counts all cached peers of the same user (matched by e-mail, case-insensitively) and
            // how many of them are AdminAllowed. Three peers with two allowed gives n = 2 and all
            // = false.
            foreach(GuiCacheNetworkPeer tempPeer in cacheNetwork.Peers) {
                if(tempPeer.UserEmail.ToLower() == peer.UserEmail.ToLower()) {
                    m++;
                    if(tempPeer.AdminAllowed)
                        n++;
                }
            }
            // This is also true when n and m are both zero, but peer itself matches its own
            // e-mail, so m is at least 1 here.
            if(m == n) {
                all = true;
            }
            #endregion count by email

            return n;
        }

        ///<summary>Returns the number of administrator accounts in the network.</summary>
        ///<param name="networkID">The network id</param>
        public int GetNumberOfAdministratorAccounts(string networkID) {

            //get cacheNetwork by networkID (OL or FS!)
            GuiCacheNetwork cacheNetwork = null;
            lock(GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot) {
                foreach(GuiCacheNetwork tempCacheNetwork in GUIInterface.Instance.CacheOLNetworksUnsafe) {
                    if(tempCacheNetwork.ID == networkID) {
                        cacheNetwork = tempCacheNetwork;
                    }
                }
            }
            if(cacheNetwork == null) {
                lock(GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot) {
                    foreach(GuiCacheNetwork tempCacheNetwork in GUIInterface.Instance.CacheFSNetworksUnsafe) {
                        if(tempCacheNetwork.ID == networkID) {
                            cacheNetwork = tempCacheNetwork;
                        }
                    }
                }
            }
            if(cacheNetwork == null) {
                GUIInterface.Instance.WriteLog("Error at RightManagementWrapper.GetNumberOfAdministratorAccounts:\nThe steered network id '" + networkID + "' does not seem to exist.", true);
                // An unknown network gives 0, which lets the licence check in SetPeerRole pass.
                return 0;
            }

            // Collects distinct lower-cased e-mails, so a user with several Administrator peers
            // counts once. Owner and PuddleAdministrator are not counted.
            StringCollection used = new StringCollection();

            foreach(GuiCacheNetworkPeer peer in cacheNetwork.Peers) {
                if(peer.Role == Role.Administrator && !used.Contains(peer.UserEmail.ToLower())) {
                    used.Add(peer.UserEmail.ToLower());
                }
            }
            return used.Count;
        }

        ///<summary>Outlook: Gets the own peer role</summary>
        ///<param name="networkID">The Network ID</param>
        ///<returns>The own peer role if the execution succeeded, Role.None elsewise</returns>
        public Role GetOwnPeerRole(string networkID) {
            //Search Outlook networks for networkID
            Role role = Role.None;
            lock(GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot) {
                foreach(GuiCacheNetwork cacheNetwork in GUIInterface.Instance.CacheOLNetworksUnsafe) {
                    if(cacheNetwork.ID == networkID) {
                        role = cacheNetwork.Role;
                        break;
                    }
                }
            }
            // The file-server cache is searched only when the Outlook match is missing or has
            // Role.None.
            if(role == Role.None) {
                //Search File Server networks for networkID
                lock(GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot) {
                    foreach(GuiCacheNetwork cacheNetwork in GUIInterface.Instance.CacheFSNetworksUnsafe) {
                        if(cacheNetwork.ID == networkID) {
                            role = cacheNetwork.Role;
                            break;
                        }
                    }
                }
            }
            return role;
        }

        ///<summary>Outlook: Gets the array of OL network permissions from a given network</summary>
        ///<param name="networkID">The Network ID</param>
        ///<param name="role">The own peer role</param>
        ///<returns>Array of OL network permissions if the execution succeeded, null elsewise</returns>
        public OLNetworkPermissions[] GetOLNetworkPermissionsAndRole(string networkID, ref Role role) {
            //Search Outlook networks for networkID
            lock(GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot) {
                foreach(GuiCacheNetwork cacheNetwork in GUIInterface.Instance.CacheOLNetworksUnsafe) {
                    if(cacheNetwork.ID == networkID) {
                        role = cacheNetwork.Role;
                        // The whole shared table is returned, not a copy for this network. The
                        // role is set through ref only when the id is found, and otherwise keeps
                        // the caller's value.
                        return SyncInfo.Instance.OLPermissions;
                    }
                }
            }
            return null;
        }

        ///<summary>Returns the FS network permissions from a given network</summary>
        ///<param name="networkID">The Network ID</param>
        ///<param name="role">The own peer role</param>
        ///<returns>Array of FS network permissions if the execution succeeded, null otherwise</returns>
        public FSNetworkPermissions[] GetFSNetworkPermissionsAndRole(string networkID, ref Role role) {
            //Search File Server networks for networkID
            lock(GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot) {
                foreach(GuiCacheNetwork cacheNetwork in GUIInterface.Instance.CacheFSNetworksUnsafe) {
                    if(cacheNetwork.ID == networkID) {
                        role = cacheNetwork.Role;
                        // The whole shared table is returned, not a copy for this network. The
                        // role is set through ref only when the id is found, and otherwise keeps
                        // the caller's value.
                        return SyncInfo.Instance.FSPermissions;
                    }
                }
            }
            return null;
        }

        ///<summary>Returns the FS network permissions of a given role</summary>
        ///<param name="role">The role</param>
        ///<returns>FS network permissions if the execution succeeded, null otherwise</returns>
        public FSNetworkPermissions GetFSNetworkPermissions(Role role) {
            if(role == Role.None)
                return null;
            // Values of 7 and above return null instead of indexing the permission table, so the
            // table is expected to hold indices 0 to 6.
            if((int)role >= 7)
                return null;
            return (SyncInfo.Instance.FSPermissions[(int)role]);
        }

        ///<summary>Outlook: Returns the OL network permissions of a given role</summary>
        ///<param name="role">The role</param>
        ///<returns>OL network permissions if the execution succeeded, null otherwise</returns>
        public OLNetworkPermissions GetOLNetworkPermissions(Role role) {
            if(role == Role.None)
                return null;
            // Values of 7 and above return null instead of indexing the permission table, so the
            // table is expected to hold indices 0 to 6.
            if((int)role >= 7)
                return null;
            return (SyncInfo.Instance.OLPermissions[(int)role]);
        }

        ///<summary>Returns a string representation of a given Role</summary>
        public string GetRoleAsString(Role role) {
            switch(role) {
                case Role.Administrator:
                    return GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_04d_NetworkList_RoleAdministrator);
                case Role.Contributor:
                    return GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_04d_NetworkList_RoleContributor);
                case Role.Publisher:
                    return GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_04d_NetworkList_RolePublisher);
                case Role.Subscriber:
                    return GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_04d_NetworkList_RoleSubscriber);
                case Role.PuddleAdministrator:
                    return GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_04d_NetworkList_RolePuddleAdmin);
                case Role.ManagerLimit:
                case Role.Owner:
                    return GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_04d_NetworkList_RoleOwner);
                case Role.Guest:
                    return GUIInterface.Instance.Language.TransMsg(LanguageKeys.Messages_04d_NetworkList_RoleGuest);
                // Role.None and any unlisted role give an empty string rather than an exception.
                default:
                    return string.Empty;
            }
        }

        ///<summary>Returns inviatble roles</summary>
        ///<returns>Inviatble roles</returns>
        public object[] GetInvitableRoles() {
            return GUIInterface.Instance.License.GetInvitableRoles();
        }

        ///<summary>Returns manage roles</summary>
        ///<returns>Manage roles</returns>
        public object[] GetManageRoles() {
            return GUIInterface.Instance.License.GetManageRoles();
        }

        ///<summary>Used by InformationOldie to get a unpermitted operation to Undo</summary>
        ///<returns>A unpermittedOperation</returns>
        public UnpermittedFileOperation GetUnpermittedFSOperation() {
            return SyncInfo.Instance.GetUnpermittedFSOperation();
        }
        ///<summary>Used by InformationOldie to get a unpermitted operation to Undo</summary>
        ///<returns>A unpermittedOperation</returns>
        public UnpermittedOutlookOperation GetUnpermittedOLOperation() {
            return SyncInfo.Instance.GetUnpermittedOLOperation();
        }

        ///<summary>Used by InformationOldie to Undo a given operation</summary>
        ///<param name="operation">The operation which should be undone</param>
        ///<returns>A ErrorIO.ID, containing information about whether the operation was successful</returns>
        public BELDADEX.ErrorIO.ID UndoFileOperation(UnpermittedFileOperation operation) {
            return SyncInfo.Instance.UnpermittedOperations.UndoFileOperation(operation);
        }
        #endregion functions for extern access
    }
}
