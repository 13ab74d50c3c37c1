/*
 * Tracks file-sync conflicts for the user interface and moves them through discovery, automatic
 * resolution and user choice. ConflictAdded and ConflictDeleted only put raw warnings or ids into
 * lock-guarded queues. SolveAllConflicts later drains both queues, turns the warnings into
 * FSConflictElement objects, resolves the automatic ones and drops manual ones whose files are
 * gone. Conflicts that need a decision reach the GUI as notifications, and
 * UserSolvedConflictUpdate applies the user's rename choice. GetConflictData and
 * DumpConflictsState render one or all conflicts as XML strings.
 */
using System;
using System.Collections;
using System.IO;
using BELDADEX;
using System.Xml;
using P2PProcessor;
using System.Collections.Generic;

namespace BELLEBEX
{
  public class FSConflictManagement
  {
    /// <summary>
    /// Id of the conflict whose dialog was last requested; set by GetConflictData and
    /// SolveConflict, and reset to empty by UserSolvedConflictUpdate.
    /// </summary>
    private string               fActiveConflictDialogId = string.Empty;
    /// <summary>
    /// Working list of FSConflictElement objects that every lookup and removal uses; unlike the two
    /// queues below it is never locked.
    /// </summary>
    private ArrayList            fConflictForUI          = null;
    /// <summary>
    /// Queue of raw SyncWarning objects filled by ConflictAdded and emptied by SolveAllConflicts.
    /// </summary>
    private ArrayList            fNewConflicts           = null;
    /// <summary>
    /// Queue of conflict ids awaiting removal, filled by ConflictDeleted and NetworkRemoved and
    /// applied by SolveAllConflicts.
    /// </summary>
    private ArrayList            fRecentlySolvedConflict = null;

    //constructor
    public FSConflictManagement()
    {
      fActiveConflictDialogId = string.Empty;
      fConflictForUI          = new ArrayList();
      fRecentlySolvedConflict = new ArrayList();
      fNewConflicts           = new ArrayList();
    } 
    
    public void AddConflict(FSConflictElement conflict)
    {
      fConflictForUI.Add(conflict);
    }
   
    public bool AnyConflictExists()
    {
      // Queued work is applied before counting, so the answer includes warnings added since the
      // last pass; the call may also raise the conflict list in the GUI.
      SolveAllConflicts();
      return fConflictForUI.Count > 0;
    }
    
    public void ConflictMessageClosed()
    {
      // Nothing here now
    }
    
    public void InitConflicts()
    {
      // Replaces the whole list with the processor's current warnings, dropping any elements and
      // their DialogShow flags.
      fConflictForUI = new ArrayList();
      ArrayList syncWarnings = SyncInfo.Instance.P2PProcessor.GetSyncWarnings();
      foreach(P2PProcessor.SyncWarning warning in syncWarnings)
      {
        FSConflictElement elem = new FSConflictElement(warning);
        fConflictForUI.Add(elem);        
      }
    }
    
 
    public string DumpConflictsState()
    {
      string result = string.Empty;
      try
      {
        // An empty string means either nothing to save or a failure; the log entry is the only way
        // to tell them apart.
        if ((fConflictForUI == null) || (fConflictForUI.Count == 0))
        {
          SyncInfo.Instance.InfoLog.Write("No conflict state to be saved.", false);
          return result;
        }
        XmlDocument xmlDoc = new XmlDocument();
        XmlProcessingInstruction procInstruction = xmlDoc.CreateProcessingInstruction("xml", @"version='1.0' encoding='utf-8'");
        xmlDoc.AppendChild(procInstruction);
        foreach (FSConflictElement conflict in fConflictForUI)
        {
          conflict.AppendToXml(xmlDoc);
        }
        StringWriter sw = new StringWriter();
        XmlTextWriter xw = new XmlTextWriter(sw);
        xmlDoc.WriteTo(xw);
        result = sw.ToString();
      }
      catch (Exception e)
      {
        SyncInfo.Instance.InfoLog.Write("Exception ocurred during dumping conflict state. " + e.ToString(), true);
        return result;
      }
      return result;
    }
    
    private FSConflictElement FindConflictById(string ID)
    {
      if(fConflictForUI == null)
      {
        return null;
      }
      foreach(FSConflictElement elem in fConflictForUI)
      {
        // Linear search by string equality; the first match wins.
        if(elem.ID == ID)
        {
          return elem;
        }
      }
      return null;
    }
    
    public string GetConflictData(string id)
    {      
      string result = string.Empty;
      try
      {
        FSConflictElement conflict = FindConflictById(id);
        if (conflict == null)
        {
          SyncInfo.Instance.InfoLog.Write("Cannot found conflict with ID[" + id + "]", false);
          return result;
        }
        XmlDocument xmlDoc = new XmlDocument();
        XmlProcessingInstruction procInstruction = xmlDoc.CreateProcessingInstruction("xml", @"version='1.0' encoding='utf-8'");
        xmlDoc.AppendChild(procInstruction);
        conflict.AppendToXml(xmlDoc);
        StringWriter sw = new StringWriter();
        XmlTextWriter xw = new XmlTextWriter(sw);
        xmlDoc.WriteTo(xw);
        result = sw.ToString();

        // Set only after the XML is built, so an exception during serialization leaves the dialog
        // state unchanged.
        fActiveConflictDialogId    = id;
        conflict.DialogShow = true;
      }
      catch (Exception e)
      {
        SyncInfo.Instance.InfoLog.Write("Exception ocurred during dumping conflict state. " + e.ToString(), true);
        return result;
      }
      return result;
    }
    
    public void ShowConflictList()
    {
      if (fConflictForUI == null || fConflictForUI.Count == 0)
      {
        SyncInfo.Instance.InfoLog.Write("No conflict found.", false);
        return;
      }
      SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(new UserNotification(UserNotification.ActionType.ShowAllConflicts));
    }
    
    public void SolveAllConflicts()
    {
      ArrayList tmpConflicts = null;
      
      lock(fNewConflicts)
      {
        // Copy then clear under the lock keeps it held briefly; warnings that arrive after this
        // point wait for the next pass.
        tmpConflicts = new ArrayList(fNewConflicts);
        fNewConflicts.Clear();
      }

      bool askUser = false;
      foreach (P2PProcessor.SyncWarning warning in tmpConflicts)
      {
        FSConflictElement elem = new FSConflictElement(warning);
        fConflictForUI.Add(elem);
        // One manual warning is enough, e.g. three new warnings with one non-automatic gives
        // askUser true.
        askUser |= !elem.Auto;
      }

      ArrayList tmpConflictsForDeletion = null;

      lock(fRecentlySolvedConflict)
      {
        tmpConflictsForDeletion = new ArrayList(fRecentlySolvedConflict);
        fRecentlySolvedConflict.Clear();
      }


      // Removals are applied before resolution so deleted conflicts are not resolved.
      foreach (string id in tmpConflictsForDeletion)
      {
        ConflictSolved(id);
      }

      // Returns if there is nothing to solve
      if (fConflictForUI.Count == 0) return;

      SyncInfo.Instance.InfoLog.WriteTrace("Solving conflicts...", false);
      // First we screen off automatically resolvable conflicts
      foreach (FSConflictElement elem in fConflictForUI)
      {
        SyncInfo.Instance.InfoLog.WriteTrace("checking conflict: "+elem.ID, false);
        if (elem.Auto)
        {
          if (elem.Resolve())
          {
            SyncInfo.Instance.InfoLog.WriteTrace("Conflict automatically solved.", false);
          }
          else
          {
            SyncInfo.Instance.InfoLog.WriteTrace("Error occured during automatic conflict solving!", false);
          }
        }
        else if (elem.BackupFile != string.Empty && elem.Filename != string.Empty)
        {
          if (!File.Exists(elem.BackupFile) || !File.Exists(elem.Filename))
          {
            SyncInfo.Instance.InfoLog.WriteTrace("Original files are missing - could not have rename options!", false);
            elem.Delete();
          }
        }
      }
      lock (fRecentlySolvedConflict)
      {
        tmpConflictsForDeletion = new ArrayList(fRecentlySolvedConflict);
        fRecentlySolvedConflict.Clear();
      }
      foreach (string id in tmpConflictsForDeletion)
      {
        ConflictSolved(id);
      }
      SyncInfo.Instance.InfoLog.WriteTrace("Conflicts solved.", false);
      // A new conflict that is not solved by itself brings up the conflict list, where the user picks it.
      if (askUser)
      {
        ShowConflictList();
      }
    }
    
    public void SolveConflict(string id)
    {
      FSConflictElement conflict = FindConflictById(id);
      if(conflict == null)
      {
        SyncInfo.Instance.InfoLog.Write("Cannot found conflict with ID[" + id + "]", false);
        return;
      }
    
      // Manual conflicts open the dialog. Automatic ones are removed only if Resolve succeeds, so
      // a failed attempt stays in the list.
      if(!conflict.Auto)
      {
        SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(new UserNotification(UserNotification.ActionType.ShowConflictUI, 0, id, string.Empty));
        fActiveConflictDialogId = id;        
      }
      else
      {
        if(conflict.Resolve())
        {
          ConflictSolved(id);
        }
      }
    }
    
    [CLSCompliant(false)]
    public void ConflictAdded(SyncWarning warning)
    {
      lock(fNewConflicts)
      {
        fNewConflicts.Add(warning);
      }
    }
    
    public void ConflictDeleted(string id)
    {
      lock(fRecentlySolvedConflict)
      {
        fRecentlySolvedConflict.Add(id);
      }
    }
    
    /// <summary>
    /// Does nothing for an unknown id, so an id queued twice is harmless.
    /// </summary>
    public void ConflictSolved(string id)
    {
      FSConflictElement conflict = FindConflictById(id);
      if(conflict != null)
      {
        fConflictForUI.Remove(conflict);
      }
    }

    public void UserSolvedConflictUpdate(string id, int selected)
    {
      FSConflictElement conflict = FindConflictById(id);
      if(conflict == null)
      {
        SyncInfo.Instance.InfoLog.Write("Cannot found conflict with ID[" + id + "]", false);
        return;
      }

      // Only a selected value of 1 passes true; any other value passes false.
      if(conflict.ResolveConflictRename(selected == 1))
      {
        ConflictSolved(id);
      }     
      // Cleared even when the rename fails, so the dialog is no longer treated as active.
      fActiveConflictDialogId = string.Empty;      
    }
    
    public void NetworkRemoved(string networkID)
    {
      foreach (FSConflictElement conflict in fConflictForUI)
      {
        if (conflict.NetworkID == networkID)
        {
          // Removal is deferred to the next SolveAllConflicts; each conflict whose NetworkID
          // matches is queued.
          fRecentlySolvedConflict.Add(conflict.ID);
        }
      }
    }
  }
}
