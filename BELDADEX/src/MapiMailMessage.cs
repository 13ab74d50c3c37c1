/*
 * Collects a subject, body, recipients and file paths and passes them to the Simple MAPI
 * MAPISendMail call, which shows the mail client's compose dialog. ShowDialog starts a background
 * single-threaded-apartment thread. That thread marshals recipients and attachments into native
 * memory, signals objectFinished and then calls MAPISendMail, so ShowDialog returns once the
 * message is built rather than when the dialog closes. Afterwards the thread frees the attachment
 * memory and logs any nonzero result through ReportError.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Threading;
using System.IO;
using BELVITOR;

namespace BELDADEX
{
	/// <summary>
	/// Provides an object representation of a MAPI (Messaging Application Programming Interface) 
	/// e-mail with attachments and provides methods to send it.
	/// </summary>
	public class MapiMailMessage
	{
		#region Public API Structure, Constants and Enumbeator

		/// <summary>
		/// Values are the MAPI recipient classes written into recipientClass.
		/// </summary>
		public enum RecipientType : int
		{
			To = 1,
			CC = 2,
			BCC = 3
		}

		#endregion
		#region Private Variables

		private string subject;
		private string body;
		private RecipientCollection recipientCollection;
		private ArrayList attachments;
		/// <summary>
		/// Set by the worker just before MAPISendMail; ShowDialog waits on it, then resets it for
		/// the next call.
		/// </summary>
		private ManualResetEvent objectFinished;
		/// <summary>
		/// Null after the parameterless constructor, in which case errors are not logged.
		/// </summary>
		private LogIO guiLog;

		#endregion

		#region Construction

		/// <summary>
		/// Initialzies a new instance of the <see cref="MapiMailMessage"/> class.
		/// </summary>
		public MapiMailMessage()
		{
			attachments = new ArrayList();
			recipientCollection = new RecipientCollection();
			objectFinished = new ManualResetEvent(false);
		}

		public MapiMailMessage(string subject, LogIO log) : this()
		{
			this.subject = subject;
			this.guiLog = log;
		}

		public MapiMailMessage(string subject, string body, LogIO log) : this()
		{
			this.subject = subject;
			this.body = body;
			this.guiLog = log;
		}
		#endregion
		
		#region Public Properties

		/// <summary>
		/// Gets or sets the message body.
		/// </summary>
		public string Body 
		{
			get { return body; }
			set { body = value; }
		}

		/// <summary>
		/// Gets or sets the message subject line.
		/// </summary>
		public string Subject
		{
			get { return subject; }
			set { subject = value; }
		}

		/// <summary>
		/// Gets the recipient list for this message.
		/// </summary>
		public RecipientCollection Recipients
		{
			get { return recipientCollection; }
		}

		/// <summary>
		/// Gets a list of file attachments for this message.
		/// </summary>
		public ArrayList Files
		{
			get { return attachments; }
		}
			
		public void ShowDialog()
		{			
			// The apartment must be set before Start; IsBackground keeps the thread from holding
			// the process open.
			Thread mapiThread = new Thread(new ThreadStart(SendMailPopupNoAttachmentSupport));
			mapiThread.IsBackground = true;
			
			mapiThread.SetApartmentState(ApartmentState.STA);
			mapiThread.Start();

			objectFinished.WaitOne();
			objectFinished.Reset();
		}

		#endregion

		#region Inner Methods

		private void SendMailWithAttachments(object dataObject)
		{
			NativeApi.MapiMessage mapiMessage = new NativeApi.MapiMessage();

			// The using releases the recipient buffer only after MAPISendMail returns, so the
			// pointer in recips stays valid for the call.
			using(RecipientCollection.ByteArrayHandle buffer = recipientCollection.GetNativeApiBytes())
			{
				for(; ; )
				{
					mapiMessage.subject = this.subject;
					break;
				}
				mapiMessage.noteText = body;
				mapiMessage.recips = buffer.AddrOfPinnedObject();
				mapiMessage.recipCount = recipientCollection.Count;

				// With more than 100 files GetNativeAttachments returns zero and fileCount 0, so
				// the message goes without attachments.
				if(attachments.Count > 0)
					mapiMessage.files = GetNativeAttachments(out mapiMessage.fileCount);

				// Signalled before the blocking send so ShowDialog can return while the compose
				// dialog is open.
				this.objectFinished.Set();
				// MAPI_DIALOG | MAPI_LOGON_UI
				int error = NativeApi.MAPISendMail(
					IntPtr.Zero, IntPtr.Zero, mapiMessage,
					9, 0);

				// Also runs when files is zero; RemoveNativeAttachments checks for that.
				if(attachments.Count > 0)
					RemoveNativeAttachments(mapiMessage);

				if(error != 0)
					ReportError(error);
			}
		}

		private void RemoveNativeAttachments(NativeApi.MapiMessage mapiMessage)
		{
			if(mapiMessage.files != IntPtr.Zero)
			{
				long pointer = mapiMessage.files.ToInt64();
				Type recipientStructureType = typeof(MapiFile);
				int structureSize = Marshal.SizeOf(recipientStructureType);

				for(int i = 0; i < mapiMessage.fileCount; i++)
				{
					// Frees the native strings that StructureToPtr allocated for path and name
					// before the block itself is released.
					Marshal.DestroyStructure(new IntPtr(pointer), recipientStructureType);
					pointer += structureSize;
				}

				Marshal.FreeHGlobal(mapiMessage.files);
			}
		}

		private IntPtr GetNativeAttachments(out int fileCount)
		{
			fileCount = 0;

			if(attachments == null) 
				return IntPtr.Zero;

			if((attachments.Count <= 0) || (attachments.Count > 100))
				return IntPtr.Zero;

			Type structureType = typeof(MapiFile);
			int size = Marshal.SizeOf(structureType);
			// One contiguous block of count times structure size: three files of size S sit at
			// offsets 0, S and 2S.
			IntPtr nativeAttachment = Marshal.AllocHGlobal(attachments.Count * size);

			long pointer = nativeAttachment.ToInt64();
			MapiFile file = new MapiFile();
			// -1 tells MAPI the attachment has no position in the body text.
			file.position = -1;

			for(int i = 0; i < attachments.Count; i++)
			{
				string currentFile = attachments[i] as string;
				// name gets only the file name and path the full path; a non-string entry gives
				// null for both.
				file.name = Path.GetFileName(currentFile);
				file.path = currentFile;
				// false because freshly allocated memory holds no earlier structure to free.
				Marshal.StructureToPtr(file, new IntPtr(pointer), false);
				pointer += size;
			}

			fileCount = attachments.Count;
			return nativeAttachment;
		}

		/// <summary>
		/// Runs SendMailWithAttachments once, attachments included.
		/// </summary>
		private void SendMailPopupNoAttachmentSupport()
		{
			for(;;)
			{
				SendMailWithAttachments(null);
				break;
			}
		}

		/// <summary>
		/// Maps a MAPISendMail result code to text and logs it; code 1 logs "User canceled (1)",
		/// while unlisted codes log empty text with the number.
		/// </summary>
		private void ReportError(int error)
		{
			string errorStr = string.Empty;
			switch(error)
			{
				case 1:
				errorStr = "User canceled";
				break;

				case 19:
				errorStr = "Invalid session";
				break;

				case 12: 
				errorStr = "Attachment open failure";
				break;

				case 13: 
				errorStr = "Attachment write failure";
				break;

				case 4: 
				errorStr = "Disk full";
				break;

				case 2:
				errorStr = "General failure";
				break;

				case 9: 
				errorStr = "Too many files";
				break;

				case 10:
				errorStr = "Too many recipients";
				break;

				case 14: 
				errorStr = "Recipient not found in address book";
				break;

				case 11:
				errorStr = "Invalid fileAttachments";
				break;

				case 15: 
				errorStr = "Bad recipient type";
				break;

				case 5: 
				errorStr = "Insufficient memory";
				break;
				
				case 17: 
				errorStr = "Invalid message";
				break;

				case 25:
				errorStr = "Invalid recipients";
				break;

				case 26: 
				errorStr = "Not supported";
				break;

				case 21: 
				errorStr = "Multiple users match name";
				break;

				case 3:
				errorStr = "Login failure";
				break;

				case 6:
				errorStr = "Access denied";
				break;

				case 8:
				errorStr = "Too many sessions";
				break;

				case 16:
				errorStr = "No messages";
				break;

				case 18:
				errorStr = "Text too large";
				break;

				case 20:
				errorStr = "Type not supported";
				break;

				case 22:
				errorStr = "Message in use";
				break;

				case 23:
				errorStr = "Network failure";
				break;

				case 24:
				errorStr = "Invalid edit fields";
				break;
			}

			switch(error)
			{
				// 998 and 999 are handled apart from the standard codes, and both read as login
				// failure.
				case 998: 
					errorStr = "Login failure.";
					break;
				case 999:
					errorStr = "Login failure.";
					break;
				default:
					break;
			}

			if(guiLog != null)
				guiLog.WriteTrace("Sending mail using MAPI failed: " + errorStr + " (" + error.ToString() + ")", true);

			return;
		}

		#endregion

		#region Inner classes

		internal sealed class NativeApi 
		{
			/// <summary>
			/// Private constructor: only the static imports and nested types are used.
			/// </summary>
			private NativeApi() {}

			/* Code below imports the Native Mapi Calls */

			[DllImport("MAPI32.DLL")] 
			public static extern int MAPISendMail(IntPtr session, IntPtr uiParam,
				MapiMessage message, int flags, int reserved);

			[DllImport("MAPI32.DLL")] 												
			public static extern int MAPILogon(IntPtr hwnd, string prf, string pw, 
				int flags, int reserved, ref IntPtr sess);

			/// <summary>
			/// Field order and types follow the native message layout that MAPISendMail reads; as a
			/// class it is passed as a pointer to that layout.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
			public sealed class MapiMessage 
			{
				public int reserved;
				public string subject;
				public string noteText;
				public string messageType;
				public string dateReceived; 
				public string conversationID;
				public int flags;
				public IntPtr originator = IntPtr.Zero;
				public int recipCount;
				public IntPtr recips = IntPtr.Zero;
				public int fileCount;
				public IntPtr files = IntPtr.Zero;
			}

			/// <summary>
			/// Filled per recipient by MailRecipient.GetNativeApiDesc; field order must match the
			/// native recipient descriptor.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
			public sealed class MapiRecipientDesc 
			{
				public int reserved;
				public int recipientClass;
				public string name;
				public string address;
				public int eIDSize;
				public IntPtr entryID = IntPtr.Zero;
			}	
		
        
		}
		#endregion

		#region Private MAPI structures

		/// <summary>
		/// Native file descriptor layout whose strings become unmanaged copies that
		/// RemoveNativeAttachments destroys.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private sealed class MapiFile 
		{
			public int reserved;
			public int flags;
			public int position;
			public string path;
			public string name;
			public IntPtr type = IntPtr.Zero;
		}

		#endregion
	}
}
