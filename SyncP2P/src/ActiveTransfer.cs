/*
 * Declares the COM contract for reading a running file transfer, and the class that carries it.
 * Each member is a read-only property whose getter is marked InternalCall, so every read is a
 * separate call into the engine's object rather than managed code. IP2PActiveTransfer and
 * ActiveTransferClass list the same ten properties with the same DispIds. The class also
 * implements the ActiveTransfer coclass interface, so it can be held under either name.
 */
namespace SyncP2P
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// One file transfer in progress, handed out by the ActiveTransferStarted event and read while it
    /// runs. Progress is in hundredths of a percent; a TimeRemaining of 4294967295 means unknown.
    /// </summary>
    [ComImport, Guid("B539E36F-D4B1-4218-A683-071EDF2CC309"), TypeLibType(0x1040)]
    public interface IP2PActiveTransfer
    {
        /// <summary>
        /// The DispId on the property and on its getter give its late-bound dispatch number.
        /// ActiveTransferClass repeats the same numbers, so renumbering one side alone makes the
        /// two disagree.
        /// </summary>
        [DispId(1)]
        bool Finished { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        TransferDirection Direction { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }
        /// <summary>
        /// The engine returns a BSTR, which the marshaller turns into a managed string.
        /// </summary>
        [DispId(3)]
        string Filename { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        ulong TeamUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get; }
        /// <summary>
        /// Hundredths of a percent: 2550 means 25.50%, so divide by 100.0 for display.
        /// </summary>
        [DispId(5)]
        uint Progress { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; }
        [DispId(6)]
        ulong TransferSize { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; }
        [DispId(7)]
        uint Speed { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; }
        /// <summary>
        /// 4294967295 is uint.MaxValue, so compare against that constant before treating the value
        /// as a time.
        /// </summary>
        [DispId(8)]
        uint TimeRemaining { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] get; }
        [DispId(9)]
        ulong PeerUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] get; }
        [DispId(10)]
        TransferType ConnectionType { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] get; }
    }

    /// <summary>
    /// No class interface is generated for it. Its members are the extern properties below, each
    /// routed to the underlying COM object.
    /// </summary>
    [ComImport, Guid("104BF047-FA41-453E-B2F6-9D504E084280"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class ActiveTransferClass : IP2PActiveTransfer, ActiveTransfer
    {
        [DispId(1)]
        public virtual extern bool Finished { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        public virtual extern TransferDirection Direction { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }
        [DispId(3)]
        public virtual extern string Filename { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        public virtual extern ulong TeamUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] get; }
        [DispId(5)]
        public virtual extern uint Progress { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; }
        [DispId(6)]
        public virtual extern ulong TransferSize { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; }
        [DispId(7)]
        public virtual extern uint Speed { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; }
        [DispId(8)]
        public virtual extern uint TimeRemaining { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] get; }
        [DispId(9)]
        public virtual extern ulong PeerUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] get; }
        [DispId(10)]
        public virtual extern TransferType ConnectionType { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] get; }
    }
}
