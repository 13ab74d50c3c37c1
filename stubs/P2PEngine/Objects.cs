// The engine stand-in's objects (see Engine.cs): what SyncP2P's interfaces hand out, kept in the engine's state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using SyncP2P;

namespace P2PEngine
{
    public class Peer : P2PPeer
    {
        internal Engine engine;
        public ulong UniqueId { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Device { get; set; }
        public string MacAddress { get; set; }
        /// <summary>The peer's custom data per team (Name: team id).</summary>
        public List<Setting> TeamData = new List<Setting>();

        public bool Online { get { return engine != null && engine.IsOnline(this); } }
        public string IPAddress { get { return Online ? Engine.LocalAddress(0) : string.Empty; } }
        public string IPAddress1 { get { return Online ? Engine.LocalAddress(1) : string.Empty; } }
        public string IPAddress2 { get { return Online ? Engine.LocalAddress(2) : string.Empty; } }
        public string IPAddress3 { get { return Online ? Engine.LocalAddress(3) : string.Empty; } }
        public string Version { get { return typeof(Engine).Assembly.GetName().Version.ToString(); } }

        internal void SetData(ulong teamUid, string customData)
        {
            TeamData.RemoveAll(d => d.Name == teamUid.ToString());
            TeamData.Add(new Setting { Name = teamUid.ToString(), Value = customData });
        }

        public string GetCustomData(ulong teamUid)
        {
            engine.Begin();
            Setting data = TeamData.FirstOrDefault(d => d.Name == teamUid.ToString());
            return data == null ? string.Empty : data.Value;
        }

        public bool SetCustomData(ulong teamUid, string customData)
        {
            engine.Begin();
            SetData(teamUid, customData);
            engine.RaisePeerChanged(this);
            return true;
        }
    }

    public class Team : P2PTeam
    {
        internal Engine engine;
        public ulong UniqueId { get; set; }
        public string Name { get; set; }
        public string Folder { get; set; }
        public string customData { get; set; }
        public bool WatchFolder { get; set; }
        public bool Unread { get; set; }
        public ulong HostPeerId;
        public List<ulong> PeerIds = new List<ulong>();
        /// <summary>Rights per member email (Value: a UserRights name).</summary>
        public List<Setting> Rights = new List<Setting>();
        public ulong SizeLimit, SizeWarning;
        public uint SizeWarningPercent;
        public OverSizeAction OverSizeAction;

        [XmlIgnore]
        public CP2PPeerCollection Peers { get { return new Collection(PeerIds.Select(engine.FindPeer).Where(p => p != null)); } }

        internal void SetRight(string email, UserRights rights)
        {
            Rights.RemoveAll(r => string.Equals(r.Name, email, StringComparison.OrdinalIgnoreCase));
            Rights.Add(new Setting { Name = email, Value = rights.ToString() });
        }

        public bool InviteUser(string Email, string emailTemplate, string emailTemplateName, string customData, UserRights rights)
        {
            return engine.Invite(this, Email, customData, rights);
        }

        public bool SetCustomData(string customData)
        {
            engine.Begin();
            this.customData = customData;
            engine.RaiseTeamChanged(this);
            return true;
        }

        public bool RemoveUser(string Email)
        {
            // The own account's address: this peer leaves the team, as RemovePeer of the own peer does.
            if (engine.LocalPeer != null && string.Equals(engine.LocalPeer.Email, Email, StringComparison.OrdinalIgnoreCase))
                return LeaveTeam();
            return engine.RemovePeers(this, p => string.Equals(p.Email, Email, StringComparison.OrdinalIgnoreCase));
        }

        public bool RemovePeer(ulong peerUId)
        {
            return peerUId == engine.PeerUniqueId ? LeaveTeam() : engine.RemovePeers(this, p => p.UniqueId == peerUId);
        }

        public bool ChangeName(string newName)
        {
            engine.Begin();
            if (engine.state.Teams.Any(t => t != this && t.Name == newName))
                return engine.Fail(ErrorNumber.TeamExists, "A team named " + newName + " exists.");
            Name = newName;
            engine.RaiseTeamChanged(this);
            return true;
        }

        public bool Delete()
        {
            return engine.RemoveTeam(this);
        }

        public bool LeaveTeam()
        {
            return engine.RemoveTeam(this);
        }

        public bool ChangeFolder(string newFolder)
        {
            engine.Begin();
            if (!Directory.Exists(newFolder))
                return engine.Fail(ErrorNumber.MissingSharedFolder, "Missing shared folder: " + newFolder);
            Folder = newFolder;
            engine.RaiseTeamChanged(this);
            return true;
        }

        /// <summary>Gives a team whose folder is missing a (new) folder, creating it.</summary>
        public bool InitFolder(string Folder)
        {
            engine.Begin();
            Directory.CreateDirectory(Folder);
            this.Folder = Folder;
            engine.RaiseTeamChanged(this);
            return true;
        }

        public bool SetWatchFolder(bool WatchFolder)
        {
            engine.Begin();
            this.WatchFolder = WatchFolder;
            engine.RaiseTeamChanged(this);
            return true;
        }

        public bool Rescan()
        {
            engine.Begin();
            return engine.Rescan(this);
        }

        public bool MarkRead()
        {
            engine.Begin();
            Unread = false;
            engine.RaiseTeamUnreadChanged(this);
            return true;
        }

        public bool MarkUnread()
        {
            engine.Begin();
            Unread = true;
            engine.RaiseTeamUnreadChanged(this);
            return true;
        }

        public bool SetRights(string Email, UserRights newRights)
        {
            engine.Begin();
            SetRight(Email, newRights);
            engine.RaiseTeamChanged(this);
            return true;
        }

        /// <summary>The host has full access; a member the rights it was given, else read-only.</summary>
        public UserRights GetRights(ulong peerUId)
        {
            engine.Begin();
            Peer peer = engine.FindPeer(peerUId);
            if (peerUId == HostPeerId)
                return UserRights.FullAccess;
            Setting right = peer == null ? null : Rights.FirstOrDefault(r => string.Equals(r.Name, peer.Email, StringComparison.OrdinalIgnoreCase));
            return right == null ? UserRights.ReadOnly : (UserRights)Enum.Parse(typeof(UserRights), right.Value);
        }

        public ulong GetNetworkSize() { return engine.NetworkSize(this); }
        public ulong GetNetworkSizeLimit() { return SizeLimit; }
        public ulong GetNetworkSizeWarning() { return SizeWarning; }
        public uint GetNetworkSizeWarningPercent() { return SizeWarningPercent; }
        public OverSizeAction GetOverSizeLimitAction() { return OverSizeAction; }

        public bool SetNetworkSizeLimit(ulong size)
        {
            SizeLimit = size;
            engine.RaiseTeamChanged(this);
            return true;
        }

        public bool SetNetworkSizeWarning(ulong size)
        {
            SizeWarning = size;
            engine.RaiseTeamChanged(this);
            return true;
        }

        public bool SetNetworkSizeWarningPercent(uint size)
        {
            SizeWarningPercent = size;
            engine.RaiseTeamChanged(this);
            return true;
        }

        public bool SetOverSizeLimitAction(OverSizeAction action)
        {
            OverSizeAction = action;
            engine.RaiseTeamChanged(this);
            return true;
        }

        public bool IsNetworkSizeWarningPercent() { throw new NotSupportedException(); }
        public bool TestNetworkIntegrity() { throw new NotSupportedException(); }
    }

    /// <summary>An invitation; also the content of an invitation (.sni) file.</summary>
    public class Invitation : P2PInvitation
    {
        internal Engine engine;
        public string HostName { get; set; }
        public string HostEmail;
        public string HostDevice;
        public ulong HostPeerId;
        /// <summary>The host peer's custom data for the team.</summary>
        public string HostTeamPeerData;
        public string RecipientEmail { get; set; }
        public bool Response { get; set; }
        public string TeamName { get; set; }
        public ulong TeamUniqueId { get; set; }
        public string TeamCustomData { get; set; }
        public string customData { get; set; }
        public UserRights Rights;
        public ulong SizeLimit { get; set; }
        public ulong SizeUsed { get; set; }
        public uint SizeWarningPercent { get; set; }
        public OverSizeAction SizeLimitAction { get; set; }

        public bool Respond(bool Response, string Folder, string teamPeerCustomData, bool WatchFolder)
        {
            return engine.Respond(this, Response, Folder, teamPeerCustomData, WatchFolder);
        }

        public bool Delete()
        {
            return engine.RemoveInvitation(this);
        }

        public bool Cancel()
        {
            return engine.RemoveInvitation(this);
        }

        public bool RemoveUser(string Email) { throw new NotSupportedException(); }
    }

    public class SharedFile : P2PFile
    {
        internal Engine engine;
        public ulong UniqueId { get; set; }
        public ulong TeamUniqueId { get; set; }
        /// <summary>The name relative to the team folder.</summary>
        public string Filename { get; set; }
        public ulong FileSize { get; set; }
        public string CheckSum { get; set; }
        public uint Version { get; set; }
        public string ModifiedDate { get; set; }
        public string OwnerUser { get; set; }
        public string LocalCheckSum { get; set; }
        public uint LocalVersion { get; set; }
        public string LocalModifiedDate { get; set; }
        public uint SyncStatus { get; set; }
        public uint SyncType { get; set; }
        public bool CheckedOut;

        public string FullFilename
        {
            get
            {
                Team team = engine.FindTeam(TeamUniqueId);
                return team == null ? Filename : Path.Combine(team.Folder, Filename);
            }
        }

        public bool CheckOut()
        {
            engine.Begin();
            if (CheckedOut)
                return engine.Fail(ErrorNumber.FileLocked, "Already checked out: " + Filename);
            CheckedOut = true;
            engine.Save();
            return true;
        }

        /// <summary>Checking in publishes the local changes.</summary>
        public bool CheckIn()
        {
            engine.Begin();
            if (!CheckedOut)
                return engine.Fail(ErrorNumber.InvalidParameterError, "Not checked out: " + Filename);
            CheckedOut = false;
            return engine.Update(this);
        }

        public bool Resync()
        {
            engine.Begin();
            return engine.Update(this);
        }
    }

    public class Message : P2PMessage
    {
        internal Engine engine;
        public ulong UniqueId { get; set; }
        public string Body { get; set; }
        public ulong SenderUniqueId { get; set; }
        public DateTime Received;
        public bool Sent;
        public List<ulong> Recipients = new List<ulong>();

        object IP2PMessage.ReceivedDate { get { return Received; } }

        public bool AddRecipient(ulong peerUId)
        {
            engine.Begin();
            if (engine.FindPeer(peerUId) == null)
                return engine.Fail(ErrorNumber.UnknownUser, "Unknown peer " + peerUId);
            Recipients.Add(peerUId);
            return true;
        }
    }

    public class SyncWarning : P2PSyncWarning
    {
        internal Engine engine;
        public ulong UniqueId { get; set; }
        public SyncWarningType Type { get; set; }
        public string Filename { get; set; }
        public string LocalFilename { get; set; }
        public string LocalFolder { get; set; }
        public ulong TeamUniqueId { get; set; }

        public SyncWarningResult Resolve()
        {
            return engine.Resolve(this);
        }

        public SyncWarningResult ResolveConflictRename(bool renameBackup)
        {
            return engine.ResolveRename(this, renameBackup);
        }

        public bool Delete()
        {
            return engine.RemoveWarning(this);
        }
    }

    /// <summary>A snapshot of one of the engine's lists, enumerated with foreach.</summary>
    public class Collection : CP2PTeamCollection, CP2PPeerCollection, CP2PInvitationCollection, CP2PMessageCollection,
        CP2PSyncWarningCollection, CP2PFileCollection, CP2PMessageRecipientCollection
    {
        readonly ArrayList items;

        public Collection(IEnumerable items)
        {
            this.items = new ArrayList();
            foreach (object item in items)
                this.items.Add(item);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        P2PTeam IP2PTeamCollection.Item(uint Index) { return (P2PTeam)items[(int)Index]; }
        P2PPeer IP2PPeerCollection.Item(uint Index) { return (P2PPeer)items[(int)Index]; }
        P2PInvitation IP2PInvitationCollection.Item(uint Index) { return (P2PInvitation)items[(int)Index]; }
        P2PMessage IP2PMessageCollection.Item(uint Index) { return (P2PMessage)items[(int)Index]; }
        P2PFile IP2PFileCollection.Item(uint Index) { return (P2PFile)items[(int)Index]; }
        P2PMessageRecipient IP2PMessageRecipientCollection.Item(uint Index) { return (P2PMessageRecipient)items[(int)Index]; }
    }
}
