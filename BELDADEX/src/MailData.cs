/*
 * Holds mail text, log-archive settings and the inherited sender, recipient and server fields, and
 * restores them from a binary-serialized file. Text fields are copied as stored, while the six
 * connection fields are decrypted on load. A file that fails to load is deleted.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace BELDADEX
{
	[
	Serializable]
	public class MailData: Data
	{
		public string subjectText;
		public string bodyText;
		public string addressText;
		public string logArchivPath;
		public bool logsAttached;

		public MailData() 
		{
			subjectText = string.Empty;
			bodyText = string.Empty;
			addressText = string.Empty;
			logArchivPath = string.Empty;

			from = string.Empty;
			to = string.Empty;
			cc = string.Empty;
			
			server = string.Empty;
			user = string.Empty;
			pass = string.Empty;
		}

		/// <summary>
		/// Copies the six connection fields from an existing Data object as they are, without
		/// decrypting them.
		/// </summary>
		public MailData(Data data, string a_subjectText, string a_bodyText, string a_addressText, 
			string a_logArchivPath, bool a_logsAttached)
		{
			subjectText = a_subjectText;
			bodyText    = a_bodyText;
			addressText = a_addressText;
			logArchivPath = a_logArchivPath;
			logsAttached = a_logsAttached;

			from        = data.from;
			to          = data.to;
			cc          = data.cc;
			
			server      = data.server;
			user        = data.user;
			pass        = data.pass;
		}

		public void LoadSerializedMailData(string path)
		{
			Stream ws = null;
			try {
				FileInfo w = new FileInfo(path);
				ws = w.OpenRead();
				BinaryFormatter XmlSr = new BinaryFormatter();
				// Simple style matches the stored type by simple assembly name, ignoring version
				// and key information.
				XmlSr.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;

				MailData data = (MailData)XmlSr.Deserialize(ws);

				this.bodyText = data.bodyText;
				this.subjectText = data.subjectText;
				this.addressText = data.addressText;
				this.logArchivPath = data.logArchivPath;
				this.logsAttached = data.logsAttached;

				// All six connection fields use the same fixed key; a failure partway leaves the
				// earlier fields already replaced.
				this.from = BELVITOR.EncryptionIO.DecryptString(data.from, "MAIL_DATA_KEY_PLACEHOLDER");
				this.to = BELVITOR.EncryptionIO.DecryptString(data.to, "MAIL_DATA_KEY_PLACEHOLDER");
				this.cc = BELVITOR.EncryptionIO.DecryptString(data.cc, "MAIL_DATA_KEY_PLACEHOLDER");

				this.server = BELVITOR.EncryptionIO.DecryptString(data.server, "MAIL_DATA_KEY_PLACEHOLDER");
				this.user = BELVITOR.EncryptionIO.DecryptString(data.user, "MAIL_DATA_KEY_PLACEHOLDER");
				this.pass = BELVITOR.EncryptionIO.DecryptString(data.pass, "MAIL_DATA_KEY_PLACEHOLDER");
			} catch (Exception) {
				// Any failure, including a missing file or a different stored type, deletes the
				// file.
				BELVITOR.FileIO.DeleteFileComplete(path);
			} finally {
				if (ws != null) ws.Close();
			}
		}
	}
}
