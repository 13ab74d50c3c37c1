// Stand-in for the peer-to-peer sync engine, a native COM server (SyncP2P.P2PClass) that cannot be had on Linux.
// It implements SyncP2P's interfaces and keeps the engine's bookkeeping for real, in memory and in P2PEngine.xml in
// the account folder given to Init: accounts and the local peer, teams with their folders, peers and shared files,
// invitations (written to and read from .sni invitation files), messages, sync warnings, options and stats. It
// raises the engine's events as the engine does. It serves no network: no other peer is ever online, nothing is
// transferred, and licensing a user is always refused. P2PProcessor creates it from the appSettings key
// "P2PEngine" ("P2PEngine.Engine, P2PEngine").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using SyncP2P;

namespace P2PEngine
{
    /// <summary>What the engine keeps for an account folder; saved as P2PEngine.xml.</summary>
    public class EngineState
    {
        public List<Account> Accounts = new List<Account>();
        public ulong LocalPeerId;
        public List<Peer> Peers = new List<Peer>();
        public List<Team> Teams = new List<Team>();
        public List<Invitation> ReceivedInvitations = new List<Invitation>();
        public List<Invitation> SentInvitations = new List<Invitation>();
        public List<Message> Messages = new List<Message>();
        public List<SharedFile> Files = new List<SharedFile>();
        public List<SyncWarning> SyncWarnings = new List<SyncWarning>();
        public List<Setting> Options = new List<Setting>();
        public List<Setting> Stats = new List<Setting>();
        public string AdditionalEmails = string.Empty;
        public ulong ControlUpSpeed, ControlDownSpeed;
        public string ControlTimestamp = string.Empty;
    }

    public class Account
    {
        public string Email, UserName, PasswordHash;
    }

    public class Setting
    {
        public string Name, Value;
    }

    public class Engine : P2P
    {
        const string StateFileName = "P2PEngine.xml";
        static readonly XmlSerializer stateSerializer = new XmlSerializer(typeof(EngineState));
        static readonly XmlSerializer invitationSerializer = new XmlSerializer(typeof(Invitation));
        static readonly Random random = new Random();

        internal EngineState state = new EngineState();
        string accountFolder;
        string logFilename;
        uint logLevel, maxLogFileSize;
        bool started, connected;
        ErrorNumber error;
        string errorDescription = string.Empty;

        public event _IP2PEvents_PeerAddedEventHandler PeerAdded;
        public event _IP2PEvents_PeerChangedEventHandler PeerChanged;
        public event _IP2PEvents_PeerDeletedEventHandler PeerDeleted;
        public event _IP2PEvents_InvitationReceivedEventHandler InvitationReceived;
        public event _IP2PEvents_ServerConnectedEventHandler ServerConnected;
        public event _IP2PEvents_ServerDisconnectedEventHandler ServerDisconnected;
        public event _IP2PEvents_MessageReceivedEventHandler MessageReceived;
        public event _IP2PEvents_MessageSentEventHandler MessageSent;
        public event _IP2PEvents_TeamChangedEventHandler TeamChanged;
        public event _IP2PEvents_TeamDeletedEventHandler TeamDeleted;
        public event _IP2PEvents_TeamUnreadChangedEventHandler TeamUnreadChanged;
        public event _IP2PEvents_EmailConfirmedEventHandler EmailConfirmed;
        public event _IP2PEvents_InvitationRejectedEventHandler InvitationRejected;
        public event _IP2PEvents_InvitationDeletedEventHandler InvitationDeleted;
        public event _IP2PEvents_SyncWarningAddedEventHandler SyncWarningAdded;
        public event _IP2PEvents_SyncWarningDeletedEventHandler SyncWarningDeleted;
        public event _IP2PEvents_LocalPeerDeletedEventHandler LocalPeerDeleted;
        public event _IP2PEvents_ListeningPortChangedEventHandler ListeningPortChanged;
        public event _IP2PEvents_ActiveTransferStartedEventHandler ActiveTransferStarted;
        public event _IP2PEvents_IllegalFileChangeEventHandler IllegalFileChange;
        public event _IP2PEvents_NetworkSizeWarningEventHandler NetworkSizeWarning;
        public event _IP2PEvents_NetworkSizeExceededEventHandler NetworkSizeExceeded;
        public event _IP2PEvents_FileSyncStatusEventHandler FileSyncStatus;

        #region Errors, ids, log and the state file

        /// <summary>Clears the last error at the start of a call.</summary>
        internal void Begin()
        {
            error = ErrorNumber.Success;
            errorDescription = string.Empty;
        }

        internal bool Fail(ErrorNumber number, string description)
        {
            error = number;
            errorDescription = description;
            Log("Error " + number + ": " + description);
            return false;
        }

        internal static ulong NewId()
        {
            lock (random)
                return ((ulong)random.Next(1, int.MaxValue) << 32) | (uint)random.Next();
        }

        void Log(string text)
        {
            if (logLevel == 0 || string.IsNullOrEmpty(logFilename))
                return;
            try
            {
                FileInfo log = new FileInfo(logFilename);
                if (log.Exists && maxLogFileSize > 0 && log.Length > maxLogFileSize * 1024L * 1024L)
                    log.Delete();
                File.AppendAllText(logFilename, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }

        internal void Save()
        {
            if (accountFolder == null)
                return;
            try
            {
                lock (stateSerializer)
                    using (FileStream stream = File.Create(Path.Combine(accountFolder, StateFileName)))
                        stateSerializer.Serialize(stream, state);
            }
            catch (Exception e)
            {
                Log("Cannot save the account: " + e.Message);
            }
        }

        static string Hash(string text)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty)));
        }

        static bool SameText(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Paths compare with either separator and without case, as on Windows.</summary>
        static string PathKey(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/').TrimEnd('/').ToLowerInvariant();
        }

        static string SafeFileName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { '\\', ':' }))
                name = name.Replace(c, '_');
            return name;
        }

        #endregion

        #region Lookups used by the engine's objects

        internal Peer LocalPeer
        {
            get { return FindPeer(state.LocalPeerId); }
        }

        /// <summary>
        /// Only the local peer can be online in this stub, and only between Login and Logoff.
        /// Because there is no network, no other peer ever counts as online here, whereas the
        /// engine reports the peers that connect to it.
        /// </summary>
        internal bool IsOnline(Peer peer)
        {
            return connected && peer.UniqueId == state.LocalPeerId;
        }

        internal Peer FindPeer(ulong uniqueId)
        {
            return uniqueId == 0 ? null : state.Peers.FirstOrDefault(p => p.UniqueId == uniqueId);
        }

        internal Team FindTeam(ulong uniqueId)
        {
            return state.Teams.FirstOrDefault(t => t.UniqueId == uniqueId);
        }

        Account FindAccount(string email)
        {
            return state.Accounts.FirstOrDefault(a => SameText(a.Email, email));
        }

        internal IEnumerable<SharedFile> FilesOf(Team team)
        {
            return state.Files.Where(f => f.TeamUniqueId == team.UniqueId);
        }

        internal ulong NetworkSize(Team team)
        {
            ulong size = 0;
            foreach (SharedFile file in FilesOf(team))
                size += file.FileSize;
            return size;
        }

        Team TeamOfPath(string fullFilename)
        {
            string key = PathKey(fullFilename);
            return state.Teams.FirstOrDefault(t => key.StartsWith(PathKey(t.Folder) + "/"));
        }

        static string RelativeName(Team team, string fullFilename)
        {
            return fullFilename.Substring(team.Folder.TrimEnd('/', '\\').Length).TrimStart('/', '\\');
        }

        static string LocalMacAddressOfMachine()
        {
            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    byte[] address = nic.GetPhysicalAddress().GetAddressBytes();
                    if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && address.Length == 6 && address.Any(b => b != 0))
                        return string.Join("-", address.Select(b => b.ToString("X2")));
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        internal static string LocalAddress(int index)
        {
            try
            {
                string[] addresses = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                    .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                    .Select(a => a.Address.ToString()).ToArray();
                return index < addresses.Length ? addresses[index] : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        #endregion

        #region Start, account and server connection

        public bool Init(string accountFolder, string logFilename)
        {
            Begin();
            this.accountFolder = accountFolder;
            this.logFilename = logFilename;
            try
            {
                Directory.CreateDirectory(accountFolder);
                string path = Path.Combine(accountFolder, StateFileName);
                if (File.Exists(path))
                    using (FileStream stream = File.OpenRead(path))
                        state = (EngineState)stateSerializer.Deserialize(stream);
            }
            catch (Exception e)
            {
                return Fail(ErrorNumber.ObjectNotRetrieved, "Cannot read the account in " + accountFolder + ": " + e.Message);
            }
            foreach (Peer peer in state.Peers) peer.engine = this;
            foreach (Team team in state.Teams) team.engine = this;
            foreach (Invitation invitation in state.ReceivedInvitations.Concat(state.SentInvitations)) invitation.engine = this;
            foreach (Message message in state.Messages) message.engine = this;
            foreach (SharedFile file in state.Files) file.engine = this;
            foreach (SyncWarning warning in state.SyncWarnings) warning.engine = this;
            Log("Init " + accountFolder);
            return true;
        }

        public void SetLogParams(uint logLevel, uint maxFileSize)
        {
            this.logLevel = logLevel;
            this.maxLogFileSize = maxFileSize;
        }

        /// <summary>Refuses to start while a team's shared folder is missing (MissingSharedFolder).</summary>
        public bool Start()
        {
            Begin();
            if (started)
                return Fail(ErrorNumber.AlreadyStarted, "The engine is already started.");
            string[] missing = state.Teams.Where(t => !Directory.Exists(t.Folder)).Select(t => t.Folder).ToArray();
            if (missing.Length > 0)
                return Fail(ErrorNumber.MissingSharedFolder, "Missing shared folder: " + string.Join(", ", missing));
            started = true;
            Log("Started");
            folderTimer = new System.Threading.Timer(FollowFolders, null, 0, FollowInterval);
            return true;
        }

        public bool Stop()
        {
            Begin();
            if (connected)
                Logoff();
            started = false;
            folderTimer?.Dispose();
            Save();
            Log("Stopped");
            return true;
        }

        /// <summary>
        /// Makes the local peer of an account. A new account is registered; an existing one must give its
        /// password where this engine knows it. deletePrevious drops the former local peer's teams and data.
        /// </summary>
        public bool CreatePeer(string Email, string userName, string password, string Device, bool existingUser, bool deletePrevious)
        {
            Begin();
            if (string.IsNullOrEmpty(Email) || !Email.Contains("@"))
                return Fail(ErrorNumber.InvalidParameterError, "Invalid email address: " + Email);
            if ((Email + userName + Device).IndexOfAny(new[] { '\t', '\n', '\r' }) >= 0)
                return Fail(ErrorNumber.InvalidCharacters, "Tab or newline in the account data.");
            Account account = FindAccount(Email);
            if (account != null && !existingUser)
                return Fail(ErrorNumber.UsernameExists, "An account for " + Email + " exists.");
            if (account != null && account.PasswordHash != Hash(password))
                return Fail(ErrorNumber.InvalidLogon, "Wrong password for " + Email + ".");
            if (account == null)
            {
                account = new Account { Email = Email, UserName = userName, PasswordHash = Hash(password) };
                state.Accounts.Add(account);
            }

            if (deletePrevious)
            {
                state.Teams.Clear();
                state.ReceivedInvitations.Clear();
                state.SentInvitations.Clear();
                state.Messages.Clear();
                state.Files.Clear();
                state.SyncWarnings.Clear();
                state.Peers.RemoveAll(p => p.UniqueId == state.LocalPeerId);
            }
            Peer peer = new Peer { engine = this, UniqueId = NewId(), Email = Email, Name = account.UserName, Device = Device, MacAddress = LocalMacAddressOfMachine() };
            state.Peers.Add(peer);
            state.LocalPeerId = peer.UniqueId;
            Save();
            Log("Peer " + peer.UniqueId + " created for " + Email);
            return true;
        }

        /// <summary>Connects the local peer (there is no server to reach) and raises ServerConnected.</summary>
        public bool Login()
        {
            Begin();
            if (LocalPeer == null)
                return Fail(ErrorNumber.UnknownUser, "No local peer: create one first.");
            if (connected)
                return Fail(ErrorNumber.ServerAlreadyConnected, "Already logged in.");
            connected = true;
            Log("Logged in");
            ServerConnected?.Invoke();
            return true;
        }

        public bool Logoff()
        {
            Begin();
            if (!connected)
                return Fail(ErrorNumber.ServerAlreadyDisconnected, "Not logged in.");
            connected = false;
            Log("Logged off");
            ServerDisconnected?.Invoke();
            return true;
        }

        /// <summary>Forgets the local peer and everything the account holds; the shared folders stay.</summary>
        public void DeleteAccount()
        {
            Begin();
            connected = false;
            state = new EngineState { Accounts = state.Accounts };
            Save();
            LocalPeerDeleted?.Invoke();
        }

        public bool DeletePeerFromServer(ulong UniqueId)
        {
            Begin();
            Peer peer = FindPeer(UniqueId);
            if (peer == null)
                return Fail(ErrorNumber.UnknownUser, "Unknown peer " + UniqueId);
            if (UniqueId == state.LocalPeerId)
            {
                DeleteAccount();
                return true;
            }
            state.Peers.Remove(peer);
            foreach (Team team in state.Teams.Where(t => t.PeerIds.Remove(UniqueId)).ToList())
                PeerDeleted?.Invoke(peer, team);
            Save();
            return true;
        }

        public bool IsValidAccount(string Email, string password)
        {
            Begin();
            Account account = FindAccount(Email);
            if (account == null)
                return Fail(ErrorNumber.UnknownUser, "Unknown user " + Email);
            if (account.PasswordHash != Hash(password))
                return Fail(ErrorNumber.InvalidLogon, "Wrong password for " + Email + ".");
            return true;
        }

        public bool DoesUserExist(string Email)
        {
            Begin();
            return FindAccount(Email) != null;
        }

        /// <summary>The licence server stand-in: it accepts no key.</summary>
        public bool LicenseUser(string licenseKey, string expiryDate)
        {
            Begin();
            return Fail(ErrorNumber.InvalidActivationKey, "The licence server is not available: no key is accepted.");
        }

        /// <summary>
        /// The account as XML: accountInfo holding user (name, email), one peer per device (peerId, name,
        /// macAddress), ownTeam per team (name, teamId, peers, numMobilePeers) and sentInvitation per team
        /// invited to (teamName, teamId, teamCustomData, peers, numMobilePeers), with user (email) children
        /// when returnUsers is set.
        /// </summary>
        string AccountInfo(Account account, bool returnCustomData, bool returnUsers)
        {
            bool local = LocalPeer != null && SameText(LocalPeer.Email, account.Email);
            XElement info = new XElement("accountInfo", new XElement("user", new XAttribute("name", account.UserName ?? string.Empty), new XAttribute("email", account.Email)));
            foreach (Peer peer in state.Peers.Where(p => SameText(p.Email, account.Email)))
                info.Add(new XElement("peer", new XAttribute("peerId", peer.UniqueId), new XAttribute("name", peer.Device ?? string.Empty), new XAttribute("macAddress", peer.MacAddress ?? string.Empty)));
            if (local)
            {
                foreach (Team team in state.Teams)
                {
                    XElement node = new XElement("ownTeam", new XAttribute("name", team.Name), new XAttribute("teamId", team.UniqueId),
                        new XAttribute("peers", team.PeerIds.Count), new XAttribute("numMobilePeers", 0));
                    if (returnCustomData)
                        node.Add(new XAttribute("customData", team.customData ?? string.Empty));
                    if (returnUsers)
                        foreach (string email in team.PeerIds.Select(FindPeer).Where(p => p != null).Select(p => p.Email).Distinct(StringComparer.OrdinalIgnoreCase))
                            node.Add(new XElement("user", new XAttribute("email", email)));
                    info.Add(node);
                }
                foreach (IGrouping<ulong, Invitation> sent in state.SentInvitations.GroupBy(i => i.TeamUniqueId))
                {
                    Invitation first = sent.First();
                    Team team = FindTeam(sent.Key);
                    XElement node = new XElement("sentInvitation", new XAttribute("teamName", first.TeamName), new XAttribute("teamId", sent.Key),
                        new XAttribute("teamCustomData", first.TeamCustomData ?? string.Empty),
                        new XAttribute("peers", team == null ? 0 : team.PeerIds.Count), new XAttribute("numMobilePeers", 0));
                    if (returnUsers)
                        foreach (Invitation invitation in sent)
                            node.Add(new XElement("user", new XAttribute("email", invitation.RecipientEmail)));
                    info.Add(node);
                }
            }
            return info.ToString(SaveOptions.DisableFormatting);
        }

        public string GetAccountInfo(bool returnCustomData, bool returnUsersForInvitedTeams)
        {
            Begin();
            Peer peer = LocalPeer;
            Account account = peer == null ? null : FindAccount(peer.Email);
            if (account == null)
            {
                Fail(ErrorNumber.UnknownUser, "No local peer.");
                return string.Empty;
            }
            return AccountInfo(account, returnCustomData, returnUsersForInvitedTeams);
        }

        public string GetAccountInfo2(string userName, string password, bool returnCustomData)
        {
            if (!IsValidAccount(userName, password))
                return string.Empty;
            return AccountInfo(FindAccount(userName), returnCustomData, false);
        }

        public string GetAdditionalEmails()
        {
            Begin();
            return state.AdditionalEmails;
        }

        public bool SetAdditionalEmails(string additionalEmails)
        {
            Begin();
            state.AdditionalEmails = additionalEmails ?? string.Empty;
            Save();
            return true;
        }

        #endregion

        #region Options and stats

        public bool SetOption(string Name, string value)
        {
            Begin();
            Setting option = state.Options.FirstOrDefault(o => o.Name == Name);
            if (option == null)
                state.Options.Add(new Setting { Name = Name, Value = value });
            else
                option.Value = value;
            Save();
            return true;
        }

        public string GetOption(string Name)
        {
            Begin();
            Setting option = state.Options.FirstOrDefault(o => o.Name == Name);
            return option == null ? string.Empty : option.Value;
        }

        public void InsertStat(string key, string description)
        {
            Begin();
            state.Stats.Add(new Setting { Name = key, Value = description });
        }

        /// <summary>Changes the last value of key; with insertIfChanged a changed value is added as a new entry.</summary>
        public void UpdateStat(string key, string description, bool insertIfChanged)
        {
            Begin();
            Setting stat = state.Stats.LastOrDefault(s => s.Name == key);
            if (stat == null || (insertIfChanged && stat.Value != description))
                state.Stats.Add(new Setting { Name = key, Value = description });
            else
                stat.Value = description;
        }

        public void SaveStats()
        {
            Begin();
            Save();
        }

        public void SetControlPoint(ulong upSpeed, ulong downSpeed, string timestamp)
        {
            Begin();
            state.ControlUpSpeed = upSpeed;
            state.ControlDownSpeed = downSpeed;
            state.ControlTimestamp = timestamp;
            Save();
        }

        #endregion

        #region Peers and teams

        public P2PPeer GetPeer(ulong UniqueId)
        {
            Begin();
            Peer peer = FindPeer(UniqueId);
            if (peer == null)
                Fail(ErrorNumber.UnknownUser, "Unknown peer " + UniqueId);
            return peer;
        }

        public P2PPeer GetPeerByEmail(string peerName)
        {
            Begin();
            Peer peer = LocalPeer != null && SameText(LocalPeer.Email, peerName) ? LocalPeer : state.Peers.FirstOrDefault(p => SameText(p.Email, peerName));
            if (peer == null)
                Fail(ErrorNumber.UnknownUser, "Unknown peer " + peerName);
            return peer;
        }

        public P2PTeam GetTeam(ulong UniqueId)
        {
            Begin();
            Team team = FindTeam(UniqueId);
            if (team == null)
                Fail(ErrorNumber.InvalidTeam, "Unknown team " + UniqueId);
            return team;
        }

        public P2PTeam GetTeamByName(string TeamName)
        {
            Begin();
            Team team = state.Teams.FirstOrDefault(t => t.Name == TeamName);
            if (team == null)
                Fail(ErrorNumber.InvalidTeam, "Unknown team " + TeamName);
            return team;
        }

        /// <summary>Hosts a new team on an existing folder; the files already in it are shared.</summary>
        public P2PTeam CreateTeam(string Name, string Folder, string customData, string teamPeerCustomData, bool WatchFolder, ulong SizeLimit, ulong currentSize, uint warningSizePercent, OverSizeAction action)
        {
            Begin();
            Peer local = LocalPeer;
            if (local == null || !connected)
            {
                Fail(ErrorNumber.ServerNotConnected, "Log in before creating a team.");
                return null;
            }
            if (string.IsNullOrEmpty(Name) || Name.IndexOfAny(new[] { '\t', '\n', '\r' }) >= 0)
            {
                Fail(ErrorNumber.InvalidCharacters, "Invalid team name: " + Name);
                return null;
            }
            if (state.Teams.Any(t => t.Name == Name))
            {
                Fail(ErrorNumber.TeamExists, "A team named " + Name + " exists.");
                return null;
            }
            if (!Directory.Exists(Folder))
            {
                Fail(ErrorNumber.MissingSharedFolder, "Missing shared folder: " + Folder);
                return null;
            }
            Team team = new Team
            {
                engine = this, UniqueId = NewId(), Name = Name, Folder = Folder, customData = customData, WatchFolder = WatchFolder,
                HostPeerId = local.UniqueId, SizeLimit = SizeLimit, SizeWarningPercent = warningSizePercent, OverSizeAction = action
            };
            team.PeerIds.Add(local.UniqueId);
            local.SetData(team.UniqueId, teamPeerCustomData);
            state.Teams.Add(team);
            Rescan(team);
            Save();
            Log("Team " + Name + " (" + team.UniqueId + ") created on " + Folder);
            TeamChanged?.Invoke(team);
            return team;
        }

        internal void RaiseTeamChanged(Team team)
        {
            Save();
            TeamChanged?.Invoke(team);
        }

        internal void RaiseTeamUnreadChanged(Team team)
        {
            Save();
            TeamUnreadChanged?.Invoke(team);
        }

        internal void RaisePeerChanged(Peer peer)
        {
            Save();
            PeerChanged?.Invoke(peer);
        }

        /// <summary>Deleting or leaving a team: its shared files, warnings and sent invitations go with it.</summary>
        internal bool RemoveTeam(Team team)
        {
            Begin();
            if (!state.Teams.Remove(team))
                return Fail(ErrorNumber.InvalidTeam, "Unknown team " + team.UniqueId);
            state.Files.RemoveAll(f => f.TeamUniqueId == team.UniqueId);
            state.SyncWarnings.RemoveAll(w => w.TeamUniqueId == team.UniqueId);
            state.SentInvitations.RemoveAll(i => i.TeamUniqueId == team.UniqueId);
            Save();
            Log("Team " + team.Name + " (" + team.UniqueId + ") removed");
            TeamDeleted?.Invoke(team);
            return true;
        }

        internal bool RemovePeers(Team team, Func<Peer, bool> which)
        {
            Begin();
            List<Peer> removed = team.PeerIds.Select(FindPeer).Where(p => p != null && p.UniqueId != state.LocalPeerId && which(p)).ToList();
            if (removed.Count == 0)
                return Fail(ErrorNumber.UnknownUser, "No such peer in team " + team.Name);
            foreach (Peer peer in removed)
                team.PeerIds.Remove(peer.UniqueId);
            Save();
            foreach (Peer peer in removed)
                PeerDeleted?.Invoke(peer, team);
            return true;
        }

        #endregion

        #region Invitations

        /// <summary>
        /// Records the invitation as sent and writes it as an invitation file for the recipient:
        /// Invitations/&lt;recipient&gt;/&lt;team name&gt;_&lt;team id&gt;.sni in the account folder. No email is sent.
        /// </summary>
        internal bool Invite(Team team, string email, string customData, UserRights rights)
        {
            Begin();
            Peer local = LocalPeer;
            if (local == null || !connected)
                return Fail(ErrorNumber.ServerNotConnected, "Log in before inviting.");
            if (string.IsNullOrEmpty(email) || !email.Contains("@"))
                return Fail(ErrorNumber.InvalidParameterError, "Invalid email address: " + email);
            if (state.SentInvitations.Any(i => i.TeamUniqueId == team.UniqueId && SameText(i.RecipientEmail, email)))
                return Fail(ErrorNumber.UserAlreadyInvited, email + " is already invited to " + team.Name);
            if (team.PeerIds.Select(FindPeer).Any(p => p != null && SameText(p.Email, email)))
                return Fail(ErrorNumber.UserAlreadyOnTeam, email + " is already on " + team.Name);

            Invitation invitation = new Invitation
            {
                engine = this, HostName = local.Name, HostEmail = local.Email, HostDevice = local.Device, HostPeerId = local.UniqueId,
                RecipientEmail = email, TeamName = team.Name, TeamUniqueId = team.UniqueId, TeamCustomData = team.customData,
                customData = customData, Rights = rights, SizeLimit = team.SizeLimit, SizeUsed = NetworkSize(team),
                SizeWarningPercent = team.SizeWarningPercent, SizeLimitAction = team.OverSizeAction, HostTeamPeerData = local.GetCustomData(team.UniqueId)
            };
            try
            {
                string folder = Path.Combine(accountFolder, "Invitations", SafeFileName(email));
                Directory.CreateDirectory(folder);
                using (FileStream stream = File.Create(Path.Combine(folder, SafeFileName(team.Name) + "_" + team.UniqueId.ToString("X16") + ".sni")))
                    invitationSerializer.Serialize(stream, invitation);
            }
            catch (Exception e)
            {
                return Fail(ErrorNumber.ErrorSendingEmail, "Cannot write the invitation: " + e.Message);
            }
            team.SetRight(email, rights);
            state.SentInvitations.Add(invitation);
            Save();
            Log("Invited " + email + " to " + team.Name);
            return true;
        }

        /// <summary>Reads an invitation file into the received invitations.</summary>
        public P2PInvitation ProcessInvitationFile(string Filename)
        {
            Begin();
            Invitation invitation;
            try
            {
                using (FileStream stream = File.OpenRead(Filename))
                    invitation = (Invitation)invitationSerializer.Deserialize(stream);
            }
            catch (Exception e)
            {
                Fail(ErrorNumber.InvalidParameterError, "Not an invitation file: " + Filename + ": " + e.Message);
                return null;
            }
            Invitation known = state.ReceivedInvitations.FirstOrDefault(i => i.TeamUniqueId == invitation.TeamUniqueId);
            if (known != null)
                return known;
            invitation.engine = this;
            state.ReceivedInvitations.Add(invitation);
            Save();
            return invitation;
        }

        /// <summary>Accepting joins the team on the given folder (its files are shared, the host peer with its team data); either way the invitation goes.</summary>
        internal bool Respond(Invitation invitation, bool accept, string folder, string teamPeerCustomData, bool watchFolder)
        {
            Begin();
            if (!state.ReceivedInvitations.Contains(invitation))
                return Fail(ErrorNumber.UserNotInvited, "No such received invitation for " + invitation.TeamName);
            Team team = null;
            if (accept)
            {
                Peer local = LocalPeer;
                if (local == null || !connected)
                    return Fail(ErrorNumber.ServerNotConnected, "Log in before joining a team.");
                if (FindTeam(invitation.TeamUniqueId) != null)
                    return Fail(ErrorNumber.UserAlreadyOnTeam, "Already on team " + invitation.TeamName);
                if (!Directory.Exists(folder))
                    return Fail(ErrorNumber.MissingSharedFolder, "Missing shared folder: " + folder);
                if (FindPeer(invitation.HostPeerId) == null)
                    state.Peers.Add(new Peer { engine = this, UniqueId = invitation.HostPeerId, Email = invitation.HostEmail, Name = invitation.HostName, Device = invitation.HostDevice });
                FindPeer(invitation.HostPeerId).SetData(invitation.TeamUniqueId, invitation.HostTeamPeerData);
                team = new Team
                {
                    engine = this, UniqueId = invitation.TeamUniqueId, Name = invitation.TeamName, Folder = folder, customData = invitation.TeamCustomData,
                    WatchFolder = watchFolder, HostPeerId = invitation.HostPeerId, SizeLimit = invitation.SizeLimit,
                    SizeWarningPercent = invitation.SizeWarningPercent, OverSizeAction = invitation.SizeLimitAction
                };
                team.PeerIds.Add(invitation.HostPeerId);
                team.PeerIds.Add(local.UniqueId);
                team.SetRight(local.Email, invitation.Rights);
                local.SetData(team.UniqueId, teamPeerCustomData);
                state.Teams.Add(team);
                Rescan(team);
            }
            invitation.Response = accept;
            state.ReceivedInvitations.Remove(invitation);
            Save();
            Log((accept ? "Joined " : "Rejected ") + invitation.TeamName);
            // A declined invitation is deleted; an accepted one became the team.
            if (team != null)
                TeamChanged?.Invoke(team);
            else
                InvitationDeleted?.Invoke(invitation.TeamUniqueId);
            return true;
        }

        internal bool RemoveInvitation(Invitation invitation)
        {
            Begin();
            if (!state.ReceivedInvitations.Remove(invitation) && !state.SentInvitations.Remove(invitation))
                return Fail(ErrorNumber.UserNotInvited, "No such invitation for " + invitation.TeamName);
            Save();
            InvitationDeleted?.Invoke(invitation.TeamUniqueId);
            return true;
        }

        #endregion

        #region Shared files and sync warnings

        /// <summary>Reads size, checksum and date of the file on disk; a file that cannot be read gets a sync warning.</summary>
        bool ReadLocal(SharedFile file, Team team, SyncWarningType warningType)
        {
            string path = Path.Combine(team.Folder, file.Filename);
            try
            {
                FileInfo info = new FileInfo(path);
                using (FileStream stream = File.OpenRead(path))
                using (MD5 md5 = MD5.Create())
                    file.LocalCheckSum = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
                file.FileSize = (ulong)info.Length;
                file.LocalModifiedDate = info.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Warn(team, file.Filename, path, warningType);
                return Fail(ErrorNumber.FileLocked, "Cannot read " + path + ": " + e.Message);
            }
        }

        /// <summary>A sync warning on a local file (one per file), raised as SyncWarningAdded.</summary>
        void Warn(Team team, string filename, string path, SyncWarningType type)
        {
            if (state.SyncWarnings.Any(w => w.TeamUniqueId == team.UniqueId && w.LocalFilename == path))
                return;
            SyncWarning warning = new SyncWarning
            {
                engine = this, UniqueId = NewId(), Type = type, Filename = filename, LocalFilename = path,
                LocalFolder = Path.GetDirectoryName(path), TeamUniqueId = team.UniqueId
            };
            state.SyncWarnings.Add(warning);
            Save();
            SyncWarningAdded?.Invoke(warning);
        }

        /// <summary>A new version: the local copy becomes the shared one.</summary>
        void Publish(SharedFile file)
        {
            if (file.CheckSum != file.LocalCheckSum)
            {
                file.Version++;
                file.LocalVersion = file.Version;
                file.CheckSum = file.LocalCheckSum;
                file.ModifiedDate = file.LocalModifiedDate;
                file.OwnerUser = LocalPeer == null ? string.Empty : LocalPeer.Name;
            }
        }

        /// <summary>The team's size limit: exceeding it raises NetworkSizeExceeded and refuses unless the action only warns.</summary>
        bool WithinLimit(Team team, string filename, ulong newSize, P2PFileOperation operation)
        {
            if (team.SizeLimit == 0)
                return true;
            if (newSize > team.SizeLimit)
            {
                NetworkSizeExceeded?.Invoke(filename, operation, team.UniqueId);
                if (team.OverSizeAction != OverSizeAction.ActionWarnOnly)
                    return Fail(ErrorNumber.InvalidFile, "The size limit of " + team.Name + " is exceeded by " + filename);
            }
            else if (team.SizeWarningPercent > 0 && newSize * 100 >= team.SizeLimit * team.SizeWarningPercent)
                NetworkSizeWarning?.Invoke(filename, operation, team.UniqueId);
            return true;
        }

        SharedFile Share(Team team, string relativeName)
        {
            SharedFile file = new SharedFile { engine = this, UniqueId = NewId(), TeamUniqueId = team.UniqueId, Filename = relativeName };
            if (!ReadLocal(file, team, SyncWarningType.AddFileLocked))
                return null;
            if (!WithinLimit(team, Path.Combine(team.Folder, relativeName), NetworkSize(team) + file.FileSize, P2PFileOperation.AddOperation))
                return null;
            Publish(file);
            state.Files.Add(file);
            return file;
        }

        internal bool Update(SharedFile file)
        {
            Team team = FindTeam(file.TeamUniqueId);
            ulong oldSize = file.FileSize;
            if (team == null || !ReadLocal(file, team, SyncWarningType.UpdateFileLocked))
                return false;
            if (!WithinLimit(team, file.FullFilename, NetworkSize(team) - oldSize + file.FileSize, P2PFileOperation.ModifyOperation))
                return false;
            Publish(file);
            Save();
            return true;
        }

        /// <summary>
        /// Brings the team's shared files in line with its folder: new files shared, changed ones updated (a name
        /// that changed only in case is taken over), gone ones dropped; a changed team raises TeamChanged. A second
        /// file whose name differs from a shared one's only in case, which a Windows peer cannot hold beside it, gets
        /// a rename conflict.
        /// </summary>
        internal bool Rescan(Team team)
        {
            if (!Directory.Exists(team.Folder))
                return Fail(ErrorNumber.MissingSharedFolder, "Missing shared folder: " + team.Folder);
            string before, after;
            // The folder work of the timer, of the program's calls and of a warning's retry, one at a time.
            lock (folderLock)
            {
                before = FilesKey(team);
                string[] names = Directory.GetFiles(team.Folder, "*", SearchOption.AllDirectories).Select(p => RelativeName(team, p)).ToArray();
                foreach (string relativeName in names)
                {
                    SharedFile file = FilesOf(team).FirstOrDefault(f => PathKey(f.Filename) == PathKey(relativeName));
                    FileInfo info = new FileInfo(Path.Combine(team.Folder, relativeName));
                    if (file == null)
                        Share(team, relativeName);
                    else if (file.Filename != relativeName && names.Contains(file.Filename))
                        Warn(team, file.Filename, info.FullName, SyncWarningType.ConflictRename);
                    else if (file.Filename != relativeName || file.FileSize != (ulong)info.Length || file.LocalModifiedDate != info.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss"))
                    {
                        file.Filename = relativeName;
                        Update(file);
                    }
                }
                state.Files.RemoveAll(f => f.TeamUniqueId == team.UniqueId && !names.Contains(f.Filename));
                after = FilesKey(team);
            }
            if (after != before)
                RaiseTeamChanged(team);
            return true;
        }

        string FilesKey(Team team)
        {
            return string.Join("|", FilesOf(team).Select(f => f.Filename + ":" + f.Version));
        }

        public P2PFile ShareFile(string Filename)
        {
            Begin();
            Team team = TeamOfPath(Filename);
            if (team == null)
            {
                Fail(ErrorNumber.InvalidTeam, "No team folder holds " + Filename);
                return null;
            }
            if (!File.Exists(Filename))
            {
                Fail(ErrorNumber.InvalidFile, "No such file: " + Filename);
                return null;
            }
            string relativeName = RelativeName(team, Filename);
            if (FilesOf(team).Any(f => PathKey(f.Filename) == PathKey(relativeName)))
            {
                Fail(ErrorNumber.FileExists, "Already shared: " + Filename);
                return null;
            }
            SharedFile file = Share(team, relativeName);
            Save();
            return file;
        }

        public bool ShareFiles(Array fileNames, ulong teamUid)
        {
            bool result = true;
            foreach (string filename in fileNames)
                result &= ShareFile(filename) != null;
            return result;
        }

        public P2PFile UpdateFile(string Filename)
        {
            Begin();
            SharedFile file = (SharedFile)GetFileByAbsoluteName(Filename);
            return file != null && Update(file) ? file : null;
        }

        public bool DeleteFile(string Filename)
        {
            Begin();
            SharedFile file = (SharedFile)GetFileByAbsoluteName(Filename);
            if (file == null)
                return false;
            state.Files.Remove(file);
            Save();
            return true;
        }

        public bool DeleteFiles(Array fileNames, ulong teamUid)
        {
            bool result = true;
            foreach (string filename in fileNames)
                result &= DeleteFile(filename);
            return result;
        }

        public P2PFile GetFile(ulong FileUniqueId)
        {
            Begin();
            SharedFile file = state.Files.FirstOrDefault(f => f.UniqueId == FileUniqueId);
            if (file == null)
                Fail(ErrorNumber.InvalidFile, "Unknown file " + FileUniqueId);
            return file;
        }

        public P2PFile GetFileByRelativeName(string relativeFilename, ulong teamUid)
        {
            Begin();
            SharedFile file = state.Files.FirstOrDefault(f => f.TeamUniqueId == teamUid && PathKey(f.Filename) == PathKey(relativeFilename));
            if (file == null)
                Fail(ErrorNumber.InvalidFile, "Not shared: " + relativeFilename);
            return file;
        }

        public P2PFile GetFileByAbsoluteName(string FullFilename)
        {
            Begin();
            Team team = TeamOfPath(FullFilename);
            SharedFile file = team == null ? null : FilesOf(team).FirstOrDefault(f => PathKey(f.Filename) == PathKey(RelativeName(team, FullFilename)));
            if (file == null)
                Fail(ErrorNumber.InvalidFile, "Not shared: " + FullFilename);
            return file;
        }

        /// <summary>Tries the warning's file again: readable now, it is shared and the warning goes.</summary>
        internal SyncWarningResult Resolve(SyncWarning warning)
        {
            Begin();
            Team team = FindTeam(warning.TeamUniqueId);
            if (!state.SyncWarnings.Contains(warning))
                return SyncWarningResult.AlreadySolved;
            if (team == null)
                return SyncWarningResult.NotShared;
            if (!File.Exists(warning.LocalFilename))
                return SyncWarningResult.FileDoesNotExist;
            lock (folderLock)
            {
                SharedFile file = FilesOf(team).FirstOrDefault(f => PathKey(f.Filename) == PathKey(warning.Filename));
                if (file == null ? Share(team, warning.Filename) == null : !Update(file))
                    return SyncWarningResult.Fail;
            }
            state.SyncWarnings.Remove(warning);
            Save();
            SyncWarningDeleted?.Invoke(warning);
            return SyncWarningResult.Resolved;
        }

        internal bool RemoveWarning(SyncWarning warning)
        {
            Begin();
            if (!state.SyncWarnings.Remove(warning))
                return Fail(ErrorNumber.InvalidParameterError, "Unknown sync warning " + warning.UniqueId);
            Save();
            SyncWarningDeleted?.Invoke(warning);
            return true;
        }

        #endregion

        #region Following the team folders

        const int FollowInterval = 3000;
        System.Threading.Timer folderTimer;
        readonly object folderLock = new object();
        int following;

        /// <summary>
        /// On start and every few seconds while started, each team's shared files follow its folder (Rescan); a tick
        /// that comes while the last one still runs is left out.
        /// </summary>
        void FollowFolders(object unused)
        {
            if (System.Threading.Interlocked.Exchange(ref following, 1) == 1)
                return;
            try
            {
                foreach (Team team in state.Teams.ToArray())
                    if (started && Directory.Exists(team.Folder))
                        Rescan(team);
            }
            catch (Exception e)
            {
                Log("Cannot follow the team folders: " + e.Message);
            }
            finally
            {
                following = 0;
            }
        }

        /// <summary>
        /// Solves a rename conflict by keeping both files: renameLocal gives the local copy a free name (name (2).ext),
        /// else the shared file gets it and the local copy is shared under its own name. Other warnings are tried again.
        /// </summary>
        internal SyncWarningResult ResolveRename(SyncWarning warning, bool renameLocal)
        {
            lock (folderLock)
            {
                Team team = FindTeam(warning.TeamUniqueId);
                SharedFile file = team == null ? null : FilesOf(team).FirstOrDefault(f => f.Filename == warning.Filename);
                if (warning.Type != SyncWarningType.ConflictRename || !state.SyncWarnings.Contains(warning))
                    return Resolve(warning);
                Begin();
                if (file == null || !File.Exists(warning.LocalFilename))
                    return SyncWarningResult.FileDoesNotExist;
                string source = renameLocal ? warning.LocalFilename : Path.Combine(team.Folder, file.Filename);
                string folder = Path.GetDirectoryName(source), target = source;
                for (int n = 2; Directory.GetFiles(folder).Any(f => SameText(f, target)); n++)
                    target = Path.Combine(folder, Path.GetFileNameWithoutExtension(source) + " (" + n + ")" + Path.GetExtension(source));
                try
                {
                    File.Move(source, target);
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    Fail(ErrorNumber.FileLocked, "Cannot rename " + source + ": " + e.Message);
                    return SyncWarningResult.Fail;
                }
                if (!renameLocal)
                    file.Filename = RelativeName(team, target);
                state.SyncWarnings.Remove(warning);
                Log("Rename conflict on " + warning.LocalFilename + " solved: " + source + " is now " + target);
                SyncWarningDeleted?.Invoke(warning);
                Rescan(team);
                Save();
                return SyncWarningResult.DoneWithAdditionalRename;
            }
        }

        #endregion

        #region Messages

        public P2PMessage CreateMessage(string messageBody)
        {
            Begin();
            return new Message { engine = this, UniqueId = NewId(), Body = messageBody, SenderUniqueId = state.LocalPeerId, Received = DateTime.Now };
        }

        /// <summary>Keeps the message as sent and raises MessageSent per recipient (MessageReceived too for the local peer).</summary>
        public bool SendMessage(P2PMessage message)
        {
            Begin();
            Message sent = (Message)message;
            if (LocalPeer == null || !connected)
                return Fail(ErrorNumber.ServerNotConnected, "Log in before sending a message.");
            if (sent.Recipients.Count == 0)
                return Fail(ErrorNumber.InvalidParameterError, "The message has no recipient.");
            sent.Sent = true;
            sent.Received = DateTime.Now;
            if (!state.Messages.Contains(sent))
                state.Messages.Add(sent);
            Save();
            foreach (Peer peer in sent.Recipients.Select(FindPeer).Where(p => p != null))
            {
                MessageSent?.Invoke(sent, peer);
                if (peer.UniqueId == state.LocalPeerId)
                    MessageReceived?.Invoke(sent);
            }
            return true;
        }

        public P2PMessage GetMessageW(ulong MessageUniqueId)
        {
            Begin();
            Message message = state.Messages.FirstOrDefault(m => m.UniqueId == MessageUniqueId);
            if (message == null)
                Fail(ErrorNumber.ObjectNotRetrieved, "Unknown message " + MessageUniqueId);
            return message;
        }

        public bool DeleteMessage(ulong MessageUniqueId)
        {
            Begin();
            if (state.Messages.RemoveAll(m => m.UniqueId == MessageUniqueId) == 0)
                return Fail(ErrorNumber.ObjectNotRetrieved, "Unknown message " + MessageUniqueId);
            Save();
            return true;
        }

        #endregion

        #region Properties

        public ulong PeerUniqueId { get { return state.LocalPeerId; } }
        public string userName { get { return LocalPeer == null ? string.Empty : LocalPeer.Name; } }
        public ErrorNumber Error { get { return error; } }
        public string ErrorDescription { get { return errorDescription; } }
        public CP2PTeamCollection Teams { get { return new Collection(state.Teams); } }
        public CP2PPeerCollection Peers { get { return new Collection(state.Peers); } }
        public CP2PInvitationCollection ReceivedInvitations { get { return new Collection(state.ReceivedInvitations); } }
        public CP2PInvitationCollection SentInvitations { get { return new Collection(state.SentInvitations); } }
        public CP2PMessageCollection ReceivedMessages { get { return new Collection(state.Messages.Where(m => m.Recipients.Contains(state.LocalPeerId))); } }
        public CP2PMessageCollection SentMessages { get { return new Collection(state.Messages.Where(m => m.Sent && m.SenderUniqueId == state.LocalPeerId)); } }
        public CP2PMessageCollection AllMessages { get { return new Collection(state.Messages); } }
        public CP2PSyncWarningCollection SyncWarnings { get { return new Collection(state.SyncWarnings); } }
        public string LocalMacAddress { get { return LocalMacAddressOfMachine(); } }
        /// <summary>Nothing waits for transfer: there is no network.</summary>
        public TransferStatus FileSharingTransferStatus { get { return new TransferStatus(); } }
        public TransferStatus OutlookTransferStatus { get { return new TransferStatus(); } }
        /// <summary>The used space in kilobytes (1000 bytes), the unit the status window reads.</summary>
        public ulong StoredFileSize { get { return state.Files.Aggregate(0UL, (sum, f) => sum + f.FileSize) / 1000; } }
        /// <summary>
        /// Both speeds are fixed at 0 in this stub because nothing is transferred. The engine's
        /// values follow its actual uploads and downloads.
        /// </summary>
        public uint UploadSpeed { get { return 0; } }
        public uint DownloadSpeed { get { return 0; } }
        public ServerConnectionType ConnectionType { get { return connected ? ServerConnectionType.ServerConnectionDirect : ServerConnectionType.ServerConnectionNone; } }

        #endregion

        #region Members the project does not call

        /// <summary>
        /// Each member from here to the end throws NotSupportedException in this stub instead of
        /// doing the engine's work, so any new call to one of them fails at once.
        /// </summary>
        public bool UpdateFiles(Array fileNames, ulong teamUid) { throw new NotSupportedException(); }
        public bool SendConfirmationEmail() { throw new NotSupportedException(); }
        public P2PTeam JoinExistingTeam(ulong teamUid, string Folder) { throw new NotSupportedException(); }
        public P2PInvitation GetInvitation(ulong teamUid, string Email) { throw new NotSupportedException(); }
        public bool UpdateLocalPeerCustomData(string customData) { throw new NotSupportedException(); }
        public void DemoWait(uint milliseconds) { throw new NotSupportedException(); }
        public void TakeFolderScreenshot() { throw new NotSupportedException(); }
        public void UpdateOthersRights(string Email, ulong TeamUniqueId) { throw new NotSupportedException(); }
        public void DoOverSizeLimitAction(string file, ulong TeamUniqueId) { throw new NotSupportedException(); }
        public void DisableLoadControl() { throw new NotSupportedException(); }
        public void RemoveOtherPeerFromTeam(ulong TeamUniqueId, ulong PeerUniqueId) { throw new NotSupportedException(); }
        public void DeleteOtherTeam(ulong TeamUniqueId) { throw new NotSupportedException(); }
        public void InviteOtherTeam() { throw new NotSupportedException(); }

        #endregion
    }
}
