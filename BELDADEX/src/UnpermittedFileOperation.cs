/*
 * Holds a record of one disallowed file sync operation: the operation type, folder, file name,
 * full path and 64-bit team id are fixed at construction and read back through getters. Only the
 * new full path and the two quota flags can be changed later.
 */
using System;

namespace BELDADEX
{
    public class UnpermittedFileOperation
    {
        private SyncFileOperation m_Type;
        private string m_Folder;
        private string m_FName;
        private string m_FullFName;
        private UInt64 m_TeamID;
        private bool m_QuotaWarning = false;
        private bool m_QuotaExceeded = false;
        private string m_NewFullFName = string.Empty;

        /// <summary>
        /// Leaves the full file name null and TeamID at 0, while the other strings start empty.
        /// </summary>
        public UnpermittedFileOperation()
        {
            m_Type = SyncFileOperation.Unknown;
            m_Folder = string.Empty;
            m_FName = string.Empty;
        }

        /// <summary>
        /// Marked not CLS-compliant because the ulong parameter is not a CLS type. The arguments
        /// are stored as given, nulls included.
        /// </summary>
        [CLSCompliant(false)]
        public
            UnpermittedFileOperation(SyncFileOperation type, string folder, string fName, string fullFName, UInt64 tId)
        {
            m_Type = type;
            m_Folder = folder;
            m_FName = fName;
            m_FullFName = fullFName;
            m_TeamID = tId;
        }

        public SyncFileOperation Type
        {
            get { return m_Type; }
        }

        public string Filename
        {
            get { return m_FName; }
        }

        public string FullFilename
        {
            get { return m_FullFName; }
        }

        /// <summary>
        /// Starts as an empty string and is set after construction, apart from the constructor
        /// arguments.
        /// </summary>
        public string NewFullFilename
        {
            get { return m_NewFullFName; }
            set { m_NewFullFName = value; }
        }
        
        public string Folder
        {
            get { return m_Folder; }
        }

        [CLSCompliant(false)]
        public UInt64 TeamID
        {
            get { return m_TeamID; }
        }

        /// <summary>
        /// Both quota flags start false and can be set separately; nothing here keeps them
        /// consistent.
        /// </summary>
        public bool QuotaSizeWarning
        {
            get { return m_QuotaWarning; }
            set { m_QuotaWarning = value; }
        }

        public bool QuotaSizeExceeded
        {
            get { return m_QuotaExceeded; }
            set { m_QuotaExceeded = value; }
        }
    }
}
