/*
 * Main window of a service bus tester. It shows a tree whose root node holds group nodes for
 * receivers, senders, subscribers and publishers, and it tracks whether the loaded project has
 * changed. The constructor subscribes to in-process received messages and routes every NodeDirty
 * raise to a handler that refreshes the title and the File menu and marks the project dirty.
 * Form1_Load reloads the persisted settings, fills in defaults, builds the group nodes through
 * ShowNodes and wires the recent-files menu. Closing saves the settings first and then offers to
 * save the project; CreatePackage bundles a message with its BMP object.
 */
using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;
using Newtonsoft.Json;
using WelvaLix.Tools.ServiceBusTester.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Collections;
namespace WelvaLix.Tools.ServiceBusTester
{
    public partial class Form1 : Form, IExtension<ServiceHostBase>
    {
        /// <summary>
        /// Path of the open project; empty means no file yet. The Save item is enabled only when
        /// this is non-empty, and the NodeDirty handler resets it to empty whenever the tester
        /// holds nothing.
        /// </summary>
        string CurrentProjectFilePath = String.Empty;

        /// <summary>Invoked when a node is 'dirty', that is a node has been changed.
        /// </summary>
        public event EventHandler NodeDirty;

        /// <summary>Raises NodeDirty; a field, so that workers can hand it to BeginInvoke.</summary>
        EventHandler hb;

        /// <summary>
        /// Set true by every NodeDirty handling and cleared at the end of Form1_Load. On closing it
        /// is consulted only when a project path exists.
        /// </summary>
        bool IsDirty;

        /// <summary>
        /// Root of the tree, taken from the designer-built tree view.
        /// </summary>
        TreeNode ServiceBusNode;
        /// <summary>
        /// These four group nodes stay null until ShowNodes adds them, so code that uses them must
        /// allow for null when no namespaces are configured.
        /// </summary>
        TreeNode SubscribersNode;
        TreeNode PublishersNode;
        TreeNode ReceiversNode;
        TreeNode SendersNode;

        /// <summary>
        /// Reloaded in Form1_Load and saved in Form1_FormClosing.
        /// </summary>
        ServiceBusTesterSettings Settings;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitContainerEntities;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainerMessage;
        private System.Windows.Forms.RichTextBox richTextBoxMessage;
        private System.Windows.Forms.TreeView treeViewServiceBus;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripServiceBus;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemConnect;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSubscriber;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDisconnectSubscriber;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemConnectSubscriber;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemoveSubscriber;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripMessage;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClearAllSubscriberMessages;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSubscribers;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddSubscriber;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClearAllSubscribers;
        private System.Windows.Forms.ImageList imageListIcons;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripReceivers;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddReceiver;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClearAllReceivers;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripReceiver;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDisconnectReceiver;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemConnectReceiver;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemoveReceiver;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClearAllReceiverMessages;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShowSubscription;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPublishers;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddPublisher;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClearAllPublishers;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPublisher;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemovePublisher;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFirePublisher;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUpdatePublisher;
        private System.Windows.Forms.Label labelBMP;
        private PropertyGridEx.PropertyGridEx propertyGridBMP;
        private System.Windows.Forms.Button buttonParameters;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSenders;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddSender;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClearAllSenders;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripSender;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFireSender;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUpdateSender;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemoveSender;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReconnectSubscriber;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMessage;
        private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopyMessage;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem messageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItemSender;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItemSender;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItemSender;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItemSender;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemReconnectReceiver;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItemFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem recentFilesToolStripMenuItemFile;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemCopyAddress;
        private System.Windows.Forms.ToolStripMenuItem getDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem receiversToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem subscribersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem publishersToolStripMenuItem;

        /// <summary>Constructs a new Form1.
        /// </summary>

        public Form1()
        {
            CurrentProjectFilePath = string.Empty;

            ServiceBusNode = null;
            SubscribersNode = null;
            PublishersNode = null;
            ReceiversNode = null;
            SendersNode = null;

            Settings = new ServiceBusTesterSettings();

            // Must run before the next line, because treeViewServiceBus and its designer nodes are
            // created here.
            InitializeComponent();

            ServiceBusNode = treeViewServiceBus.Nodes[NodeDefaults.ServiceBus];

            // Dropping the designer children leaves the root with zero children, which is the
            // condition ShowNodes needs before it adds the group nodes.
            ServiceBusNode.Nodes.Clear();
            propertyGridBMP.ToolbarVisible = false;

            // The lambda reads NodeDirty when it is invoked, not when hb is created, so it also
            // reaches the handler added further down.
            hb = (source, args) => NodeDirty(source, args);

            // Received messages come in-process from HostServices; each window finds its own nodes.
            HostServices.Current.MessageReceived += ReceiveMessage;
            // Unsubscribing on dispose stops the shared HostServices.Current from keeping this
            // form referenced and calling ReceiveMessage on a disposed window.
            Disposed += (source, args) => HostServices.Current.MessageReceived -= ReceiveMessage;

            NodeDirty += (source, args) =>
            {

                this.InvokeEx(() =>
                {
                    // Computed once so that every menu item below is set from the same state.
                    var isTesterEmpty = IsTesterEmpty();

                    if (isTesterEmpty)
                        CurrentProjectFilePath = string.Empty;

                    // Tag must hold a Uri before the first raise; otherwise the as-cast gives null
                    // and reading Port throws. For example, a Tag with port 9000 gives a title
                    // beginning "[9000] Service Bus Tester ", followed by the project path passed
                    // through TruncatedText.
                    Text = string.Format("[{0}] Service Bus Tester {1}", (this.Tag as Uri).Port, TruncatedText(CurrentProjectFilePath, 200, this.Font));
                    // Open and Recent Files are offered only while the tester is empty. Save needs
                    // a known path, and Save As and Close need some content.
                    openToolStripMenuItemFile.Enabled = isTesterEmpty;
                    saveToolStripMenuItemFile.Enabled = !string.IsNullOrEmpty(CurrentProjectFilePath);
                    saveAsToolStripMenuItemFile.Enabled = !isTesterEmpty;
                    closeToolStripMenuItemFile.Enabled = !isTesterEmpty;
                    recentFilesToolStripMenuItemFile.Enabled = isTesterEmpty;

                    IsDirty = true;
                });
            };
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Pulls the persisted values, replacing whatever the settings object held after
            // construction.
            Settings.Reload();

            if (Settings.ServiceBusDefaults == null)
            {
                // Fallback defaults used when none were persisted. Settings.Save at closing writes
                // them out with the rest.
                Settings.ServiceBusDefaults = new ServiceBusDefaults { Namespace = "samplens2011", Queue = "search", Topic = "worker", Subscription = "image12" };
            }

            // Adds the group nodes only when at least one namespace is stored.
            ShowNodes();

            UpdateMRUMenu();

            // Each recent-file item carries its path in Tag. A non-string Tag becomes null,
            // File.Exists(null) returns false, and the removal prompt is shown.
            recentFilesToolStripMenuItemFile.DropDownItemClicked += (sender2, e2) =>
            {
                string fileName = e2.ClickedItem.Tag as string;
                if (File.Exists(fileName))
                {
                    OpenWorker(fileName);
                }
                else
                {
                    if (MessageBox.Show("Would you like to remove it from the list?", "File doesn't exist", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The list edited here is the MRU of the generated Properties settings,
                        // not the Settings field of this form. UpdateMRUMenu rebuilds the menu
                        // from it afterwards.
                        WelvaLix.Tools.ServiceBusTester.Properties.Settings.Default.MRU.Remove(fileName);
                        UpdateMRUMenu();
                    }

                }

            };

            // With no stored namespaces, opening and recent files start disabled. A later
            // NodeDirty recomputes both items from the tester state.
            if (Settings.ServiceBusNamespaces == null)
            {
                openToolStripMenuItemFile.Enabled = false;
                recentFilesToolStripMenuItemFile.Enabled = false;
            }

            // Clearing the flag after startup means only NodeDirty raises that come later count as
            // unsaved changes.
            IsDirty = false;
        }

        /// <summary>Handles form closing event.
        /// </summary>

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are saved first, whatever happens to the project. e.Cancel is never set
            // here, so the window closes whatever answer is given.
            Settings.Save();


            if (!IsTesterEmpty())
            {

                // With no path, the Save As handler runs directly, receiving the closing args as
                // plain EventArgs. With a path, the user is asked only when IsDirty is set.
                if (string.IsNullOrEmpty(CurrentProjectFilePath))
                    saveAsToolStripMenuItemFile_Click(sender, e);
                else if (IsDirty)
                {
                    if (MessageBox.Show("Would you like to save changes?", "Update Project", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        SavePackage(CurrentProjectFilePath);
                    }
                }
            }
        }

        /// <summary>Event handler; closes the program.
        /// </summary>

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>Event handler; opens the about ... box.
        /// </summary>

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (ServiceBusTesterAboutBox aboutBox = new ServiceBusTesterAboutBox())
                aboutBox.ShowDialog();
        }

        /// <summary>
        /// Attach and Detach implement IExtension&lt;ServiceHostBase&gt; with empty bodies, so
        /// adding the form to a host's extensions does nothing beyond keeping it there.
        /// </summary>
        public void Attach(ServiceHostBase owner)
        {
        }

        public void Detach(ServiceHostBase owner)
        {
        }

        /// <summary>
        /// Builds the group nodes under the root or clears them, depending on the stored namespace
        /// list.
        /// </summary>
        void ShowNodes()
        {
            // The Count == 0 guard makes repeated calls add the groups only once. A null namespace
            // list leaves the tree unchanged.
            if (Settings.ServiceBusNamespaces != null && Settings.ServiceBusNamespaces.Count > 0 && ServiceBusNode.Nodes.Count == 0)
            {
                // Receivers and Senders use the Subscribers icon, while Subscribers and Publishers
                // further down use the Publishers icon.
                ServiceBusNode.Nodes.Add(NodeDefaults.Receivers, NodeDefaults.Receivers, (int)ServiceBusTesterIconList.Subscribers, (int)ServiceBusTesterIconList.Subscribers);
                ServiceBusNode.Nodes.Add(NodeDefaults.Senders, NodeDefaults.Senders, (int)ServiceBusTesterIconList.Subscribers, (int)ServiceBusTesterIconList.Subscribers);

                // A node with empty key and text and the BMP icon sits between the two pairs. It
                // is not kept in any field.
                ServiceBusNode.Nodes.Add("", "", (int)ServiceBusTesterIconList.BMP, (int)ServiceBusTesterIconList.BMP);

                ServiceBusNode.Nodes.Add(NodeDefaults.Subscribers, NodeDefaults.Subscribers, (int)ServiceBusTesterIconList.Publishers, (int)ServiceBusTesterIconList.Publishers);
                ServiceBusNode.Nodes.Add(NodeDefaults.Publishers, NodeDefaults.Publishers, (int)ServiceBusTesterIconList.Publishers, (int)ServiceBusTesterIconList.Publishers);

                // The group fields are looked up by key only after all nodes exist, so they point
                // at the nodes just added.
                SubscribersNode = ServiceBusNode.Nodes[NodeDefaults.Subscribers];
                PublishersNode = ServiceBusNode.Nodes[NodeDefaults.Publishers];
                ReceiversNode = ServiceBusNode.Nodes[NodeDefaults.Receivers];
                SendersNode = ServiceBusNode.Nodes[NodeDefaults.Senders];
                ServiceBusNode.ExpandAll();
            }
            else if (Settings.ServiceBusNamespaces != null && Settings.ServiceBusNamespaces.Count == 0)
            {
                // An empty list removes the groups from the tree, but the four group fields keep
                // their old references.
                ServiceBusNode.Nodes.Clear();
            }
        }

        /// <summary>
        /// Returns a new dictionary with exactly two entries, "Message" holding the XML text and
        /// "BMP" holding bmp as given, which may be null. Since the dictionary is new, the two Add
        /// calls cannot hit a duplicate key.
        /// </summary>
        Dictionary<string, object> CreatePackage(string xmlmessage, object bmp)
        {
            var package = new Dictionary<string, object>();

            package.Add("Message", xmlmessage);

            package.Add("BMP", bmp);

            return package;
        }

    }
}
