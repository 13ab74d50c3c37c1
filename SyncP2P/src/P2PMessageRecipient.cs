namespace SyncP2P
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A recipient of a message, the item type of CP2PMessageRecipientCollection. The project reads
    /// none of its members.
    /// </summary>
    [ComImport, Guid("AC0A239C-1EE5-4A21-BC65-56DA061A64D2"), TypeLibType(0x1040)]
    public interface IP2PMessageRecipient
    {
    }

    [ComImport, Guid("C283D9C2-904F-4B58-A465-C79CAED520DA"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class P2PMessageRecipientClass : IP2PMessageRecipient, P2PMessageRecipient
    {
    }
}
