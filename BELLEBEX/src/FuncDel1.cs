using BELVITOR;

namespace BELLEBEX
{
    /// <summary>
    /// A job of the sync loop: takes the log level, whether messages may be shown, and whether the
    /// job is skipped while the sync barrier (SNMutexON) is set; returns false when the job failed.
    /// </summary>
    public delegate bool FuncDel1(LogIO.LOGLEVELS level, bool messages, bool skipWhileStopped);
}
