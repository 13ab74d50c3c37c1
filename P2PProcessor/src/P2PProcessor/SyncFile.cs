using System;

using SyncP2P;
using BELDADEX;

namespace P2PProcessor
{
	/// <summary>
	/// Summary description for SyncFile.
	/// </summary>
	public class SyncFile
	{
		/// <summary>
		/// Wrapped service file; it is replaced on every Retrieve call, including with null when
		/// the lookup fails.
		/// </summary>
		P2PFile		m_File;
		P2PProcessor _p2pProcessor;

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncFile"/> class.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <param name="proc">The proc.</param>
		public SyncFile( P2PFile file, P2PProcessor proc )
		{
			m_File = file;
			_p2pProcessor = proc;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncFile"/> class.
		/// </summary>
		/// <param name="proc">The proc.</param>
		public SyncFile( P2PProcessor proc )
		{
			_p2pProcessor = proc;
			// No file until a Retrieve supplies one: an empty engine file object can only be made
			// through COM, which the engine stand-in has not.
			m_File = null;
		}

		/// <summary>
		/// implementation of exposed CheckIn function.
		/// </summary>
		/// <returns></returns>
		public bool CheckIn()
		{
			return m_File.CheckIn();
		}

		/// <summary>
		/// implementation of exposed CheckOut function.
		/// </summary>
		/// <returns></returns>
		public bool CheckOut()
		{
			return m_File.CheckOut();
		}

		/// <summary>
		/// Gets the check sum.
		/// </summary>
		/// <value>The check sum.</value>
		public string CheckSum
		{
			get 
			{
				return m_File.CheckSum;
			}
		}

		/// <summary>
		/// Gets the filename.
		/// </summary>
		/// <value>The filename.</value>
		public string Filename
		{
			get 
			{
				return m_File.Filename;
			}
		}

		/// <summary>
		/// Gets the full filename.
		/// </summary>
		/// <value>The full filename.</value>
		public string FullFilename
		{
			get 
			{
				return m_File.FullFilename;
			}
		}

		/// <summary>
		/// Gets the size of the file.
		/// </summary>
		/// <value>The size of the file.</value>
		public ulong FileSize
		{
			get 
			{
				return m_File.FileSize;
			}
		}

		/// <summary>
		/// Gets the local check sum.
		/// </summary>
		/// <value>The local check sum.</value>
		public string LocalCheckSum
		{
			get 
			{
				// The local checksum, version and date describe the copy on this machine, while
				// CheckSum, Version and ModifiedDate describe the shared copy; comparing the two
				// shows whether the local file has diverged.
				return m_File.LocalCheckSum;
			}
		}

		/// <summary>
		/// Gets the local modified date.
		/// </summary>
		/// <value>The local modified date.</value>
		public string LocalModifiedDate
		{
			get 
			{
				return m_File.LocalModifiedDate;
			}
		}

		/// <summary>
		/// Gets the local version.
		/// </summary>
		/// <value>The local version.</value>
		public uint LocalVersion
		{
			get 
			{
				return m_File.LocalVersion;
			}
		}

		/// <summary>
		/// Gets the modified date.
		/// </summary>
		/// <value>The modified date.</value>
		public string ModifiedDate
		{
			get 
			{
				return m_File.ModifiedDate;
			}
		}

		/// <summary>
		/// Gets the owner user.
		/// </summary>
		/// <value>The owner user.</value>
		public string OwnerUser
		{
			get 
			{
				return m_File.OwnerUser;
			}
		}

		/// <summary>
		/// Retrieves the specified file unique id.
		/// </summary>
		/// <param name="FileUniqueId">The file unique id.</param>
		/// <returns></returns>
		public bool Retrieve( ulong FileUniqueId )
		{
			// A miss assigns null, discarding any file this wrapper held before.
			m_File = _p2pProcessor.GetP2P().GetFile( FileUniqueId );
			return m_File != null;
		}

		/// <summary>
		/// Retrieves the name of the by absolute file.
		/// </summary>
		/// <param name="AbsoluteFileName">Name of the absolute file.</param>
		/// <returns></returns>
		public bool RetrieveByAbsoluteFileName(string AbsoluteFileName)
		{
			m_File = _p2pProcessor.GetP2P().GetFileByAbsoluteName(AbsoluteFileName);	
			return m_File != null;
		}
		
		/// <summary>
		/// Retrieves the name of the by relative.
		/// </summary>
		/// <param name="RelativeFileName">Name of the relative file.</param>
		/// <param name="teamUniqueId">The team unique id.</param>
		/// <returns></returns>
		public bool RetrieveByRelativeName(string RelativeFileName, ulong teamUniqueId)
		{
			// A relative name is only unique within a team, so the team id is needed to pick the
			// right file.
			m_File = _p2pProcessor.GetP2P().GetFileByRelativeName(RelativeFileName, teamUniqueId);	
			return m_File != null;
		}

		/// <summary>
		/// Gets the type of the sync status.
		/// </summary>
		/// <value>The type of the sync status.</value>
		public uint SyncStatus
		{
			get 
			{
				return m_File.SyncStatus;
			}
		}

		/// <summary>
		/// Gets the type of the sync.
		/// </summary>
		/// <value>The type of the sync.</value>
		public uint SyncType
		{
			get 
			{
				return m_File.SyncType;
			}
		}

		/// <summary>
		/// Gets the team unique id.
		/// </summary>
		/// <value>The team unique id.</value>
		public ulong TeamUniqueId
		{
			get 
			{
				return m_File.TeamUniqueId;
			}
		}

		/// <summary>
		/// Gets the unique id.
		/// </summary>
		/// <value>The unique id.</value>
		public ulong UniqueId
		{
			get 
			{
				return m_File.UniqueId;
			}
		}

		/// <summary>
		/// Gets the version.
		/// </summary>
		/// <value>The version.</value>
		public uint Version
		{
			get 
			{
				return m_File.Version;
			}
		}

	
		/// <summary>
		/// Sets the file.
		/// </summary>
		/// <value>The file.</value>
		public P2PFile BaseFile
		{
			set
			{
				m_File = value;
			}
		}


		/// <summary>
		/// create file as string for listview...
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// List views show just the short file name, so two files with the same name in
			// different folders look alike.
			return m_File.Filename;
		}

		/// <summary>
		/// Resync s this instance.
		/// </summary>
		/// <returns></returns>
		public bool Resync()
		{
			return m_File.Resync();
		}

	}
}
