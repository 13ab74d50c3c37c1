/*
 * Declares managed wrappers for COM collection classes, plus one enumeration of numbered result
 * codes. Each collection class carries ComImport with a GUID, so creating one with new asks the
 * COM runtime for the registered object. Its extern InternalCall methods have no managed body, and
 * the runtime forwards each call to that COM object. Six of the seven classes pair an Item method
 * (dispatch id 1) that takes an unsigned index with a GetEnumerator method (dispatch id -4) that
 * lets foreach walk the collection. Elements come back as interfaces such as P2PFile, P2PPeer or
 * P2PTeam.
 */
namespace SyncP2P
{
    /// <summary>
    /// File collection wrapper. The TypeLibTypeAttribute value 2 is the TypeLibTypeFlags FCanCreate
    /// bit, which marks the class as creatable. ClassInterfaceType.None means no class interface is
    /// generated, so the members are reached on the COM object through the interfaces the class
    /// lists. Item marshals the P2PFile at the given index back as a COM interface pointer. Because
    /// the index is a uint, a negative value cannot be passed.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("FE743548-EA6B-4CD9-8196-19CA40872059")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CP2PFileCollectionClass : global::SyncP2P.IP2PFileCollection, global::SyncP2P.CP2PFileCollection, global::System.Collections.IEnumerable
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern global::SyncP2P.P2PFile Item ([global::System.Runtime.InteropServices.InAttribute()] uint Index);
        
        /// <summary>
        /// Dispatch id -4 is the standard COM DISPID_NEWENUM slot. The COM object answers with an
        /// IEnumVARIANT, and EnumeratorToEnumVariantMarshaler wraps that in an IEnumerator so
        /// foreach can walk the files. Values arrive as object through the non-generic interface,
        /// so foreach must name P2PFile to get typed elements.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, " +
            "CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50" +
            "a3a")]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator ();
    }

    /// <summary>
    /// Invitation collection wrapper. Its TypeLibTypeAttribute value 1026 is FCanCreate (2) plus
    /// FAggregatable (1024), unlike the plain 2 on the file collection. That extra bit marks this
    /// COM class as one that can also be aggregated inside another COM object. Item returns the
    /// P2PInvitation at the given unsigned index.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("4BB05230-0445-42AC-BB1E-D45671149097")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(1026)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CP2PInvitationCollectionClass : global::SyncP2P.IP2PInvitationCollection, global::SyncP2P.CP2PInvitationCollection, global::System.Collections.IEnumerable
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern global::SyncP2P.P2PInvitation Item ([global::System.Runtime.InteropServices.InAttribute()] uint Index);
        
        /// <summary>
        /// Same DISPID_NEWENUM bridge as the file collection. Each element comes back as object, so
        /// a foreach loop names P2PInvitation to cast it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, " +
            "CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50" +
            "a3a")]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator ();
    }

    /// <summary>
    /// Message collection wrapper with the plain creatable flag, 2. Item returns the P2PMessage at
    /// the given unsigned index as a COM interface.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("B168C230-457C-44A3-8C29-BD3E08076F79")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CP2PMessageCollectionClass : global::SyncP2P.IP2PMessageCollection, global::SyncP2P.CP2PMessageCollection, global::System.Collections.IEnumerable
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern global::SyncP2P.P2PMessage Item ([global::System.Runtime.InteropServices.InAttribute()] uint Index);
        
        /// <summary>
        /// Enumerator bridge for messages. The custom marshaler turns the COM enumerator into an
        /// IEnumerator, and each element needs a cast to P2PMessage.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, " +
            "CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50" +
            "a3a")]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator ();
    }

    /// <summary>
    /// Message recipient collection wrapper, flagged creatable with value 2. Item returns one
    /// P2PMessageRecipient by unsigned index.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.GuidAttribute("CB777232-9C47-43C9-B660-C48E36F0EB6B")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CP2PMessageRecipientCollectionClass : global::SyncP2P.IP2PMessageRecipientCollection, global::SyncP2P.CP2PMessageRecipientCollection, global::System.Collections.IEnumerable
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern global::SyncP2P.P2PMessageRecipient Item ([global::System.Runtime.InteropServices.InAttribute()] uint Index);
        
        /// <summary>
        /// Enumerator bridge for recipients. It uses the same DISPID_NEWENUM slot and marshaler as
        /// the other collections, so foreach works over this class directly.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, " +
            "CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50" +
            "a3a")]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator ();
    }

    /// <summary>
    /// Peer collection wrapper. Its value 1026 adds FAggregatable to FCanCreate, as on the
    /// invitation collection. Listing the attributes in a different order changes nothing, because
    /// attribute order carries no meaning. Item returns the P2PPeer at the given unsigned index.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(1026)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.GuidAttribute("1B5284A3-EDD1-4952-8914-34992CAF7E52")]
    public class CP2PPeerCollectionClass : global::SyncP2P.IP2PPeerCollection, global::SyncP2P.CP2PPeerCollection, global::System.Collections.IEnumerable
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern global::SyncP2P.P2PPeer Item ([global::System.Runtime.InteropServices.InAttribute()] uint Index);
        
        /// <summary>
        /// Enumerator bridge for peers. Elements come back as object and are cast to P2PPeer in a
        /// typed foreach.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, " +
            "CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50" +
            "a3a")]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator ();
    }

    /// <summary>
    /// Sync warning collection wrapper, flagged creatable with value 2. This class declares no Item
    /// method, so on this class type the warnings are read only by enumeration.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.GuidAttribute("ACE3D505-3E57-49FB-A0DB-3E90A0D09045")]
    public class CP2PSyncWarningCollectionClass : global::SyncP2P.IP2PSyncWarningCollection, global::SyncP2P.CP2PSyncWarningCollection, global::System.Collections.IEnumerable
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, " +
            "CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50" +
            "a3a")]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator ();
    }

    /// <summary>
    /// Team collection wrapper, flagged creatable with value 2. Item returns the P2PTeam at the
    /// given unsigned index.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    [global::System.Runtime.InteropServices.GuidAttribute("EC7366AF-D432-4628-B90D-84F7DA165C66")]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    public class CP2PTeamCollectionClass : global::SyncP2P.IP2PTeamCollection, global::SyncP2P.CP2PTeamCollection, global::System.Collections.IEnumerable
    {
        
        // Methods
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern global::SyncP2P.P2PTeam Item ([global::System.Runtime.InteropServices.InAttribute()] uint Index);
        
        /// <summary>
        /// Enumerator bridge for teams. It uses the same marshaler and dispatch id -4 as every
        /// other collection here.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(-4)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, " +
            "CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50" +
            "a3a")]
        public virtual extern global::System.Collections.IEnumerator GetEnumerator ();
    }

    /// <summary>
    /// Result codes with explicit values from 0 through 29, with no gaps and no repeats. Because
    /// every number is written out, reordering the members leaves each code's value unchanged,
    /// which matters when a code is stored or compared as an integer. Casting an int outside 0..29
    /// still gives an ErrorNumber, but with no named member, so a switch over these codes needs a
    /// default branch.
    /// </summary>
    public enum ErrorNumber
    {
        
        /// <summary>
        /// Success is the only zero code. A check such as value != ErrorNumber.Success therefore
        /// catches every named failure below.
        /// </summary>
        Success = 0,
        
        /// <summary>
        /// Codes 1 through 9 describe clashes or lookups that failed for users, teams, files and
        /// invitations. Exists and Already codes come paired with their Unknown, Invalid or Not
        /// counterparts.
        /// </summary>
        UsernameExists = 1,
        
        UnknownUser = 2,
        
        TeamExists = 3,
        
        InvalidTeam = 4,
        
        InvalidFile = 5,
        
        FileExists = 6,
        
        UserAlreadyInvited = 7,
        
        UserNotInvited = 8,
        
        UserAlreadyOnTeam = 9,
        
        /// <summary>
        /// InvalidLogon and InvalidCharacters are separate codes, so a caller can tell a rejected
        /// logon apart from malformed input.
        /// </summary>
        InvalidLogon = 10,
        
        InvalidCharacters = 11,
        
        /// <summary>
        /// Codes 12 through 15 cover a bad response, a timeout, an unknown server error and a
        /// dropped transaction. Together they let a caller choose between retrying and reporting.
        /// </summary>
        InvalidServerResponse = 12,
        
        ServerTimeout = 13,
        
        ServerReturnedUnknownError = 14,
        
        ServerTransactionDisconnected = 15,
        
        InvalidParameterError = 16,
        
        /// <summary>
        /// ServerNotConnected (17) pairs with ServerAlreadyConnected (20) and
        /// ServerAlreadyDisconnected (21). The three describe a connect or disconnect call made in
        /// the wrong state.
        /// </summary>
        ServerNotConnected = 17,
        
        ObjectNotRetrieved = 18,
        
        /// <summary>
        /// FileLocked is kept apart from InvalidFile (5) and FileExists (6), so a locked file can
        /// be told apart from a missing or duplicate one.
        /// </summary>
        FileLocked = 19,
        
        ServerAlreadyConnected = 20,
        
        ServerAlreadyDisconnected = 21,
        
        /// <summary>
        /// TrialFinished and InvalidActivationKey are the two codes whose names refer to licensing.
        /// </summary>
        TrialFinished = 22,
        
        InvalidActivationKey = 23,
        
        ErrorSendingEmail = 24,
        
        MissingSharedFolder = 25,
        
        /// <summary>
        /// Codes 26 through 29 report a start, login or address action that was already under way
        /// or already set, and a missing network. AddressAlreadyDefined (29) is the highest defined
        /// value.
        /// </summary>
        AlreadyStarted = 26,
        
        NoNetwork = 27,
        
        LoginAlreadyInProgress = 28,
        
        AddressAlreadyDefined = 29,
    }
}
