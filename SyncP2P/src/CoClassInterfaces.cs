/*
 * Gives each engine type a name that can be both held and created with new. P2P alone also
 * inherits _IP2PEvents_Event, so the engine's events can be subscribed on the same reference that
 * is used to call it. The other interfaces only inherit their IP2P base and add nothing.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    // Coclass interfaces: each carries the IID of its default interface and names the class that
    // `new` creates, so callers hold the engine's objects by these names.

    [ComImport, Guid("1ED2A303-5426-4B08-BE8A-6B5C1F9CEA15"), CoClass(typeof(P2PClass))]
    public interface P2P : IP2P, _IP2PEvents_Event
    {
    }

    /// <summary>
    /// The body stays empty because every member comes from IP2PTeam, and a P2PTeam converts to
    /// IP2PTeam implicitly.
    /// </summary>
    [ComImport, Guid("C65624A5-25F7-4038-9B70-C668CC7BC24D"), CoClass(typeof(P2PTeamClass))]
    public interface P2PTeam : IP2PTeam
    {
    }

    [ComImport, Guid("EE8A22D6-E8CD-46BD-ABB4-2B7C72DC5E54"), CoClass(typeof(P2PPeerClass))]
    public interface P2PPeer : IP2PPeer
    {
    }

    [ComImport, Guid("CF23541C-75A9-4A7E-8EDF-E3E76B4856D5"), CoClass(typeof(P2PFileClass))]
    public interface P2PFile : IP2PFile
    {
    }

    [ComImport, Guid("8E43DAD0-F6A3-4E69-A267-9CBC78513CE6"), CoClass(typeof(P2PMessageClass))]
    public interface P2PMessage : IP2PMessage
    {
    }

    /// <summary>
    /// Its Guid matches the one on IP2PMessageRecipient, and P2PMessageRecipientClass implements
    /// both, so either name reaches the same object.
    /// </summary>
    [ComImport, Guid("AC0A239C-1EE5-4A21-BC65-56DA061A64D2"), CoClass(typeof(P2PMessageRecipientClass))]
    public interface P2PMessageRecipient : IP2PMessageRecipient
    {
    }

    [ComImport, Guid("38FBDF95-9476-4152-BF5F-A40E5698EB58"), CoClass(typeof(P2PInvitationClass))]
    public interface P2PInvitation : IP2PInvitation
    {
    }

    [ComImport, Guid("3978BC98-DB0E-4707-8F61-1D11B5C268E8"), CoClass(typeof(P2PSyncWarningClass))]
    public interface P2PSyncWarning : IP2PSyncWarning
    {
    }

    /// <summary>
    /// Its Guid matches IP2PActiveTransfer's, and ActiveTransferClass implements both interfaces.
    /// </summary>
    [ComImport, Guid("B539E36F-D4B1-4218-A683-071EDF2CC309"), CoClass(typeof(ActiveTransferClass))]
    public interface ActiveTransfer : IP2PActiveTransfer
    {
    }

    /// <summary>
    /// The collection wrappers follow the same pattern: each names a CP2P…Class to create over its
    /// IP2P…Collection interface.
    /// </summary>
    [ComImport, Guid("66C3DC65-B9F8-4289-8281-57351C462696"), CoClass(typeof(CP2PFileCollectionClass))]
    public interface CP2PFileCollection : IP2PFileCollection
    {
    }

    [ComImport, Guid("3E866213-413F-440F-BAE3-F7A71882835B"), CoClass(typeof(CP2PInvitationCollectionClass))]
    public interface CP2PInvitationCollection : IP2PInvitationCollection
    {
    }

    [ComImport, Guid("7149C4E1-E92C-4DC1-81E2-DD9832473D60"), CoClass(typeof(CP2PMessageCollectionClass))]
    public interface CP2PMessageCollection : IP2PMessageCollection
    {
    }

    [ComImport, Guid("14FF607B-4791-4B70-AB85-C37093921482"), CoClass(typeof(CP2PMessageRecipientCollectionClass))]
    public interface CP2PMessageRecipientCollection : IP2PMessageRecipientCollection
    {
    }

    [ComImport, Guid("68C4CBB0-748E-47C4-8BD8-756C7DCD11DD"), CoClass(typeof(CP2PPeerCollectionClass))]
    public interface CP2PPeerCollection : IP2PPeerCollection
    {
    }

    [ComImport, Guid("4DD682CB-B96A-454F-9A96-11FC190EAA12"), CoClass(typeof(CP2PSyncWarningCollectionClass))]
    public interface CP2PSyncWarningCollection : IP2PSyncWarningCollection
    {
    }

    [ComImport, Guid("4519E4E5-A62F-495E-8425-AC3965465FE4"), CoClass(typeof(CP2PTeamCollectionClass))]
    public interface CP2PTeamCollection : IP2PTeamCollection
    {
    }
}
