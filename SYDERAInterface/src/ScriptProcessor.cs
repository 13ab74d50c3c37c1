/*
 * Runs an XML command script against the peer-to-peer networks on a background thread. Start hands
 * ProcessScript to a new thread, which polls until the GUI interface reports that p2p is started
 * and connected. It then reads each child element of the root element, takes up to seven
 * positional attribute values and an optional folder table, and calls the private command method
 * that matches the element name. The command methods find networks by name through GUIInterface
 * and SyncInfo, act on them, and report through WriteLog or WriteTrace rather than through return
 * values. Most of them catch their own exceptions, but an exception that escapes a command stops
 * the rest of the script.
 */
using System;
using System.IO;
using System.Xml;
using System.Threading;
using System.Windows.Forms;
using System.Collections;

using BELLEBEX;
using BELDADEX;
using BELVITOR;

namespace SYDERAInterface
{
    public partial class ScriptProcessor
    {
        #region Fields
        /// <summary>
        /// Script location as given by the caller, either a bare file name or a path. ProcessScript
        /// rewrites a bare name into a full path under the application folder once the connection
        /// is ready. A later run reuses the rewritten value, which now contains a separator, so it
        /// is not prefixed a second time.
        /// </summary>
        private string m_scriptPath = String.Empty;
        /// <summary>
        /// Gives the connection state that is checked before the script runs, and receives traces,
        /// log entries and user notifications. The command methods also reach GUIInterface.Instance
        /// directly for network lookups and actions.
        /// </summary>
        private GUIInterface m_guiInterface = null;

        #endregion
        #region Constructors
        /// <summary>
        /// Only stores the arguments. Nothing is read, checked or resolved until Start runs the
        /// script on its own thread.
        /// </summary>
        public ScriptProcessor(string scriptPath, GUIInterface guiInterface)
        {
            m_scriptPath = scriptPath;
            m_guiInterface = guiInterface;
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// This function will start the read the XML a thread and start execution
        /// displayGUI will decide whether to send a script runs successfully
        /// or not
        /// </summary>
        public void Start(bool displayGUI)
        {
            // ProcessScript takes an object, so the bool passed to Start is boxed here and cast
            // back to bool each time it is read.
            Thread thread = new Thread(new ParameterizedThreadStart(this.ProcessScript));

            // A background thread does not keep the process alive, so closing the application also
            // ends a script that is still waiting or running. Start returns as soon as the thread
            // is launched and reports nothing back to the caller.
            thread.IsBackground = true;
            thread.Start(displayGUI);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// This function processes the desired Script File.
        /// </summary>
        private void ProcessScript(object displayGUI)
        {
            // Polls every 500 ms until p2p is started and connected. The first pass through the
            // ready branch always ends the method at the return below, so each Start runs the
            // script at most once.
            while (true)
            {
                if (m_guiInterface != null && m_guiInterface.IsP2PStarted && m_guiInterface.IsConnected)
                {
                    // A bare file name is resolved against the application folder. Anything
                    // containing a directory separator is used as given, so a relative path such as
                    // "sub\a.xml" (on Windows) is resolved against the current directory instead.
                    if (!m_scriptPath.Contains(Path.DirectorySeparatorChar.ToString()))
                    {
                        m_scriptPath = Application.StartupPath + Path.DirectorySeparatorChar + m_scriptPath;
                    }

                    // The connection is checked a second time here. A file that does not exist
                    // leads straight to the return below, with no trace, log or completion
                    // message.
                    if (m_guiInterface.IsConnected && File.Exists(m_scriptPath))
                    {
                        m_guiInterface.WriteTrace("Processing Script File", false);

                        // The catch below handles any exception that escapes a command method, an
                        // empty or non-numeric wait value, or a missing root element. It logs the
                        // exception and skips every remaining command, while the finally block
                        // still sends the completion message.
                        try
                        {
                            // First load all the xml document
                            XmlDocument xmlScript = new XmlDocument();
                            // With no resolver, the load does not fetch external DTDs or entities
                            // that the script refers to.
                            xmlScript.XmlResolver = null;
                            xmlScript.Load(m_scriptPath);

                            // The root element is looked up by the exact name root. If it is
                            // missing, rootNode is null, reading its children throws into the
                            // catch, and no command runs.
                            m_guiInterface.WriteTrace("Processing Command File", false);
                            // Now load the root node
                            XmlNode rootNode = xmlScript.SelectSingleNode("root");

                            // Check the number of childnodes the root node has
                            XmlNodeList scriptNodeList = rootNode.ChildNodes;

                            // Now loop through each node and process it
                            foreach (XmlNode scriptNode in scriptNodeList)
                            {
                                // now check the script name
                                string functionToExecute = scriptNode.Name;

                                if (functionToExecute != "!--")
                                {
                                    // The start of each command is announced to the GUI only when
                                    // the caller asked for display. The trace lines below are
                                    // written either way.
                                    if ((bool)displayGUI)
                                    {
                                        showMessage("Processing script : " + functionToExecute, false);
                                    }

                                    // Now check for the attributes in the node
                                    XmlNode nodeAttributes = null;
                                    XmlNode tagNode = null;
                                    Hashtable collection = null;
                                    // param1 to param7 take attribute values by position, not by
                                    // name. The first attribute of the attributes child fills
                                    // param1, the second fills param2, and so on up to seven; any
                                    // further attributes are ignored. A parameter that gets no
                                    // attribute keeps the default set here.
                                    string param1 = string.Empty;
                                    string param2 = string.Empty;
                                    string param3 = string.Empty;
                                    // Defaults for the parameters that are usually numeric. A
                                    // command that leaves out its fourth or fifth attribute gets
                                    // 1000 there, and the sixth defaults to 1.
                                    string param4 = "1000";
                                    string param5 = "1000";
                                    string param6 = "1";
                                    // The enum's ToString gives the member name, which HostFSN
                                    // compares as text to map back to the same action.
                                    string param7 = QuotaSizeLimitExceededAction.Inform_all_peers.ToString();

                                    // A command with no child elements runs with every parameter
                                    // at its default and a null folder table. For example,
                                    // <wait><attributes ms="2000"/></wait> gives param1 the value
                                    // 2000 whatever the attribute is called.
                                    if (scriptNode.HasChildNodes)
                                    {
                                        // Only the first child named attributes is read; any other
                                        // attributes children are ignored.
                                        nodeAttributes = scriptNode.SelectSingleNode("attributes");

                                        if (nodeAttributes != null)
                                        {
                                            if (nodeAttributes.Attributes != null)
                                            {
                                                if (nodeAttributes.Attributes.Count > 0)
                                                {
                                                    param1 = nodeAttributes.Attributes[0].Value;
                                                }
                                                if (nodeAttributes.Attributes.Count > 1)
                                                {
                                                    param2 = nodeAttributes.Attributes[1].Value;
                                                }
                                                if (nodeAttributes.Attributes.Count > 2)
                                                {
                                                    param3 = nodeAttributes.Attributes[2].Value;
                                                }
                                                if (nodeAttributes.Attributes.Count > 3)
                                                {
                                                    param4 = nodeAttributes.Attributes[3].Value;
                                                }
                                                if (nodeAttributes.Attributes.Count > 4)
                                                {
                                                    param5 = nodeAttributes.Attributes[4].Value;
                                                }
                                                if (nodeAttributes.Attributes.Count > 5)
                                                {
                                                    param6 = nodeAttributes.Attributes[5].Value;
                                                }
                                                if (nodeAttributes.Attributes.Count > 6)
                                                {
                                                    param7 = nodeAttributes.Attributes[6].Value;
                                                }
                                            }
                                        }

                                        // GetFolders turns the folders child into a Hashtable only
                                        // when that child has attributes and children of its own.
                                        // Otherwise collection stays null, and HostOSN and
                                        // CreateOSNFolders, which loop over it, end in their own
                                        // catch.
                                        tagNode = scriptNode.SelectSingleNode("folders");

                                        if (tagNode != null && tagNode.Attributes != null && tagNode.HasChildNodes)
                                        {
                                            collection = GetFolders(tagNode);
                                        }
                                    }

                                    // Each non-empty parameter is traced, including the defaults
                                    // of param4 to param7. These therefore appear in the trace
                                    // even for commands that never read them.
                                    m_guiInterface.WriteTrace("Executing Command : " + functionToExecute, false);

                                    if (!string.IsNullOrEmpty(param1))
                                    {
                                        m_guiInterface.WriteTrace("param1 :" + param1, false);
                                    }

                                    if (!string.IsNullOrEmpty(param2))
                                    {
                                        m_guiInterface.WriteTrace("param2 :" + param2, false);
                                    }

                                    if (!string.IsNullOrEmpty(param3))
                                    {
                                        m_guiInterface.WriteTrace("param3 :" + param3, false);
                                    }

                                    if (!string.IsNullOrEmpty(param4))
                                    {
                                        m_guiInterface.WriteTrace("param4 :" + param4, false);
                                    }

                                    if (!string.IsNullOrEmpty(param5))
                                    {
                                        m_guiInterface.WriteTrace("param5 :" + param5, false);
                                    }

                                    if (!string.IsNullOrEmpty(param6))
                                    {
                                        m_guiInterface.WriteTrace("param6 :" + param6, false);
                                    }

                                    if (!string.IsNullOrEmpty(param7))
                                    {
                                        m_guiInterface.WriteTrace("param7 :" + param7, false);
                                    }

                                    // Command names are matched case-insensitively, and each has
                                    // its own if rather than an else chain. A name that matches
                                    // nothing is still traced and still gets the pause below, but
                                    // nothing else happens.
                                    if (functionToExecute.ToLower() == "join_os_network")
                                    {
                                        // Passes the network name, profile path, store name,
                                        // friend flag and wait time in milliseconds.
                                        // Convert.ToBoolean reads the friend flag, so the fourth
                                        // attribute must be true or false; the default 1000 fails
                                        // to convert and is logged by JoinOLN's catch.
                                        JoinOLN(param1, param2, param3, param4, param5);
                                    }

                                    if (functionToExecute.ToLower() == "get_active_networks")
                                    {
                                        // Writes every FS network when param1 is fs in any case,
                                        // and every OL network otherwise. The file goes into the
                                        // folder named by param2.
                                        GetActiveFSN(param1, param2);
                                    }

                                    if (functionToExecute.ToLower() == "verify_fs_network_online")
                                    {
                                        // The returned network is discarded. The call waits for
                                        // the OL network named by param1, counting param2 in
                                        // seconds, and joins it if it is Active.
                                        WaitForNetworkStart(param1, param2);
                                    }

                                    if (functionToExecute.ToLower() == "wait")
                                    {
                                        // param1 is in milliseconds. An empty or non-numeric value
                                        // throws here, outside any command's own catch, and so
                                        // ends the whole script.
                                        Thread.Sleep(int.Parse(param1));
                                    }

                                    // The seven parameters are passed in order: network name, pass
                                    // phrase, folder, sector size, quota, icon and quota action.
                                    if (functionToExecute.ToLower() == "host_fs_network")
                                    {
                                        // param3 is the folder, param4 and param5 are the sector
                                        // size and quota, param6 is the icon and param7 is the
                                        // quota action.
                                        HostFSN(param1, param2, param3, param4, param5, param6, param7);
                                    }

                                    if (functionToExecute.ToLower() == "remove_fs_network")
                                    {
                                        // param2 says whether data goes too and becomes false when
                                        // empty. Any other text that is not true or false throws
                                        // before the method's try and so ends the script.
                                        RemoveFSN(param1, param2);
                                    }

                                    if (functionToExecute.ToLower() == "remove_os_network")
                                    {
                                        // Same parameters and conversion rule as
                                        // remove_fs_network. Both turn the name into a network ID
                                        // with the same lookup.
                                        RemoveOSN(param1, param2);
                                    }

                                    if (functionToExecute.ToLower() == "join_fs_network")
                                    {
                                        // param1 is the FS network name and param2 a pass phrase
                                        // that JoinFSN does not use.
                                        JoinFSN(param1, param2);
                                    }

                                    if (functionToExecute.ToLower() == "join_os_network_from_file")
                                    {
                                        // First lets WaitForNetworkStart find the OL network and
                                        // join it if it is Active. Then it tries JoinOLN's
                                        // peer-available join with the same five parameters.
                                        JoinOLNFromFile(param1, param2, param3, param4, param5);
                                    }

                                    if (functionToExecute.ToLower() == "sync_os_network")
                                    {
                                        SyncOSN();
                                    }

                                    if (functionToExecute.ToLower() == "sync_tags_from_file")
                                    {
                                        SyncTagsFromFile();
                                    }

                                    if (functionToExecute.ToLower() == "verify_tags")
                                    {
                                        VerifyTags();
                                    }

                                    if (functionToExecute.ToLower() == "query_os_network")
                                    {
                                        QueryOSN();
                                    }

                                    if (functionToExecute.ToLower() == "search_os_network")
                                    {
                                        // Takes the profile path, store name and friend flag. The
                                        // flag has no default, so an empty param3 fails its
                                        // conversion and is logged by SearchOSN's catch.
                                        SearchOSN(param1, param2, param3);
                                    }

                                    if (functionToExecute.ToLower() == "host_os_network")
                                    {
                                        // Needs a folders element in the command. param3 is passed
                                        // as a wait time, but HostOSN does not read it.
                                        HostOSN(param1, param2, param3, collection);
                                    }

                                    if (functionToExecute.ToLower() == "create_dummy_network_network")
                                    {
                                        // Adds the listed folders to the existing OL network named
                                        // by param1 and invites that network's other peers to
                                        // them.
                                        CreateOSNFolders(param1, collection);
                                    }

                                    if (functionToExecute.ToLower() == "import_os_folders_from_mail")
                                    {
                                        // param2 is the time to wait for folder invitations, in
                                        // milliseconds. It must be numeric whenever the network is
                                        // Expanding.
                                        ImportOSNFolders(param1, param2);
                                    }

                                    if (functionToExecute.ToLower() == "send_invitations")
                                    {
                                        // Takes the network name, email and role name, in that
                                        // order. An empty role becomes ReadOnly.
                                        SendInvitations(param1, param2, param3);
                                    }

                                    if (functionToExecute.ToLower() == "remove_folder")
                                    {
                                        // param1 is the folder path within the private store and
                                        // param2 is the OL network name.
                                        RemoveFolder(param1, param2);
                                    }

                                    if (functionToExecute.ToLower() == "remove_user")
                                    {
                                        // param1 is the network name and param2 the user's email.
                                        // OL networks are tried before FS ones.
                                        RemoveUser(param1, param2);
                                    }

                                    if (functionToExecute.ToLower() == "export_fsn_list")
                                    {
                                        // Both exports take the list kind (fs, or anything else
                                        // for OL) and a target folder. They write to the same file
                                        // name as get_active_networks, so running them with the
                                        // same arguments overwrites the earlier file.
                                        ExportFSNList(param1, param2);
                                    }

                                    if (functionToExecute.ToLower() == "export_onn_list")
                                    {
                                        ExportONNList(param1, param2);
                                    }

                                    // A fixed one-second pause follows every processed node,
                                    // whether or not its name matched a command, before the next
                                    // node is read.
                                    Thread.Sleep(1000);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Logged with the full exception text, including the stack trace.
                            // Commands that come after the failing one are not run.
                            m_guiInterface.WriteLog("Error occurred while processing Script file: " + e.ToString(), true);
                        }
                        finally
                        {
                            if ((bool)displayGUI)
                            {
                                // In the finally block, so the completion message is sent after an
                                // error or an empty script as well.
                                showMessage("Script completed...", false);
                            }
                        }
                    }
                    // Reached once the connection was ready, whether or not the file existed or
                    // the script succeeded. The thread ends here and the script is not retried.
                    return;
                }
                else
                {
                    m_guiInterface.WriteTrace("Waiting for p2p to be started.", false);

                    if ((bool)displayGUI)
                    {
                        // This is the only showMessage call in the file that passes true for show.
                        // It repeats every 500 ms while the wait lasts.
                        showMessage("Waiting for the network connection...", true);
                    }

                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// This method displays a message on the Message box
        /// in GUI
        /// The show property only mentions whether we want to show
        /// this message on GUI. Foll. functions will show a message
        /// on the label :
        /// statusLogEntries
        /// </summary>
        private void showMessage(string strMessage, bool show)
        {
            // Create user notification message
            UserNotification aMessage =
                new UserNotification(UserNotification.ActionType.ShowScriptExecution);
            // The text and the show flag travel as the custom parameters of a ShowScriptExecution
            // notification. bool.ToString stores the flag as True or False, and the notification
            // is only queued in the cache, not shown here.
            aMessage.CustomParameter1 = strMessage;
            aMessage.CustomParameter2 = show.ToString();

            // Add it to the cache
            m_guiInterface.AddUserNotificationToCache(aMessage);
        }

        /// <summary>
        /// Function exports all the FS or OL networks and their status to an xml file.
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="strFilePath"></param>
        private void GetActiveFSN(string strFileName, string strFilePath)
        {
            //Create the Xml document
            XmlDocument oXmlFsn = new XmlDocument();

            // create a XML Declaration :
            XmlProcessingInstruction xmlDeclaration =
                oXmlFsn.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");

            // The declaration is added as a processing instruction named xml before the root, so
            // the written file begins with it.
            oXmlFsn.AppendChild(xmlDeclaration);

            // create the root element
            XmlElement rootElement = oXmlFsn.CreateElement("NetworkFS");

            oXmlFsn.AppendChild(rootElement);

            // Get the list of networks
            ArrayList networkList = null;
            // fs in any case selects the FS list. Any other text, including an empty string,
            // selects the OL list.
            if (strFileName.ToLower().Equals("fs"))
            {
                networkList = SyncInfo.Instance.FSNetworks;
            }
            else
            {
                networkList = SyncInfo.Instance.OLNetworks;
            }

            // An empty or missing list writes nothing: no file is created, not even one with an
            // empty root.
            if (networkList != null && networkList.Count > 0)
            {
                // The path is folder + "//" + kind + "_list.xml"; folder C:\out and kind fs give
                // C:\out//fs_list.xml. The writer is opened outside the try, so an unusable folder
                // throws into ProcessScript's catch and stops the script.
                using (StreamWriter textStream = new StreamWriter(strFilePath + "//" + strFileName + "_list.xml"))
                {
                    try
                    {
                        // Items are checked by type rather than by which list was chosen. Each
                        // FSNetwork or OLNetwork becomes one Networks element with its name, ID
                        // and status, and any other object is skipped.
                        foreach (object network in networkList)
                        {
                            if (network is FSNetwork)
                            {
                                FSNetwork fs = network as FSNetwork;

                                XmlElement nodeParent = oXmlFsn.CreateElement("Networks");
                                nodeParent.SetAttribute("name", fs.NetworkName);
                                nodeParent.SetAttribute("NetworkID", fs.NetworkID);
                                nodeParent.SetAttribute("Status", fs.Status.ToString());
                                rootElement.AppendChild(nodeParent);
                            }
                            if (network is OLNetwork)
                            {
                                OLNetwork os = network as OLNetwork;

                                XmlElement nodeParent = oXmlFsn.CreateElement("Networks");
                                nodeParent.SetAttribute("name", os.NetworkName);
                                nodeParent.SetAttribute("NetworkID", os.NetworkID);
                                nodeParent.SetAttribute("Status", os.Status.ToString());
                                rootElement.AppendChild(nodeParent);
                            }
                        }
                        // The whole tree is built before anything is written. WriteTo then sends
                        // it through this writer into the StreamWriter, which the using block
                        // closes.
                        XmlTextWriter writer = new XmlTextWriter(textStream);

                        // write the document to the file
                        oXmlFsn.WriteTo(writer);
                    }
                    catch (System.Exception e)
                    {
                        // An error while building or writing is logged, and the script goes on
                        // with the next command. The file may already exist, empty or partly
                        // written.
                        m_guiInterface.WriteLog("Error occurred while exporting network list " + e.ToString(), true);
                    }
                }
            }
        }

        /// <summary>
        /// Function exports all the FS network's and their sent invitations to an xml file.
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="strFilePath"></param>
        private void ExportFSNList(string strFileName, string strFilePath)
        {
            //Create the Xml document
            XmlDocument oXmlFsn = new XmlDocument();

            // create a XML Declaration :
            XmlProcessingInstruction xmlDeclaration =
                oXmlFsn.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");

            oXmlFsn.AppendChild(xmlDeclaration);

            // create the root element
            XmlElement rootElement = oXmlFsn.CreateElement("NetworkFS");

            // Same root name, declaration and list choice as GetActiveFSN, so the two outputs
            // differ only in their Networks elements.
            oXmlFsn.AppendChild(rootElement);

            // Get the list of networks
            ArrayList networkList = null;
            if (strFileName.ToLower().Equals("fs"))
            {
                networkList = SyncInfo.Instance.FSNetworks;
            }
            else
            {
                networkList = SyncInfo.Instance.OLNetworks;
            }

            // As in GetActiveFSN, an empty list writes nothing, and an unusable folder throws
            // before the try and stops the script.
            if (networkList != null && networkList.Count > 0)
            {
                using (StreamWriter textStream = new StreamWriter(strFilePath + "//" + strFileName + "_list.xml"))
                {
                    try
                    {
                        foreach (object network in networkList)
                        {
                            if (network is FSNetwork)
                            {
                                FSNetwork fs = network as FSNetwork;

                                XmlElement nodeParent = oXmlFsn.CreateElement("Networks");
                                nodeParent.SetAttribute("name", fs.NetworkName);
                                // Unlike GetActiveFSN, no Status attribute is written; the
                                // invitations are listed instead.
                                nodeParent.SetAttribute("NetworkID", fs.NetworkID);

                                // Create node to be added as Children
                                XmlElement nodeChild = oXmlFsn.CreateElement("Invitations");
                                // Each network gets an Invitations element even when it has no
                                // invitations. Every outgoing invitation adds its own XML under
                                // that element through AppendToXml.
                                if (fs.Invitations != null)
                                {
                                    foreach (InvitationOutgoing invitation in fs.Invitations)
                                    {
                                        invitation.AppendToXml(nodeChild);
                                    }
                                }
                                nodeParent.AppendChild(nodeChild);
                                rootElement.AppendChild(nodeParent);
                            }
                            if (network is OLNetwork)
                            {
                                OLNetwork os = network as OLNetwork;

                                XmlElement nodeParent = oXmlFsn.CreateElement("Networks");
                                nodeParent.SetAttribute("name", os.NetworkName);
                                nodeParent.SetAttribute("NetworkID", os.NetworkID);

                                // Create node to be added as Children
                                XmlElement nodeChild = oXmlFsn.CreateElement("Invitations");
                                if (os.Invitations != null)
                                {
                                    foreach (InvitationOutgoing invitation in os.Invitations)
                                    {
                                        invitation.AppendToXml(nodeChild);
                                    }
                                }
                                nodeParent.AppendChild(nodeChild);
                                rootElement.AppendChild(nodeParent);
                            }
                        }
                        XmlTextWriter writer = new XmlTextWriter(textStream);

                        // write the document to the file
                        oXmlFsn.WriteTo(writer);
                    }
                    catch (System.Exception e)
                    {
                        m_guiInterface.WriteLog("Error occurred while exporting Fs list " + e.ToString(), true);
                    }
                }
            }
        }

        /// <summary>
        /// Function exports all the active FS or OL networks and their status to an xml file.
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="strFilePath"></param>
        private void ExportONNList(string strFileName, string strFilePath)
        {
            //Create the Xml document
            XmlDocument xml_Document = new XmlDocument();

            // create a XML Declaration :
            XmlProcessingInstruction txmlDeclaration =
                xml_Document.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
            // Same declaration as the other exports, but with the root named NetworkON.
            xml_Document.AppendChild(txmlDeclaration);

            // create the root element
            XmlElement root = xml_Document.CreateElement("NetworkON");
            xml_Document.AppendChild(root);

            try
            {
                // Here the writer is opened inside the try, so an unusable folder is logged
                // instead of stopping the script. The file is created even when no network is
                // Active and then holds only an empty NetworkON root.
                using (StreamWriter textStream = new StreamWriter(strFilePath + "//" + strFileName + "_list.xml"))
                {
                    // Each loop casts the list items to the type it expects; an item of another
                    // type throws InvalidCastException into the catch.
                    if (strFileName.ToLower().Equals("fs"))
                    {
                        // Get list of Active Fs network
                        foreach (FSNetwork network in SyncInfo.Instance.FSNetworks)
                        {
                            // Only networks whose status is Active are listed, and all others are
                            // left out.
                            if (network.Status == NetworkStatus.Active)
                            {
                                XmlElement nodeParent = xml_Document.CreateElement("Networks");
                                nodeParent.SetAttribute("name", network.NetworkName);
                                nodeParent.SetAttribute("NetworkID", network.NetworkID);
                                nodeParent.SetAttribute("Status", network.Status.ToString());
                                root.AppendChild(nodeParent);
                            }
                        }
                    }
                    else
                    {
                        // Get list of Active OL network
                        foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
                        {
                            if (network.Status == NetworkStatus.Active)
                            {
                                XmlElement nodeParent = xml_Document.CreateElement("Networks");
                                nodeParent.SetAttribute("name", network.NetworkName);
                                nodeParent.SetAttribute("NetworkID", network.NetworkID);
                                nodeParent.SetAttribute("Status", network.Status.ToString());
                                root.AppendChild(nodeParent);
                            }
                        }
                    }

                    XmlTextWriter writer = new XmlTextWriter(textStream);

                    // write the document to the file
                    xml_Document.WriteTo(writer);
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while exporting Fs list " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Remove User from a network.
        /// </summary>
        /// <param name="networkName">Network Name</param>
        /// <param name="email">Email of guy to be removed</param>
        private void RemoveUser(string networkName, string email)
        {
            OLNetwork oln = null;
            FSNetwork fsn = null;
            string peerName = string.Empty;
            string userName = string.Empty;
            string peerID = string.Empty;

            try
            {
                // The name is tried as an OL network first and as an FS network only when that
                // fails. A name used by both therefore resolves to the OL network.
                oln = GUIInterface.Instance.GetOLNetworkByName(networkName);
                if (oln == null)
                {
                    fsn = GUIInterface.Instance.GetFSNetworkByName(networkName);
                }
                else
                {
                    // The email is mapped to a peer ID and then to the peer, whose user and peer
                    // names are passed along with the ID. If the email is unknown and no peer
                    // comes back, reading its names throws into the catch.
                    peerID = oln.GetPeerIdByEmail(email);
                    SNNetworkPeer peer = oln.GetPeerById(peerID);

                    peerName = peer.PeerName;
                    userName = peer.UserName;

                    bool bSuccess = GUIInterface.Instance.RemovePeerFromNetwork(oln.NetworkID, userName, peerName, peerID, true);
                    if (bSuccess)
                    {
                        GUIInterface.Instance.WriteLog("Removed from network: " + email, false);
                    }
                    else
                    {
                        GUIInterface.Instance.WriteLog("Failed to remove from network: " + email, true);
                    }
                    // Returning here keeps the FS branch below from also running after an OL
                    // match.
                    return;
                }

                // Reached only when no OL network matched. A name that matches neither kind of
                // network is logged as not found.
                if (fsn == null)
                {
                    GUIInterface.Instance.WriteLog("Couldnot find network by name: " + networkName, true);
                    return;
                }

                peerID = fsn.GetPeerIdByEmail(email);
                SNNetworkPeer fpeer = fsn.GetPeerById(peerID);

                peerName = fpeer.PeerName;
                userName = fpeer.UserName;

                bool success = GUIInterface.Instance.RemovePeerFromNetwork(fsn.NetworkID, userName, peerName, peerID, true);
                if (success)
                {
                    GUIInterface.Instance.WriteLog("Removed from network: " + email, false);
                }
                else
                {
                    GUIInterface.Instance.WriteLog("Failed to remove from network: " + email, true);
                }
            }
            catch (Exception exc)
            {
                m_guiInterface.WriteLog("Error in RemoveUser : " + exc.ToString(), true);
            }
        }

        /// <summary>
        /// Remove a folder from network.
        /// OL network only.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="network"></param>
        private void RemoveFolder(string path, string network)
        {
            OLNetwork oln = null;
            string folderID = string.Empty;

            try
            {
                // Only OL networks are searched, and within them only the network's PrivateFolders
                // list.
                oln = GUIInterface.Instance.GetOLNetworkByName(network);
                if (oln != null)
                {
                    if (oln.PrivateFolders != null)
                    {
                        foreach (OLFolder folder in oln.PrivateFolders)
                        {
                            // Paths are compared case-insensitively with leading and trailing
                            // backslashes trimmed, so \Inbox\Sub\ matches inbox\Sub. The first
                            // match supplies the folder ID.
                            if (folder.FolderPath.Trim(new char[] { '\\' }).ToLower().Equals(path.Trim(new char[] { '\\' }).ToLower()))
                            {
                                folderID = folder.FolderID;
                                break;
                            }
                        }
                    }
                }

                // The ID found above is passed with the network's ID. The logs name the path given
                // in the script, not the ID.
                if (GUIInterface.Instance.RemoveFolder(oln.NetworkID, folderID))
                {
                    m_guiInterface.WriteLog("Removed Path from the network: " + path, false);
                }
                else
                {
                    m_guiInterface.WriteLog("Failed to remove Path from the network: " + path, true);
                }
            }
            catch (Exception exc)
            {
                m_guiInterface.WriteLog("Error in RemoveFolder : " + exc.ToString(), true);
            }
        }

        /// <summary>
        /// Join a fs network
        /// </summary>
        /// <param name="strNetworkName">Network Name</param>
        /// <param name="strPassPhrase">pass phrase</param>
        private void JoinFSN(string strNetworkName, string strPassPhrase)
        {
            try
            {
                string result = String.Empty;

                // find the network and its id:
                foreach (FSNetwork nInfo in SyncInfo.Instance.FSNetworks)
                {
                    // Names are compared exactly, case included, and only the first FS network
                    // with this name is considered. If it is not Active, the search ends with
                    // nothing logged.
                    if (nInfo.NetworkName == strNetworkName)
                    {
                        if (nInfo.Status != NetworkStatus.Active)
                            break;

                        // Now start joining it, into its default folder: the pass phrase has no place in
                        // this build's network and is not used.
                        result = m_guiInterface.JoinIntegratedNetwork(nInfo.NetworkID, string.Empty, true, false);

                        // An empty string is how the join reports failure. Any other result
                        // counts as success.
                        if (string.IsNullOrEmpty(result))
                        {
                            m_guiInterface.WriteLog("Network not joined: " + strNetworkName, true);
                        }
                        else
                        {
                            m_guiInterface.WriteLog("Network joined: " + strNetworkName, false);
                        }

                        break;
                    }
                }

            }
            catch (System.Exception e)
            {
                // Includes the network name so that a failure can be traced back to its command.
                m_guiInterface.WriteLog("Error occurred while processing Script file: " + strNetworkName + " : " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Wait for an OL network to start and then join it
        /// with a store of the given profile
        /// </summary>
        /// <param name="strNetworkName">Network Name</param>
        /// <param name="strProfilePath">profile whose stores are read</param>
        /// <param name="strStoreName">name of the store to join with</param>
        /// <param name="strFriend">join as friend</param>
        /// <param name="strWaitTime">time to wait for the network</param>
        private void JoinOLNFromFile(string strNetworkName, string strProfilePath, string strStoreName, string strFriend, string strWaitTime)
        {
            // strWaitTime is passed unchanged to both calls. WaitForNetworkStart counts it in
            // one-second steps and JoinOLN in milliseconds. A null result (not found, Expanding,
            // or an exception) skips the join.
            OLNetwork oln = WaitForNetworkStart(strNetworkName, strWaitTime);
            if (oln != null)
            {
                JoinOLN(strNetworkName, strProfilePath, strStoreName, strFriend, strWaitTime);
            }
        }

        /// <summary>
        /// Join a OL network once a peer is available
        /// </summary>
        /// <param name="strNetworkName">Network Name</param>
        /// <param name="strProfilePath">profile whose stores are read</param>
        /// <param name="strStoreName">name of the store to join with</param>
        /// <param name="strFriend">join as friend</param>
        /// <param name="strWaitTime">time to wait for a peer in milliseconds</param>
        private void JoinOLN(string strNetworkName, string strProfilePath, string strStoreName, string strFriend, string strWaitTime)
        {
            int waited = 0;

            // An empty wait becomes 0, which still allows one check and one one-second sleep in
            // the loop below.
            if (string.IsNullOrEmpty(strWaitTime))
            {
                strWaitTime = "0";
            }

            try
            {
                // An unknown network name returns at once, with nothing logged.
                OLNetwork oln = GUIInterface.Instance.GetOLNetworkByName(strNetworkName);
                if (oln == null)
                {
                    return;
                }

                // The loop runs while the network last fetched is not PeerAvailable and the waited
                // time has not passed the limit. With 3000 it checks at 0, 1000, 2000 and 3000 ms
                // and sleeps up to four times. The network is fetched again before each sleep, so
                // the status tested at the loop head is a second old.
                while (oln.Status != NetworkStatus.PeerAvailable && waited <= int.Parse(strWaitTime))
                {
                    oln = GUIInterface.Instance.GetOLNetworkByName(strNetworkName);
                    System.Threading.Thread.Sleep(1000);
                    waited += 1000;
                    m_guiInterface.WriteTrace("Waiting for the network to become available", false);
                }

                // After the wait, an Expanding network is reported and left alone. Any other
                // status except PeerAvailable falls through with nothing logged.
                if (oln.Status == NetworkStatus.Expanding)
                {
                    m_guiInterface.WriteLog("Network dissolved hence cant start: " + strNetworkName, false);
                    return;
                }

                if (oln.Status == NetworkStatus.PeerAvailable)
                {
                    // The profile's stores are scanned for the first whose name equals
                    // strStoreName exactly. That store's XML becomes the tags info, which stays
                    // empty if no store matches.
                    XmlElement stores = m_guiInterface.GetOLProfileStores(strProfilePath);
                    string tagsInfo = string.Empty;

                    foreach (XmlNode store in stores.ChildNodes)
                    {
                        TagStoreInfo msg = new TagStoreInfo(strProfilePath, store);
                        if (msg.strName == strStoreName)
                        {
                            tagsInfo = msg.ToXml();
                            break;
                        }
                    }

                    // strFriend must be true or false in any case; other text throws
                    // FormatException into the catch. A new Form is created for each call.
                    bool bSuccess = m_guiInterface.JoinOLIntegratedNetwork(oln.NetworkID, strProfilePath, tagsInfo, Convert.ToBoolean(strFriend), new Form());
                    if (bSuccess)
                    {
                        m_guiInterface.WriteLog("Joined network from command file : " + oln.NetworkName, false);
                    }
                    else
                    {
                        m_guiInterface.WriteLog("Couldnot join network from command file : " + oln.NetworkName, true);
                    }
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while processing Script file: " + strNetworkName + " : " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Join the first OL network when a peer is available. It starts checking after an interval of 7 sec.
        /// </summary>
        /// <param name="strFilePath">Profile whose stores are read</param>
        /// <param name="strFileName">Name of the store to join with</param>
        /// <param name="strFriend">join as friend</param>
        private void SearchOSN(string strFilePath, string strFileName, string strFriend)
        {
            try
            {
                string result = String.Empty;

                // A fixed seven-second pause comes before the check, every time this command runs.
                System.Threading.Thread.Sleep(7000);

                // find the network and its id:
                foreach (OLNetwork nInfo in SyncInfo.Instance.OLNetworks)
                {
                    // Only the first OL network in the list is examined. If it is not
                    // PeerAvailable the loop ends at once; if it is, one join is tried and the
                    // break below ends the loop. An empty list does nothing.
                    if (nInfo.Status != NetworkStatus.PeerAvailable)
                    {
                        break;
                    }

                    // The store is chosen as in JoinOLN: the first store whose name matches
                    // exactly, otherwise empty tags info.
                    XmlElement stores = m_guiInterface.GetOLProfileStores(strFilePath);
                    string tagsInfo = string.Empty;

                    foreach (XmlNode store in stores.ChildNodes)
                    {
                        TagStoreInfo msg = new TagStoreInfo(strFilePath, store);
                        if (msg.strName == strFileName)
                        {
                            tagsInfo = msg.ToXml();
                            break;
                        }
                    }

                    // strFriend is converted here, so an empty or non-boolean value throws into
                    // the catch only after the stores have been read.
                    bool bSuccess = m_guiInterface.JoinOLIntegratedNetwork(nInfo.NetworkID, strFilePath, tagsInfo, Convert.ToBoolean(strFriend), new Form());
                    if (bSuccess)
                    {
                        m_guiInterface.WriteLog("Joined network from command file : " + nInfo.NetworkName, false);
                    }
                    else
                    {
                        m_guiInterface.WriteLog("Couldnot join network from command file : " + nInfo.NetworkName, true);
                    }
                    // This break ends the loop after the first network whether or not the join
                    // succeeded.
                    break;
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while processing Script file: " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Import the folder invitations of an expanding network
        /// </summary>
        /// <param name="strNetworkName">Network Name</param>
        /// <param name="strWaitTime">time to wait for invitations in milliseconds</param>
        private void ImportOSNFolders(string strNetworkName, string strWaitTime)
        {
            try
            {
                string tagsInfo = string.Empty;

                foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
                {
                    // The first OL network with exactly this name decides the outcome. A name that
                    // matches none returns with nothing logged.
                    if (network.NetworkName == strNetworkName)
                    {
                        if (network.Status == NetworkStatus.Expanding)
                        {
                            string path = string.Empty;

                            // Polls CheckFolderInvitations once per second until it returns a path
                            // or i passes the wait. With 2000 it polls at i = 0, 1000 and 2000 and
                            // sleeps after each poll, found or not. The wait text is parsed at
                            // each test, so an empty or non-numeric value throws into the catch.
                            for (int i = 0; string.IsNullOrEmpty(path) && i <= int.Parse(strWaitTime); i += 1000)
                            {
                                path = network.CheckFolderInvitations(network.NetworkID);
                                System.Threading.Thread.Sleep(1000);
                            }

                            if (!string.IsNullOrEmpty(path))
                            {
                                // The network ID and the returned path are joined with @ into one
                                // argument, and null is passed as the second one.
                                if (GUIInterface.Instance.ImportAdditionalFolders(network.NetworkID + "@" + path, null))
                                {
                                    m_guiInterface.WriteLog("Imported folders to network : " + network.NetworkName, false);
                                }
                                else
                                {
                                    m_guiInterface.WriteLog("Couldnot import folders to network : " + network.NetworkName, true);
                                }
                            }
                            else
                            {
                                m_guiInterface.WriteTrace("No Folders to import : " + strNetworkName, false);
                            }

                            break;
                        }

                        // Any status other than Expanding is reported as already joined and ends
                        // the method.
                        m_guiInterface.WriteLog("Already joined network : " + strNetworkName, false);
                        return;
                    }
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while processing Script file: " + strNetworkName + " : " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Host a fs network
        /// </summary>
        /// <param name="strNetworkName">Network Name</param>
        /// <param name="strPassPhrase">PassPhrase</param>
        /// <param name="strFolder">folder of the network; empty: a folder named after it in the documents</param>
        /// <param name="strSectorSize">Size of a sector in bytes</param>
        /// <param name="strQuota">The max size of fixed chunk</param>
        /// <param name="strDefaultIcon">Default Icon for network</param>
        /// <param name="strQuotaAction">Action to be taken when Quota is exceeded</param>
        private void HostFSN(string strNetworkName, string strPassPhrase, string strFolder, string strSectorSize, string strQuota, string strDefaultIcon, string strQuotaAction)
        {
            // Without a folder the network gets one named after it in the documents folder.
            bool defaultFolder = string.IsNullOrEmpty(strFolder);

            try
            {
                // The quota action starts as Do_nothing and changes only for the exact,
                // case-sensitive names Inform_all_peers or Repopulate_network. The script default
                // for param7 is the first of these, so a command that leaves it out informs all
                // peers.
                QuotaSizeLimitExceededAction quotaAction = QuotaSizeLimitExceededAction.Do_nothing;
                if (strQuotaAction == "Inform_all_peers")
                {
                    quotaAction = QuotaSizeLimitExceededAction.Inform_all_peers;
                }
                else if (strQuotaAction == "Repopulate_network")
                {
                    quotaAction = QuotaSizeLimitExceededAction.Repopulate_network;
                }

                // The quota must parse as a 64-bit integer, else the conversion throws into the catch.
                // The pass phrase, sector size and icon have no place in this build's network.
                string result = GUIInterface.Instance.CreateFSNetwork(strNetworkName, defaultFolder, !defaultFolder,
                    strFolder, Convert.ToInt64(strQuota), 0, 0, quotaAction);

                // An empty result or the failure marker means the network was not created.
                if (string.IsNullOrEmpty(result) || result == "UNABLE_TO_CREATE_FILE_SHARING")
                {
                    m_guiInterface.WriteLog("Network not Hosted: " + strNetworkName, true);
                }
                else
                {
                    m_guiInterface.WriteLog("Network Hosted: " + strNetworkName, false);
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while processing Script file: " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Remove a fs network
        /// </summary>
        /// <param name="strNetworkName">Network Name</param>
        /// <param name="strDeleteData">whether the data is removed as well</param>
        private void RemoveFSN(string strNetworkName, string strDeleteData)
        {
            // Empty input counts as false, and any other text must be true or false in any case.
            // The conversion is outside the try, so bad text throws to ProcessScript and stops the
            // script.
            if (string.IsNullOrEmpty(strDeleteData))
            {
                strDeleteData = "false";
            }

            bool deleteData = Convert.ToBoolean(strDeleteData);

            try
            {
                // The name is turned into a network ID. An empty ID returns with nothing logged.
                string networkID = m_guiInterface.GetNetworkIDFromName(strNetworkName);
                if (!string.IsNullOrEmpty(networkID))
                {
                    // Not silent: this peer leaves the team. RemoveNetwork has no choice of data to keep.
                    bool removed = m_guiInterface.RemoveNetwork(networkID, false);
                    if (removed)
                    {
                        m_guiInterface.WriteLog("Removed network: " + strNetworkName, false);
                    }
                    else
                    {
                        m_guiInterface.WriteLog("Failed to remove network: " + strNetworkName, true);
                    }
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while removing network: " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Remove an OL network
        /// </summary>
        /// <param name="strNetworkName">Network Name</param>
        /// <param name="strDeleteData">whether the data is removed as well</param>
        private void RemoveOSN(string strNetworkName, string strDeleteData)
        {
            // Same steps and rules as RemoveFSN, including the conversion outside the try and the
            // silent return on an empty ID.
            if (string.IsNullOrEmpty(strDeleteData))
            {
                strDeleteData = "false";
            }

            bool deleteData = Convert.ToBoolean(strDeleteData);

            try
            {
                // Uses the same name-to-ID lookup as RemoveFSN.
                string networkID = m_guiInterface.GetNetworkIDFromName(strNetworkName);
                if (!string.IsNullOrEmpty(networkID))
                {
                    // Not silent: this peer leaves the team. RemoveNetwork has no choice of data to keep.
                    bool removed = m_guiInterface.RemoveNetwork(networkID, false);
                    if (removed)
                    {
                        m_guiInterface.WriteLog("Removed network: " + strNetworkName, false);
                    }
                    else
                    {
                        m_guiInterface.WriteLog("Failed to remove network: " + strNetworkName, true);
                    }
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while removing network: " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Host a OL network with the folders of a profile store
        /// </summary>
        /// <param name="strNetworkName">Network NAme</param>
        /// <param name="strProfilePath">profile whose stores are read</param>
        /// <param name="waitTime">not used</param>
        /// <param name="collection">Hash table for folders</param>
        private void HostOSN(string strNetworkName, string strProfilePath, string waitTime, Hashtable collection)
        {
            string resStart = string.Empty;
            string foldr = string.Empty;

            try
            {
                // The profile's stores are scanned for one whose profile equals strProfilePath. If
                // none matches, tags keeps the last store built in the loop, and that store's ID
                // is used for the folder checks below.
                XmlElement stores = m_guiInterface.GetOLProfileStores(strProfilePath);
                TagStoreInfo tags = null;
                string tagsInfo = string.Empty;

                foreach (XmlNode store in stores.ChildNodes)
                {
                    tags = new TagStoreInfo(strProfilePath, store);
                    if (tags.strProfile == strProfilePath)
                    {
                        tagsInfo = tags.ToXml();
                        break;
                    }
                }

                // First pass: makes sure every listed folder exists in the store. Keys are full
                // folder paths. Inbox\Projects\ is trimmed to Inbox\Projects and split into the
                // name Projects and the parent Inbox (14 - 8 - 1 = 5 characters). A top-level
                // Inbox gives 5 - 5 - 1 = -1, which is clamped to 0, so its parent is empty.
                foreach (DictionaryEntry entry in collection)
                {
                    string completePath = entry.Key.ToString().TrimEnd(new char[] { '\\' });
                    string fileID = entry.Value.ToString();

                    string fileName = Path.GetFileName(completePath).TrimEnd(new char[] { '\\' });
                    string filePath = completePath.Substring(0, Math.Max(0, completePath.Length - fileName.Length - 1));

                    // The out argument always replaces the ID read on the line above. When the
                    // folder is missing and no ID came back, the first item of the entry's value,
                    // cast to an ArrayList, becomes the new folder's ID.
                    bool exists = m_guiInterface.ExistsOLFolder(strProfilePath, tags.strID, completePath, out fileID);

                    if (!exists)
                    {
                        if (string.IsNullOrEmpty(fileID))
                        {
                            fileID = (entry.Value as ArrayList)[0].ToString();
                        }

                        // Create a folder dynamically
                        m_guiInterface.CreateOLFolder(fileName, strProfilePath, tags.strID, filePath, fileID);
                    }
                }

                // Get the folder tree
                XmlElement doc = GUIInterface.Instance.GetOLStoreFolders(tags);
                // The tree is fetched after the creations above, so newly made folders are in it.
                // Its folders element is the root that GetFolderNode walks.
                XmlNode root = doc.SelectSingleNode("folders");

                ArrayList infos = new ArrayList();

                // make tag info from the xml:
                TagFolderInfo mFolders = null;
                // Second pass: each listed path, now ending in a backslash, is looked up in the
                // tree, and its parent path, also ending in a backslash, goes into a
                // TagFolderInfo. For Inbox\Projects this is the node at Inbox\Projects\ with
                // parent Inbox\, and a top-level folder gets parent \. Paths not in the tree are
                // skipped.
                foreach (DictionaryEntry mTag in collection)
                {
                    string folderPath = mTag.Key.ToString().TrimEnd(new char[] { '\\' });
                    string folderName = Path.GetFileName(folderPath).TrimEnd(new char[] { '\\' });
                    string tempPath = folderPath.Substring(0, Math.Max(0, folderPath.Length - folderName.Length - 1));

                    if (!folderPath.EndsWith(@"\"))
                    {
                        folderPath = folderPath + @"\";
                    }

                    if (!tempPath.EndsWith(@"\"))
                    {
                        tempPath = tempPath + @"\";
                    }

                    XmlNode folder = GetFolderNode(root, folderPath, string.Empty);
                    if (folder == null)
                    {
                        continue;
                    }

                    mFolders = new TagFolderInfo(folder, tempPath);
                    infos.Add(mFolders);
                }

                // The folder infos are turned into one XML string. That string starts the network
                // together with the store's tags info.
                foldr = GUIInterface.Instance.FoldersAsXml(infos);

                // Start the network with the folders passed in foldr
                resStart = GUIInterface.Instance.InitOLIntegratedNetwork(strNetworkName, strProfilePath, tagsInfo, foldr);

                // An empty result means the network did not start, and nothing more is done or
                // logged. Otherwise its data is created, and only that success is traced.
                if (!string.IsNullOrEmpty(resStart) && m_guiInterface.CreateDataForOLNetwork(resStart, null))
                {
                    m_guiInterface.WriteTrace("Created data in the network: " + strNetworkName, false);
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while Hosting network: " + strNetworkName + " : " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Expand an OL network with the given folders and invite
        /// all its other peers to them.
        /// Folders missing in the private store are created first.
        /// </summary>
        private void CreateOSNFolders(string strFileName, Hashtable collection)
        {
            OLStoreInfo store;
            string networkID = string.Empty;
            string foldr = string.Empty;

            try
            {
                // The ID is only checked for null here; whatever comes back is used to fetch the
                // network from SyncInfo.
                networkID = m_guiInterface.GetNetworkIDFromName(strFileName);

                if (networkID != null)
                {
                    OLNetwork oln = SyncInfo.Instance.GetOLNetworkByID(networkID);
                    // The network's own private store supplies the profile, name and MapiID, so no
                    // store is searched by profile as in HostOSN.
                    store = oln.PrivateStore;

                    // Same create-if-missing pass and path split as in HostOSN, but against the
                    // private store. The out argument again overwrites the ID read from the table.
                    foreach (DictionaryEntry entry in collection)
                    {
                        string completePath = entry.Key.ToString().TrimEnd(new char[] { '\\' });
                        string fileID = entry.Value.ToString();

                        string fileName = Path.GetFileName(completePath).TrimEnd(new char[] { '\\' });
                        string filePath = completePath.Substring(0, Math.Max(0, completePath.Length - fileName.Length - 1));

                        bool exists = m_guiInterface.ExistsOLFolder(store.Profile, store.MapiID, completePath, out fileID);

                        if (!exists)
                        {
                            if (string.IsNullOrEmpty(fileID))
                            {
                                fileID = (entry.Value as ArrayList)[0].ToString();
                            }

                            // Create a folder dynamically
                            m_guiInterface.CreateOLFolder(fileName, store.Profile, store.MapiID, filePath, fileID);
                        }
                    }

                    // The tags info is built from the private store's fields rather than read from
                    // the profile's store list.
                    TagStoreInfo tags = new TagStoreInfo(store.Profile, store.Name, store.MapiID);

                    // Get the folder tree
                    XmlElement doc = GUIInterface.Instance.GetOLStoreFolders(tags);
                    XmlNode root = doc.SelectSingleNode("folders");

                    ArrayList infos = new ArrayList();

                    // make tag info from the xml:
                    TagFolderInfo mFolders = null;
                    // Same tree lookup as in HostOSN: trailing backslashes are added, unknown
                    // paths are skipped, and each folder is paired with its parent path.
                    foreach (DictionaryEntry mTag in collection)
                    {
                        string folderPath = mTag.Key.ToString().TrimEnd(new char[] { '\\' });
                        string folderName = Path.GetFileName(folderPath).TrimEnd(new char[] { '\\' });
                        string tempPath = folderPath.Substring(0, Math.Max(0, folderPath.Length - folderName.Length - 1));

                        if (!folderPath.EndsWith(@"\"))
                        {
                            folderPath = folderPath + @"\";
                        }

                        if (!tempPath.EndsWith(@"\"))
                        {
                            tempPath = tempPath + @"\";
                        }

                        XmlNode folder = GetFolderNode(root, folderPath, string.Empty);
                        if (folder == null)
                        {
                            continue;
                        }

                        mFolders = new TagFolderInfo(folder, tempPath);
                        infos.Add(mFolders);
                    }

                    foldr = GUIInterface.Instance.FoldersAsXml(infos);

                    // Invitations go out only when the expansion succeeds, and they use the same
                    // folder XML that expanded the network.
                    if (m_guiInterface.ExpandOLIntegratedNetwork(networkID, foldr))
                    {
                        // invite all the other peers to the new folders
                        ArrayList emails = new ArrayList();
                        // Every peer whose email differs from the local user's is invited. The
                        // local email is fetched again for each peer.
                        foreach (SNNetworkPeer peer in oln.Peers)
                        {
                            if (peer.UserEmail != GUIInterface.Instance.GetUserEmail())
                            {
                                emails.Add(peer.UserEmail);
                            }
                        }

                        // Only a successful invitation is traced; a failed one logs nothing.
                        if (m_guiInterface.InviteUsersToOLExpandedNetwork(networkID, emails, foldr, null))
                        {
                            m_guiInterface.WriteTrace("Invited peers to the expanded network: " + strFileName, false);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while processing Script file: " + strFileName + " : " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Find a folder node
        /// </summary>
        /// <param name="node">Xml Node</param>
        /// <param name="path">Path</param>
        /// <param name="pathlet">Pathlet</param>
        /// <returns>XML node</returns>
        private XmlNode GetFolderNode(XmlNode node, string path, string pathlet)
        {
            // Depth-first search. Each child's path is the parent prefix plus its name attribute
            // plus a backslash, compared exactly with path, case included. Searching for
            // Inbox\Projects\ from the root: the child Inbox gives Inbox\, which does not match,
            // so its children are searched with that prefix, and Projects gives Inbox\Projects\, a
            // match. Returns the first match or null.
            XmlNode folder = null;
            // The caller's prefix is kept so that each sibling builds its path from it rather than
            // from the previous sibling's path.
            string parentPath = pathlet;

            foreach (XmlNode child in node.ChildNodes)
            {
                // Every child node must carry a name attribute; a child without one throws here.
                pathlet = parentPath + child.Attributes["name"].Value.ToString() + @"\";

                if (pathlet == path)
                {
                    folder = child;
                    break;
                }
                else
                {
                    // A non-null result from a subtree ends the search, so an earlier branch wins
                    // over a later one with the same path.
                    folder = GetFolderNode(child, path, pathlet);
                    if (folder != null)
                    {
                        break;
                    }
                }
            }

            return folder;
        }

        /// <summary>
        /// Invite a user to a network
        /// </summary>
        /// <param name="networkName"></param>
        /// <param name="email"></param>
        /// <param name="role"></param>
        private void SendInvitations(string networkName, string email, string role)
        {
            OLNetwork oln = null;
            FSNetwork fsn = null;
            ArrayList emails = new ArrayList();
            ArrayList roles = new ArrayList();

            emails = new ArrayList();
            emails.Add(email);

            // Role names are matched case-insensitively against normal, administrator,
            // shadownodes, shadow, observer and guest, each with its own role. Anything else,
            // including an empty role, becomes ReadOnly. A null role throws outside the try and
            // stops the script.
            if (role.ToLower().Equals("normal"))
            {
                roles.Add(Role.User);
            }
            else if (role.ToLower().Equals("administrator"))
            {
                roles.Add(Role.Administrator);
            }
            else if (role.ToLower().Equals("shadownodes"))
            {
                roles.Add(Role.Shadow);
            }
            else if (role.ToLower().Equals("shadow"))
            {
                roles.Add(Role.SharingInvitationSent);
            }
            else if (role.ToLower().Equals("observer"))
            {
                roles.Add(Role.Observer);
            }
            else if (role.ToLower().Equals("guest"))
            {
                roles.Add(Role.Guest);
            }
            else
            {
                roles.Add(Role.ReadOnly);
            }

            try
            {
                // OL networks are tried first. The FS lookup runs only for names with no OL match.
                oln = GUIInterface.Instance.GetOLNetworkByName(networkName);

                if (oln != null)
                {
                    // One email and one role are sent, with an empty list for the next list
                    // argument. Only ErrorIO.ID.NoError counts as success.
                    ErrorIO.ID result = GUIInterface.Instance.InviteUsersToOLIntegratedNetwork(oln.NetworkID, emails, roles, new ArrayList(), null);

                    if (result == ErrorIO.ID.NoError)
                    {
                        GUIInterface.Instance.WriteLog("Successfully invited to the network: " + email, false);
                    }
                    else
                    {
                        GUIInterface.Instance.WriteLog("Failed to invite to the network: " + email, true);
                    }
                    return;
                }

                fsn = GUIInterface.Instance.GetFSNetworkByName(networkName);

                if (fsn == null)
                {
                    GUIInterface.Instance.WriteLog("Couldnot find network by name: " + networkName, true);
                    return;
                }

                // The FS call takes the same email and role lists but has no final argument.
                ErrorIO.ID fresult = GUIInterface.Instance.InviteUsersToFSNetwork(fsn.NetworkID, emails, roles, new ArrayList());

                if (fresult == ErrorIO.ID.NoError)
                {
                    GUIInterface.Instance.WriteLog("Successfully invited to the network: " + email, false);
                }
                else
                {
                    GUIInterface.Instance.WriteLog("Failed to invite to the network: " + email, true);
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while processing Script file: " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Wait for the peer to refresh networks and start the network
        /// </summary>
        /// <param name="strNetworkName">Network Name</param>
        /// <param name="strWaitTime">number of seconds to wait for the network</param>
        private OLNetwork WaitForNetworkStart(string strNetworkName, string strWaitTime)
        {
            OLNetwork oln = null;

            // An empty wait becomes 0, which still allows one check and one second of sleep.
            if (string.IsNullOrEmpty(strWaitTime))
            {
                strWaitTime = "0";
            }

            try
            {
                // Passed to JoinIntegratedNetwork below as its last two arguments.
                bool checkNetworkStatus = true;
                bool signProps = false;
                // myCount counts seconds. The loop sleeps one second per round until the OL
                // network exists or myCount passes the limit, so 5 allows up to six sleeps.
                // Reaching the limit is not an error, and the list below is searched anyway.
                int myCount = 0;

                // Loop for For Searching Newly Added Network
                while (!GUIInterface.Instance.OLNetworkExists(strNetworkName) && myCount <= int.Parse(strWaitTime))
                {
                    Thread.Sleep(1000);
                    myCount = myCount + 1;

                    m_guiInterface.WriteTrace("Loop for network entry ", false);
                }

                // The first OL network with exactly this name is returned whatever the join
                // result. An Expanding network is reported and yields null, and a name not found
                // also yields null.
                foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
                {
                    if (network.NetworkName == strNetworkName)
                    {
                        oln = network;

                        if (network.Status == NetworkStatus.Expanding)
                        {
                            m_guiInterface.WriteLog("Network dissolved hence cant start: " + strNetworkName, false);
                            return null;
                        }

                        // Only an Active network is joined. Every status other than Expanding and
                        // Active is logged as already started.
                        if (network.Status == NetworkStatus.Active && network.Status != NetworkStatus.Created && network.Status != NetworkStatus.PeerAvailable)
                        {
                            string res = m_guiInterface.JoinIntegratedNetwork(network.NetworkID, string.Empty, checkNetworkStatus, signProps);

                            // An empty string is how the join reports failure.
                            if (string.IsNullOrEmpty(res))
                            {
                                m_guiInterface.WriteLog("Couldnot join network: " + network.NetworkName, true);
                                break;
                            }

                            m_guiInterface.WriteLog("Sucessfully joined network: " + network.NetworkName, false);
                            break;
                        }

                        m_guiInterface.WriteLog("Network already started: " + strNetworkName, false);
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while processing Script file: " + strNetworkName + " : " + e.ToString(), true);
            }

            // Also null when an exception was thrown before a network was found.
            return oln;
        }

        #endregion
    }
}
