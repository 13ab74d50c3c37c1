/*
 * Compares two encrypted request message files, one local and one from another peer, by decrypting
 * each into the temp directory and handing both plain copies to the processor's CompareItems2.
 * Afterwards the temp copies are deleted if they can be locked for writing. Any failure is logged
 * and rethrown to the caller.
 */
using System;
using System.IO;


namespace BELLEBEX
{
	/// <summary>
	/// Summary description for CompareMsg.
	/// </summary>
	public class OLCompareMsg
	{
		private static string XMLCRYPT = "<XML_CRYPT_KEY>";

		public OLCompareMsg()
		{
		}

		public static bool Equals(OLProcessor.IOLProcessor oOS, OLRequest ORQ, OLRequest FRQ)
		{
			bool Result = false;

			try
			{
				if (!BELVITOR.FileIO.WaitForUnlockRead(ORQ.MSGFilePath, 5))
				{
                    SyncInfo.Instance.InfoLog.Write("Datei kann nicht gelesen werden: " + ORQ.MSGFilePath, true);
					throw new Exception("Datei durch einen anderen Prozess gesperrt");
				}
				// The temp name keeps the message file name with a .tmp extension; for example, a
				// message abc.msg becomes abc.tmp under IniData.TempPath.
				string OwnFileTemp = System.IO.Path.ChangeExtension(ORQ.MSGFilePath, ".tmp");
                OwnFileTemp = SyncInfo.Instance.IniData.TempPath + @"\" + System.IO.Path.GetFileName(OwnFileTemp);
				BELVITOR.EncryptionIO.DecryptBinaryData(ORQ.MSGFilePath, OwnFileTemp, true);



				if (!BELVITOR.FileIO.WaitForUnlockRead(FRQ.MSGFilePath, 5))
				{
                    SyncInfo.Instance.InfoLog.Write("Datei kann nicht gelesen werden: " + FRQ.MSGFilePath, true);
					throw new Exception("Datei durch einen anderen Prozess gesperrt");				
				}
				string ForeignFileTemp = System.IO.Path.ChangeExtension(FRQ.MSGFilePath, ".tmp");
                ForeignFileTemp = SyncInfo.Instance.IniData.TempPath + @"\" + System.IO.Path.GetFileName(ForeignFileTemp);
				BELVITOR.EncryptionIO.DecryptBinaryData(FRQ.MSGFilePath, ForeignFileTemp, true);

				// The class key string and false are passed through unchanged; the comparison
				// result becomes the return value only if no step throws.
				Result = oOS.CompareItems2(OwnFileTemp, ForeignFileTemp, OLCompareMsg.XMLCRYPT, false);

				// A temp file that is still locked after the wait is left on disk and only logged,
				// not treated as an error.
				if (BELVITOR.FileIO.WaitForUnlockWrite(OwnFileTemp, 5))
				{
					BELVITOR.FileIO.DeleteFileComplete(OwnFileTemp);
				}
				else
				{
                    SyncInfo.Instance.InfoLog.Write("Datei kann nicht gelöscht werden: " + OwnFileTemp, true);
				}

				if (BELVITOR.FileIO.WaitForUnlockWrite(ForeignFileTemp, 5))
				{
					BELVITOR.FileIO.DeleteFileComplete(ForeignFileTemp);
				}
				else
				{
                    SyncInfo.Instance.InfoLog.Write("Datei kann nicht gelöscht werden: " + ForeignFileTemp, true);
				}
			}
			catch (Exception ex)
			{
				BELVITOR.LogIO oLogging = SyncInfo.Instance.InfoLog;
				oLogging.Write("Exception in Class BelleBex.OLCompareMsg: " + ex.ToString(), true);
                throw ex;
			}
			return Result;
		}
	}
}
