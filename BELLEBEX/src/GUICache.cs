using System;
using System.Collections;
using BELDADEX;
namespace BELLEBEX
{
	/// <summary>
	/// This class serves as a bridge between non-GUI code and the gui
	/// it caches changes made to the corresponding SyncInfo lists and
	/// provides them for the GUI in a safe way. This protects both threads
	/// from accessing eachother's data without proper synchronization
	/// </summary>
	public class GUICache
	{
		private ArrayList userNotifications = new ArrayList();
		private ArrayList outlookNetworks = new ArrayList();
		private ArrayList filesharingNetworks = new ArrayList();
		private bool outlookNetworksChanged = false;
		private bool filesharingNetworksChanged = false;
		private bool trayMenuNeedsRefresh = false;
		private bool trayMenuForceRefresh = false;
		private long uploadSpeed = 0;
		private long downloadSpeed = 0;

		/// <summary>
		/// Rebuilds the cached network lists from the
		/// current information in SyncInfo
		/// </summary>
		public void Refresh(bool outlook, bool filesharing)
		{
			try
			{
				// Update Outlook
				if(outlook)
					RefreshOutlook();

				// Update Filesharing
				if(filesharing)
					RefreshFilesharing();
			}
			catch(Exception e)
			{
				// Errors are logged, not rethrown, so a failed refresh leaves the previous cached
				// lists in place.
				SyncInfo.Instance.InfoLog.Write("Unexpected exception in GuiCache->Refresh() :" + e.ToString(), true);
			}
		}

		public void AddUserNotificationToGUICache(BELDADEX.UserNotification mes)
		{
			// When started by the service there is no GUI to read the queue, so nothing is added.
			if(MiscIO.startedByService)
				// Only applies when running as application
				return;
			lock(userNotifications.SyncRoot)
				userNotifications.Add(mes);
		}

		public void CloseUserNotification(BELDADEX.UserNotification.MessageType type, string customParameter1, string customParameter2)
		{
			BELDADEX.UserNotification msgRem = null;
			lock(userNotifications.SyncRoot)
			{
			foreach(BELDADEX.UserNotification mes in userNotifications)
			{
				if(mes.MsgType == type &&
					mes.CustomParameter1 == customParameter1 && 
					mes.CustomParameter2 == customParameter2)
					msgRem = mes;
			}

			// When no queued notification matches, a CloseDialog notification is queued so the GUI
			// can close a dialog it already shows. If several match, only the last one found is
			// removed.
			if(msgRem != null)
				userNotifications.Remove(msgRem);
			else
				userNotifications.Add(new BELDADEX.UserNotification(BELDADEX.UserNotification.ActionType.CloseDialog, BELDADEX.UserNotification.NotificationButtons.NoButtons, type, customParameter1, customParameter2));
			}
		}

		private void RefreshOutlook()
		{
			// A null source list leaves the cache and its changed flag untouched.
			if(SyncInfo.Instance.OLNetworks == null)
				return;

			ArrayList olNetworksTemp = new ArrayList();

			// Process all the Networks so we can display them
			foreach(OLNetwork network in SyncInfo.Instance.OLNetworks)
			{
				// The list is built outside the lock so the lock is held only for the swap.
				olNetworksTemp.Add(network.ToGUIObject());
			}
			lock(outlookNetworks.SyncRoot)
			{				
				// Swapping in a freshly built list means a reader that grabbed the old reference
				// keeps a complete snapshot. Later locks use the new list's SyncRoot, so readers
				// must lock the current list, not a saved one.
				outlookNetworks = olNetworksTemp;
				outlookNetworksChanged = true;
			}
		}

		private void RefreshFilesharing()
		{
			if(SyncInfo.Instance.FSNetworks == null)
				return;

			ArrayList fsNetworksTemp = new ArrayList();

			// Process all the Networks so we can display them
			foreach(FSNetwork network in SyncInfo.Instance.FSNetworks)
			{
				fsNetworksTemp.Add(network.ToGUIObject());
			}
			lock(filesharingNetworks.SyncRoot)
			{				
				filesharingNetworks = fsNetworksTemp;
				filesharingNetworksChanged = true;
				// A change in file-sharing networks also marks the tray menu for rebuild, while an
				// Outlook refresh does not.
				TrayMenuNeedsRefresh = true;
			}
		}

		public UserNotification GetNextUserNotification()
		{
			// Notifications come out in the order they were added. Returns null when the queue is
			// empty.
			lock(userNotifications.SyncRoot)
			{
				if(userNotifications.Count == 0)
					return null;
				UserNotification retVal = (UserNotification)userNotifications[0];
				userNotifications.RemoveAt(0);
				return retVal;
			}
		}

		public ArrayList OutlookNetworks
		{
			 get { return outlookNetworks; }
		}

		public bool OutlookNetworksChanged
		{
			get{ return outlookNetworksChanged; }
			set{outlookNetworksChanged = value; }
		}
		public ArrayList FilesharingNetworks
		{
			get{ return filesharingNetworks; }
		}
		public bool FilesharingNetworksChanged
		{
			get { return filesharingNetworksChanged; }
			set{ filesharingNetworksChanged = value; }
		}

		public bool TrayMenuNeedsRefresh
		{
			get { return trayMenuNeedsRefresh; }
			set { trayMenuNeedsRefresh = value; }
		}

		public bool TrayMenuForceRefresh
		{
			get { return trayMenuForceRefresh; }
			set { trayMenuForceRefresh = value; }
		}

        [CLSCompliant(false)]
		public long UploadSpeed
		{
			get { return uploadSpeed; }
			set { uploadSpeed = value; }
		}

        [CLSCompliant(false)]
		public long DownloadSpeed
		{
			get { return downloadSpeed; }
			set { downloadSpeed = value; }
		}
	}
}
