/*
 * Wraps native zlib and minizip calls from ZLIB1.dll to add files to a zip archive and to compress
 * or expand strings. AddFilesToArchive opens the archive once, then for each path opens an entry
 * stamped with the file's last write time, streams the file into it through one reused 2048-byte
 * native buffer, and closes the entry; the archive handle and buffer are released on both the
 * success and error paths. CompressString packs the UTF-16 byte count and the Base64 deflate
 * output into one string, and UncompressString splits that string at the same resource separator
 * to size its output buffer.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace BELVITOR
{
	/// <summary> ZipWrapper Managed wrapper for the native zlib C API.</summary>
	public sealed partial class ZipWrapper
	{
		[DllImport("ZLIB1.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern System.IntPtr zipOpen(string p0, int p1);

		[DllImport("ZLIB1.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern void zipClose(System.IntPtr p0, string p1);


		/// <summary>
		/// Field order and 32-bit widths match the native date layout passed by reference to
		/// zipOpenNewFileInZip, so the fields must not be reordered or resized.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct ZipDateTime
		{
			[MarshalAs(UnmanagedType.U4)]
			internal uint Second; /* seconds after the minute - [0,59] */
			[MarshalAs(UnmanagedType.U4)]
			internal uint Minute; /* minutes after the hour - [0,59] */
			[MarshalAs(UnmanagedType.U4)]
			internal uint Hour; /* hours since midnight - [0,23] */
			[MarshalAs(UnmanagedType.U4)]
			internal uint DayOfMonth; /* day of the month - [1,31] */
			[MarshalAs(UnmanagedType.U4)]
			internal uint Month; /* months since January - [0,11] */
			[MarshalAs(UnmanagedType.U4)]
			internal uint Year; /* years - [1980..2044] */
		}

		[StructLayout(LayoutKind.Sequential)]
		private partial struct ZipFileInfo
		{
			[MarshalAs(UnmanagedType.Struct)]
			internal ZipDateTime TimeStamp; /* date in understoodable format */
			[MarshalAs(UnmanagedType.U4)]
			internal uint DosDate;
			[MarshalAs(UnmanagedType.U2)]
			internal ushort InternalAttributes;
			[MarshalAs(UnmanagedType.U2)]
			internal ushort Flags;
			[MarshalAs(UnmanagedType.U4)]
			internal uint ExternalAttributes;

			/// <summary>
			/// A struct constructor must assign every field; all but the timestamp start at zero.
			/// </summary>
			internal ZipFileInfo(ref ZipDateTime timeStamp)
			{
				TimeStamp = timeStamp;
				DosDate = 0;
				InternalAttributes = 0;
				Flags = 0;
				ExternalAttributes = 0;
			}
		}

		[DllImport("ZLIB1.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern int zipOpenNewFileInZip(System.IntPtr p0, string p1, ref ZipFileInfo p2, System.IntPtr p3, uint p4, System.IntPtr p5, uint p6, string p7, int p8, int p9);

		[DllImport("ZLIB1.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern int zipCloseFileInZip(System.IntPtr p0);

		[DllImport("ZLIB1.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern int zipWriteInFileInZip(System.IntPtr p0, System.IntPtr p1, int p2);

		[DllImport("ZLIB1.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern int compress2(byte[] p0, out long p1, byte[] p2, long p3, int p4);

		[DllImport("ZLIB1.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		private static extern int uncompress(byte[] p0, out long p1, byte[] p2, long p3);

		/// <summary>
		/// The class has only static members, so no instances are made.
		/// </summary>
		private ZipWrapper()
		{
		}

		/// <summary>
		/// Level 9 is zlib's strongest compression; the same value goes to compress2, and 0 would
		/// switch archive entries to stored mode.
		/// </summary>
		private static int compression_level = 9;

		public static void AddFilesToArchive( string archiveName, string[] paths, int append ) 
		{
			IntPtr zf = IntPtr.Zero;
			IntPtr buf = IntPtr.Zero;
			FileStream fs = null;
			byte[] bBuf = new byte[2048];

			try 
			{
				buf = Marshal.AllocHGlobal( bBuf.Length );
				// append is passed straight to zipOpen as its open mode.
				zf = zipOpen( archiveName, append );

				foreach ( string fName in paths ) 
				{
					// A null or empty entry ends the loop, so later paths in the array are not
					// added.
					if ( (fName == null) || (fName.Length == 0) ) 
						break;

					ZipDateTime zDateTime = default(ZipDateTime);
					ZipFileInfo zFileInfo = new ZipFileInfo( ref zDateTime );

					System.IO.FileInfo z = new System.IO.FileInfo( fName );
					zFileInfo.TimeStamp.Second = Convert.ToUInt32( z.LastWriteTime.Second );
					zFileInfo.TimeStamp.Minute = Convert.ToUInt32( z.LastWriteTime.Minute );
					zFileInfo.TimeStamp.Hour = Convert.ToUInt32( z.LastWriteTime.Hour );
					zFileInfo.TimeStamp.DayOfMonth = Convert.ToUInt32( z.LastWriteTime.Day );
					// Month is zero-based and Year counts from 1980: a file last written in March
					// 2009 gives Month 2 and Year 29.
					zFileInfo.TimeStamp.Month = Convert.ToUInt32( z.LastWriteTime.Month - 1 );
					zFileInfo.TimeStamp.Year = Convert.ToUInt32( z.LastWriteTime.Year - 1980 );
					zFileInfo.DosDate = 0;
					zFileInfo.Flags = 0;
					zFileInfo.ExternalAttributes = 0;

					// The entry name keeps only the immediate parent folder and the file name, so
					// C:\logs\run\a.txt is stored as \run\a.txt.
					string nFileName = string.Format("\\{0}\\{1}", System.IO.Directory.GetParent(fName).Name, System.IO.Path.GetFileName(fName));

					// Method 8 is deflate; with level 0 the entry uses method 0, stored without
					// compression.
					int retVal = zipOpenNewFileInZip( zf, nFileName, ref zFileInfo, IntPtr.Zero, 0, IntPtr.Zero, 0, string.Empty, (compression_level != 0) ? 8 : 0, compression_level );

					if ( retVal != 0 )
						throw new Exception( "MineZip.CreateZip: error in zipfile: " + retVal.ToString() );

					
					// Now we can write our file to the archive
					fs = new FileStream( fName, System.IO.FileMode.Open, System.IO.FileAccess.Read );
					long size_read = 0;
					long total_size = fs.Length;

					bBuf.Initialize();
					while ( size_read < total_size ) 
					{
						int read_size = fs.Read( bBuf, 0, bBuf.Length );
						// The whole buffer is copied, but only read_size bytes are passed on, so
						// stale bytes past a short final read are not written.
						Marshal.Copy( bBuf, 0, buf, bBuf.Length );
						retVal = zipWriteInFileInZip( zf, buf, read_size );

						if ( retVal != 0 )
							throw new Exception( "MineZip.CreateZip: error in zipfile: " + retVal.ToString() );

						size_read += read_size;
					}

					zipCloseFileInZip( zf );
					fs.Close();
				}
			}
			catch 
			{
				// close all the dll handles and allocated memory
				if ( zf != IntPtr.Zero ) 
					zipClose( zf, string.Empty );
				if ( buf != IntPtr.Zero ) 
					Marshal.FreeHGlobal( buf );

				if ( fs != null ) 
					fs.Close();

				// The rethrow keeps the original exception after the native handle, buffer and
				// stream are released.
				throw;
			}
      
			// close all the dll handles and allocated memory
			if ( zf != IntPtr.Zero ) 
				zipClose( zf, string.Empty );
			if ( buf != IntPtr.Zero ) 
				Marshal.FreeHGlobal( buf );

			if ( fs != null ) 
				fs.Close();
		}
        
		public static string CompressString(string str)
		{
			if ( string.IsNullOrEmpty(str) ) 
				return string.Empty;
			
			UnicodeEncoding ce = new UnicodeEncoding();
			Int64 byteCount = ce.GetByteCount( str );
			string tmpString = string.Empty;
			Int64 uncompressedSize = byteCount;
			// The output buffer allows 20 bytes over the input; compress2 replaces compressedSize
			// with the actual length, which bounds the Base64 below. Example: "abc" is 6 UTF-16
			// bytes, so the buffer is 26 bytes and the result starts with "6".
			Int64 compressedSize = uncompressedSize + 20;
			
			byte[] unCompBuffer = new byte[uncompressedSize];
			byte[] cBuffer = new byte[compressedSize];
			
			ce.GetBytes( str, 0, str.Length, unCompBuffer, 0 );
			tmpString = ce.GetString( unCompBuffer, 0, (int)uncompressedSize );
			compress2( cBuffer, out compressedSize, unCompBuffer, uncompressedSize, compression_level );

			// The output is the uncompressed byte count, then the separator, then the compressed
			// bytes in Base64.
			return uncompressedSize.ToString() + ResourceStrings.GetString( -595228226 ) + Convert.ToBase64String( cBuffer, 0, (int)compressedSize );			
		}

		public static string UncompressString(string str)
		{
			if ( string.IsNullOrEmpty(str) ) 
				return string.Empty;
			
			// Splitting at the first separator leaves the decimal byte count before it.
			int sep_pos = str.IndexOf(ResourceStrings.GetString( -595228226 ));
			if ( sep_pos == -1 )
				return string.Empty;
			
			string tmpString = str.Substring(0, sep_pos);
 
			// Exactly one character after the count is skipped, so this matches CompressString
			// only while the separator is a single character.
			str = str.Substring(sep_pos + 1);
			UnicodeEncoding uce = new UnicodeEncoding();
			byte[] cBuffer = Convert.FromBase64String( str );
			Int64 byteCount = cBuffer.Length;
			Int64 dBufferLen = Int64.Parse( tmpString );
			byte[] unCBuffer = new byte[dBufferLen];

			// uncompress sets dBufferLen to the bytes actually produced, and only those are
			// decoded as UTF-16.
			uncompress( unCBuffer, out dBufferLen, cBuffer, byteCount );

			return uce.GetString(unCBuffer, 0, (int)dBufferLen);
		}
	}
}
