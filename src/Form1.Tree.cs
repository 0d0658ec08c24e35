/*
 * Runs the service bus tree of the tester window, where a node's kind comes from its Name: a
 * category name, a "Receiver/", "Subscriber/", "Sender/" or "Publisher/" prefix, or "Message".
 * Consumer nodes carry a ConsumerConfigData that connect, disconnect and remove workers hand to
 * HostServices.Current under its HostName. Those workers run on the thread pool, read the
 * selection through InvokeEx and wrap the host calls in a ProgressNode. Projects are written to
 * XML with host identity and credentials cleared, and FillConsumer restores them at the next
 * connect. richTextBoxMessage.Tag is a shared edited flag that BeforeSelect turns into a new
 * package for the sender or publisher being left.
 */
namespace WelvaLix.Tools.ServiceBusTester {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Configuration;
    using System.ServiceModel.Description;
    using System.Threading;
    using System.Web;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Microsoft.ServiceBus;
    using Microsoft.ServiceBus.Messaging;
    using PropertyGridEx;
    using WelvaLix.Tools.ServiceBusTester.Dialogs;
    using WelvaLix.Tools.ServiceBusTester.Properties;

    public partial class Form1 : Form, IExtension<ServiceHostBase> {

        /// <summary>
        /// Disconnects the selected receiver on a worker thread. The host is closed before
        /// IsConnected is cleared, so if Close throws, the flag stays true and the error is shown
        /// instead.
        /// </summary>
        private void toolStripMenuItemDisconnectReceiver_Click(object sender, EventArgs e) {
            ThreadPool.QueueUserWorkItem((state) => {
                try {
                    TreeNode node = null;
                    // The worker runs on a pool thread and WinForms controls belong to the UI
                    // thread, so the selection is read inside InvokeEx rather than directly.
                    this.InvokeEx(() => {
                        node = treeViewServiceBus.SelectedNode;
                    });
                    var tag = node.Tag as ConsumerConfigData;
                    // 15 is the image the node is left with once the ProgressNode is disposed, as
                    // in ConnectConsumer_Worker.
                    using (new ProgressNode(this, node, 6, 15)) {
                        HostServices.Current.Close(tag.HostName);
                        tag.IsConnected = false;
                    }
                    this.hb(this, new EventArgs());
                } catch (Exception exception) {
                    MessageBox.Show(exception.InnerMessage(), "Disconnect from Service Bus", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            });
        }

        /// <summary>
        /// Receivers end on image 14, while subscribers pass 3 through
        /// toolStripMenuItemConnectSubscriber_Click.
        /// </summary>
        private void toolStripMenuItemConnectReceiver_Click(object sender, EventArgs e) {
            ConnectConsumer_Worker(14);
        }

        /// <summary>Connects the selected receiver or subscriber; the caller picks the image it ends with.</summary>
        private void ConnectConsumer_Worker(int imageIndex) {
            // The work is queued so the UI stays responsive while the host is added and opened.
            ThreadPool.QueueUserWorkItem((state) => {
                try {
                    TreeNode node = null;
                    this.InvokeEx(() => {
                        node = treeViewServiceBus.SelectedNode;
                    });
                    var tag = node.Tag as ConsumerConfigData;
                    using (new ProgressNode(this, node, 6, imageIndex)) {
                        // FillConsumer must run first: it supplies the HostName that Add and Open
                        // key on, the TesterAddress and the credentials.
                        FillConsumer(tag);
                        HostServices.Current.Add(tag.HostName, tag);
                        HostServices.Current.Open(tag.HostName);
                        // IsConnected is set only after Open returns, so a failed open leaves the
                        // node marked disconnected and its Connect menu item enabled.
                        tag.IsConnected = true;
                    }
                    this.hb(this, new EventArgs());
                } catch (Exception exception) {
                    MessageBox.Show(exception.InnerMessage(), "Connect to Service Bus", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            });
        }

        /// <summary>
        /// Same sequence as ConnectConsumer_Worker, preceded by closing the existing host and a
        /// one-second pause.
        /// </summary>
        private void toolStripMenuItemReconnectReceiver_Click(object sender, EventArgs e) {
            ThreadPool.QueueUserWorkItem((state) => {
                try {
                    TreeNode node = null;
                    this.InvokeEx(() => {
                        node = treeViewServiceBus.SelectedNode;
                    });
                    var tag = node.Tag as ConsumerConfigData;
                    using (new ProgressNode(this, node, 6, 14)) {
                        // The host is closed before FillConsumer runs. FillConsumer keeps a
                        // non-empty HostName, so the same name is then added and opened again.
                        HostServices.Current.Close(tag.HostName);
                        Thread.Sleep(1000);
                        FillConsumer(tag);
                        HostServices.Current.Add(tag.HostName, tag);
                        HostServices.Current.Open(tag.HostName);
                        tag.IsConnected = true;
                    }
                } catch (Exception exception) {
                    MessageBox.Show(exception.InnerMessage(), "Reconnect to Service Bus", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            });
        }

        private void toolStripMenuItemRemoveReceiver_Click(object sender, EventArgs e) {
            ThreadPool.QueueUserWorkItem((state) => {
                try {
                    TreeNode node = null;
                    this.InvokeEx(() => {
                        node = treeViewServiceBus.SelectedNode;
                    });
                    // Only a "Receiver/" node is acted on. For any other selection the work item
                    // does nothing.
                    if (node.Name.StartsWith("Receiver/")) {
                        var tag = node.Tag as ConsumerConfigData;
                        using (new ProgressNode(this, node, 6, 14)) {
                            // The host is closed inside the ProgressNode, and the node is removed
                            // afterwards on the UI thread through InvokeEx.
                            HostServices.Current.Close(tag.HostName);
                        }
                        this.InvokeEx(() => {
                            node.Remove();
                        });
                        this.hb(this, new EventArgs());
                    }
                } catch (Exception exception) {
                    MessageBox.Show(exception.InnerMessage(), "Remove Receiver", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            });
        }

        /// <summary>
        /// Removes every child of the selected receiver, including the empty "Message" child that
        /// AddConsumer and OpenWorker add, and then clears the message view.
        /// </summary>
        private void toolStripMenuItemClearAllReceiverMessages_Click(object sender, EventArgs e) {
            if (MessageBox.Show("Are you sure to delete all messages", "Deleting all messages", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes) {
                // Runs on the UI thread, so the selection is read directly.
                TreeNode node = treeViewServiceBus.SelectedNode;
                if (node.Name.StartsWith("Receiver/")) {
                    node.Nodes.Clear();
                    ShowPackage(null);
                }
            }
        }

        /// <summary>
        /// Clears the message children of every receiver, but only when the selected node's name
        /// starts with "Receivers". The receiver nodes themselves stay in the tree.
        /// </summary>
        private void toolStripMenuItemClearAllReceivers_Click(object sender, EventArgs e) {
            if (MessageBox.Show("Are you sure to delete all messages", "Deleting all messages", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes) {
                TreeNode node = treeViewServiceBus.SelectedNode;
                if (node.Name.StartsWith("Receivers")) {
                    foreach (TreeNode n in node.Nodes) {
                        n.Nodes.Clear();
                    }
                    ShowPackage(null);
                }
            }
        }

        private void toolStripMenuItemConnect_Click(object sender, EventArgs e) {
            // The form's Tag is cast to Uri and turned into a string for the dialog. A Tag that is
            // not a Uri makes this throw.
            using (NamespaceDialog dialog = new NamespaceDialog(Settings.ServiceBusNamespaces, (this.Tag as Uri).ToString())) {
                if (!dialog.IsDisposed && dialog.ShowDialog() == DialogResult.OK) {
                    // The namespaces are stored only when the dialog returns OK. Cancelling leaves
                    // the saved connections untouched.
                    Settings.ServiceBusNamespaces = dialog.ServiceBusNamespaces;
                    ShowNodes();
                    this.hb(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Runs while the old node is still selected, so any edits to the sender or publisher being
        /// left are stored in that node's provider before AfterSelect shows the next one.
        /// </summary>
        private void treeViewServiceBus_BeforeSelect(object sender, TreeViewCancelEventArgs e) {
            TreeNode node = treeViewServiceBus.SelectedNode;
            if (node != null) {
                if (node.Name.StartsWith("Publisher/") || node.Name.StartsWith("Sender/")) {
                    // richTextBoxMessage.Tag is the edited flag, set by
                    // richTextBoxMessage_TextChanged and propertyGridBMP_PropertyValueChanged. The
                    // unboxing cast requires it to hold a bool.
                    if ((bool)richTextBoxMessage.Tag) {
                        ProviderConfigData provider = node.Tag as ProviderConfigData;
                        if (provider != null) {
                            Dictionary<string, object> config = provider.Tag as Dictionary<string, object>;
                            // Message properties from propertyGridBMP are packaged only when the
                            // provider's dictionary already holds a non-null "BMP" entry.
                            // Otherwise just the text is kept.
                            if (config.ContainsKey("BMP") && config["BMP"] != null)
                                provider.Tag = CreatePackage(richTextBoxMessage.Text, CreateBrokeredMessageProperty(propertyGridBMP.Item));
                            else
                                provider.Tag = CreatePackage(richTextBoxMessage.Text, null);
                            // The flag is cleared once the edit is stored, so the same text is not
                            // packaged twice.
                            richTextBoxMessage.Tag = false;
                            this.hb(sender, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses what the message view shows for the new selection and whether it can be edited.
        /// </summary>
        private void treeViewServiceBus_AfterSelect(object sender, TreeViewEventArgs e) {
            TreeNode node = treeViewServiceBus.SelectedNode;
            if (node != null) {
                // The Parameters button is shown only for senders and publishers, the kinds whose
                // message can be edited.
                buttonParameters.Visible = node.Name.StartsWith("Publisher/") || node.Name.StartsWith("Sender/");
                if (node.Name == NodeDefaults.ServiceBus) {
                    ShowPackage(null);
                } else if (node.Name == NodeDefaults.Subscribers || node.Name == NodeDefaults.Receivers) {
                    ShowPackage(null);
                } else if (node.Name.StartsWith("Subscriber/") || node.Name.StartsWith("Receiver/")) {
                    // A consumer shows its last child's Tag, so the most recently appended message
                    // child is displayed.
                    if (node.Nodes.Count > 0)
                        ShowPackage(node.LastNode.Tag);
                    else
                        ShowPackage(null);
                } else if (node.Name == "Message") {
                    ShowPackage(node.Tag);
                } else if (node.Name.StartsWith("Publisher/") || node.Name.StartsWith("Sender/")) {
                    ProviderConfigData provider = node.Tag as ProviderConfigData;
                    if (provider != null) {
                        ShowEditablePackage(provider.Tag, false);
                    }
                    // Reset after ShowEditablePackage, since any TextChanged raised while the
                    // stored package is filled in would otherwise mark it as edited.
                    richTextBoxMessage.Tag = false;
                }
                if (node.Name.StartsWith("Publisher/") || node.Name.StartsWith("Sender/")) {
                    richTextBoxMessage.ReadOnly = false;
                } else {
                    richTextBoxMessage.ReadOnly = true;
                }
                // The Senders and Publishers category nodes also get a white background, although
                // the box stays read-only for them.
                richTextBoxMessage.BackColor = (node.Name.StartsWith("Publisher/") || node.Name.StartsWith("Publishers") || node.Name.StartsWith("Sender/") || node.Name.StartsWith("Senders")) ? Color.White : SystemColors.Control;
            }
        }

        /// <summary>
        /// Marks the message as edited only while a sender or publisher is selected, so text shown
        /// for other nodes never sets the flag.
        /// </summary>
        private void richTextBoxMessage_TextChanged(object sender, EventArgs e) {
            TreeNode node = treeViewServiceBus.SelectedNode;
            if (node != null) {
                if (node.Name.StartsWith("Publisher/") || node.Name.StartsWith("Sender/")) {
                    richTextBoxMessage.Tag = true;
                }
            }
        }

        /// <summary>
        /// Any property change in the grid marks the message as edited, whatever node is selected.
        /// </summary>
        private void propertyGridBMP_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
            richTextBoxMessage.Tag = true;
        }

        /// <summary>
        /// Rebuilds the message properties from the grid, stores them under "BMP" in the provider's
        /// dictionary, and opens the parameters dialog on their Properties dictionary.
        /// </summary>
        private void buttonParameters_Click(object sender, EventArgs e) {
            TreeNode node = treeViewServiceBus.SelectedNode;
            if (node != null) {
                if (node.Name.StartsWith("Publisher/") || node.Name.StartsWith("Sender/")) {
                    ProviderConfigData provider = node.Tag as ProviderConfigData;
                    Dictionary<string, object> config = provider.Tag as Dictionary<string, object>;
                    // Because the "BMP" entry is now non-null, later BeforeSelect calls include
                    // the grid's properties when they package the message.
                    dynamic bmp = config["BMP"] = CreateBrokeredMessageProperty(propertyGridBMP.Item);
                    using (ParametersDialog dialog = new ParametersDialog(bmp.Properties as Dictionary<string, object>)) {
                        if (dialog.ShowDialog() == DialogResult.OK) {
                            // On OK the dictionary is shown again, so the view reflects the
                            // properties as they stand after the dialog.
                            ShowEditablePackage(config, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks before saving to the current project path. SavePackage reports its own errors.
        /// </summary>
        private void saveToolStripMenuItemFile_Click(object sender, EventArgs e) {
            // Only a Yes answer whose save succeeds clears the dirty state. No, Cancel and a failed
            // save leave it as it is.
            if (MessageBox.Show("Would you like to save current project", "Save project", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes
                && this.SavePackage(this.CurrentProjectFilePath)) {
                this.hb(this, new EventArgs());
                this.saveToolStripMenuItemFile.Enabled = false;
                this.IsDirty = false;
            }
        }

        /// <summary>
        /// The dialog starts on the current project path. Its filter only offers .xml files, and
        /// DefaultExt appends that extension when none is typed.
        /// </summary>
        private void saveAsToolStripMenuItemFile_Click(object sender, EventArgs e) {
            SaveFileDialog dialog = new SaveFileDialog() {
                DefaultExt = "xml",
                Filter = "Xml ServiceBus Tester Project|*.xml",
                Title = "Save a Project",
                FileName = this.CurrentProjectFilePath
            };
            // The new path goes into the recent list and becomes the current project only after a
            // successful save to it.
            if (dialog.ShowDialog() == DialogResult.OK) {
                if (string.IsNullOrEmpty(dialog.FileName) == false && this.SavePackage(dialog.FileName)) {
                    this.AddToMRU(dialog.FileName);
                    this.CurrentProjectFilePath = dialog.FileName;
                    this.hb(this, new EventArgs());
                    this.saveToolStripMenuItemFile.Enabled = false;
                    this.IsDirty = false;
                }
            }
        }

        /// <summary>
        /// Called from the File menu. A loaded tester is one with at least one receiver,
        /// subscriber, sender or publisher.
        /// </summary>
        private void openToolStripMenuItemFile_Click(object sender, EventArgs e) {
            // If anything is loaded, the user is offered a save; the entities are removed only
            // once a new project is picked, so cancelling the dialog keeps them.
            bool loaded = IsTesterEmpty() == false;
            if (loaded) {
                // Reuses the save handler, so its Yes/No/Cancel question comes first. Answering
                // Cancel there does not stop the open dialog.
                this.saveToolStripMenuItemFile_Click(sender, e);
            }
            OpenFileDialog dialog = new OpenFileDialog() {
                DefaultExt = "xml",
                Filter = "Xml ServiceBus Tester Project|*.xml",
                Title = "Load a Project",
                FileName = CurrentProjectFilePath
            };
            if (dialog.ShowDialog() == DialogResult.OK) {
                // Both the removal and the load are queued as separate pool work items.
                if (loaded)
                    this.TesterWorker_RemoveAllEntities();
                this.OpenWorker(dialog.FileName);
            }
        }

        /// <summary>
        /// Loads a project file on a worker thread. It tears down the current entities,
        /// deserializes the XML, and rebuilds the four categories from the package.
        /// </summary>
        private void OpenWorker(string resource) {
            ThreadPool.QueueUserWorkItem((state) => {
                try {
                    // The File menu stays disabled for the whole load and is re-enabled in
                    // finally, whether the load succeeds or fails.
                    this.InvokeEx(() => fileToolStripMenuItem.Enabled = false);
                    using (ProgressNode progress = new ProgressNode(this, ServiceBusNode, 6, 0)) {
                        Thread.Sleep(500);

                        this.InvokeEx(() => richTextBoxMessage.Clear());
                        this.InvokeEx(() => propertyGridBMP.Item.Clear());
                        this.InvokeEx(() => propertyGridBMP.Refresh());
                        // Each consumer's host is closed before its category is cleared, while the
                        // nodes still hold the configs whose HostName is needed.
                        foreach (TreeNode subNode in SubscribersNode.Nodes) {
                            ConsumerConfigData config = subNode.Tag as ConsumerConfigData;
                            HostServices.Current.Close(config.HostName);
                        }
                        this.InvokeEx(() => SubscribersNode.Nodes.Clear());

                        foreach (TreeNode subNode in ReceiversNode.Nodes) {
                            ConsumerConfigData config = subNode.Tag as ConsumerConfigData;
                            HostServices.Current.Close(config.HostName);
                        }
                        this.InvokeEx(() => ReceiversNode.Nodes.Clear());

                        // Senders and publishers have no host to close. Only their nodes are
                        // cleared.
                        foreach (TreeNode subNode in PublishersNode.Nodes) {
                            Thread.Sleep(500);
                        }
                        this.InvokeEx(() => PublishersNode.Nodes.Clear());

                        foreach (TreeNode subNode in SendersNode.Nodes) {
                            Thread.Sleep(500);
                        }
                        this.InvokeEx(() => SendersNode.Nodes.Clear());

                        XElement xml = XElement.Load(resource);
                        // The project format is whatever ProjectPackage deserializes to: a list of
                        // consumers, a list of providers and a Properties dictionary.
                        ProjectPackage package = xml.Deserialize<ProjectPackage>();
                        foreach (ConsumerConfigData config in package.Consumers) {
                            // The kind is chosen by the end of NodeType. A config that ends in
                            // neither "Subscriber" nor "Receiver" gets no node.
                            if (config.NodeType.EndsWith("Subscriber")) {
                                TreeNode subscriberNode = new TreeNode(new Uri(config.SubscriptionAddress).LocalPath) {
                                    SelectedImageIndex = -1,
                                    Name = config.Name,
                                    ImageIndex = 3,
                                    Tag = config,
                                    ToolTipText = package.Properties["ServiceBus"] as string,
                                };
                                // The empty "Message" child matches what AddConsumer builds, so a
                                // loaded node and a newly added one look the same.
                                subscriberNode.Nodes.Add(new TreeNode("Message") {
                                    Name = "Message",
                                    ImageIndex = 13,
                                    SelectedImageIndex = 14,
                                    Tag = null,
                                    ToolTipText = null
                                });
                                this.InvokeEx(() => SubscribersNode.Nodes.Add(subscriberNode));
                                Thread.Sleep(500);
                            } else if (config.NodeType.EndsWith("Receiver")) {
                                TreeNode receiverNode = new TreeNode(new Uri(config.SubscriptionAddress).LocalPath) {
                                    SelectedImageIndex = -1,
                                    Name = config.Name,
                                    ImageIndex = 3,
                                    Tag = config,
                                    ToolTipText = package.Properties["ServiceBus"] as string,
                                };
                                receiverNode.Nodes.Add(new TreeNode("Message") {
                                    Name = "Message",
                                    ImageIndex = 13,
                                    SelectedImageIndex = 14,
                                    Tag = null,
                                    ToolTipText = null
                                });
                                this.InvokeEx(() => ReceiversNode.Nodes.Add(receiverNode));
                                Thread.Sleep(500);
                            }
                        }
                        // Providers are shown by their saved DisplayName, which SavePackage takes
                        // from the node text, so renamed senders and publishers keep their names.
                        foreach (ProviderConfigData config in package.Providers) {
                            if (config.NodeType.EndsWith("Publisher")) {
                                TreeNode publisherNode = new TreeNode(config.DisplayName) {
                                    SelectedImageIndex = -1,
                                    Name = config.Name,
                                    ImageIndex = 4,
                                    Tag = config,
                                    ToolTipText = package.Properties["ServiceBus"] as string,
                                };
                                this.InvokeEx(() => PublishersNode.Nodes.Add(publisherNode));
                                Thread.Sleep(500);
                            } else if (config.NodeType.EndsWith("Sender")) {
                                TreeNode senderNode = new TreeNode(config.DisplayName) {
                                    SelectedImageIndex = -1,
                                    Name = config.Name,
                                    ImageIndex = 4,
                                    Tag = config,
                                    ToolTipText = package.Properties["ServiceBus"] as string,
                                };
                                this.InvokeEx(() => SendersNode.Nodes.Add(senderNode));
                                Thread.Sleep(500);
                            }
                        }
                        // The path becomes current and joins the recent list only after every node
                        // has been added. A failure anywhere skips both.
                        this.CurrentProjectFilePath = resource;
                        this.AddToMRU(this.CurrentProjectFilePath);
                        this.hb(this, new EventArgs());
                    }
                } catch (Exception exception) {
                    MessageBox.Show(exception.InnerMessage(), "Open project - " + resource, MessageBoxButtons.OK, MessageBoxIcon.Error);
                } finally {
                    this.InvokeEx(() => fileToolStripMenuItem.Enabled = true);
                }
            });
        }

        /// <summary>
        /// Removes all entities only on a Yes answer. No and Cancel do nothing.
        /// </summary>
        private void closeToolStripMenuItemFile_Click(object sender, EventArgs e) {
            if (MessageBox.Show("Are you sure to remove all entities", "Remove all entities", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes) {
                TesterWorker_RemoveAllEntities();
            }
        }

        /// <summary>
        /// Disconnects the selected subscriber the same way the receiver disconnect does, ending on
        /// image 5 unless another is passed.
        /// </summary>
        private void DisconnectSubscriber_Worker(int imageIndex = 5) {
            ThreadPool.QueueUserWorkItem((state) => {
                try {
                    TreeNode node = null;
                    this.InvokeEx(() => {
                        node = treeViewServiceBus.SelectedNode;
                    });
                    var config = node.Tag as ConsumerConfigData;
                    using (new ProgressNode(this, node, 6, imageIndex)) {
                        HostServices.Current.Close(config.HostName);
                        config.IsConnected = false;
                    }
                    // BeginInvoke queues hb to the UI thread, so the worker does not wait for it
                    // to run.
                    this.BeginInvoke(this.hb, this, new EventArgs());
                } catch (Exception exception) {
                    MessageBox.Show(exception.InnerMessage(), "Disconnect from Service Bus", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            });
        }

        private SubscriptionDescription GetSubscription(ConsumerConfigData config) {
            string topic = config.TopicAddress.Replace(config.NamespaceAddress, "").Trim(new[] { '/' });
            // The prefix is removed only when it matches exactly: namespace, "/", topic,
            // "/Subscriptions/". Otherwise the whole address is passed on as the subscription
            // name.
            string subscription = config.SubscriptionAddress.Replace(config.NamespaceAddress + "/" + topic + "/Subscriptions/", "");
            // Credentials come from the config, so UpdateConfig must have filled IssuerName and
            // IssuerSecret before this is called.
            var credentials = ServiceBusHelper.GetTokenProvider(config.IssuerName, config.IssuerSecret);
            var nsmgr = new NamespaceManager(config.NamespaceAddress, credentials);
            return nsmgr.GetSubscription(topic, subscription);
        }

        /// <summary>
        /// Copies the issuer credentials of the saved connection whose Namespace equals the first
        /// label of the address's host name. An empty address blanks both credentials instead.
        /// </summary>
        private void UpdateConfig(string namespaceAddress, List<ServiceBusConnection> namespaces, ConfigDataBase config) {
            if (string.IsNullOrEmpty(namespaceAddress)) {
                config.IssuerName = "";
                config.IssuerSecret = "";
            } else {
                var ns = new Uri(namespaceAddress).Host.Split(new[] { '.' })[0];
                var connections = namespaces.Where(connection => connection.Namespace == ns);
                if (connections == null || connections.Count() == 0)
                    throw new Exception(string.Format("Missing connection for namespace = {0}", ns));
                // If several saved connections share the namespace, the first match wins.
                config.IssuerName = connections.FirstOrDefault().IssuerName;
                config.IssuerSecret = connections.FirstOrDefault().IssuerSecret;
            }
        }

        /// <summary>
        /// True as soon as the ServiceBus node has any child nodes.
        /// </summary>
        private bool IsTesterConnected() {
            return (ServiceBusNode.Nodes.Count > 0);
        }

        /// <summary>
        /// Empty means either no category nodes at all, or all four categories with no children.
        /// </summary>
        private bool IsTesterEmpty() {
            if (ServiceBusNode.Nodes.Count == 0)
                return true;
            return (ReceiversNode.Nodes.Count == 0 && SubscribersNode.Nodes.Count == 0 && SendersNode.Nodes.Count == 0 && PublishersNode.Nodes.Count == 0);
        }

        /// <summary>
        /// Clears the tester on a worker thread. Sender and publisher nodes are simply cleared,
        /// while receivers and subscribers also have their hosts closed.
        /// </summary>
        private void TesterWorker_RemoveAllEntities() {
            ThreadPool.QueueUserWorkItem((state) => {
                try {
                    this.InvokeEx(() => fileToolStripMenuItem.Enabled = false);
                    using (ProgressNode progress = new ProgressNode(this, ServiceBusNode, 6, 0)) {
                        this.InvokeEx(() => richTextBoxMessage.Clear());
                        this.InvokeEx(() => propertyGridBMP.Item.Clear());
                        this.InvokeEx(() => propertyGridBMP.Refresh());
                        this.InvokeEx(() => SendersNode.Nodes.Clear());
                        this.InvokeEx(() => PublishersNode.Nodes.Clear());
                        // The host names are gathered before the nodes are cleared, because the
                        // clear takes the configs holding them out of the tree. The hosts are
                        // closed afterwards from these lists.
                        List<string> receivers = ReceiversNode.Nodes.Cast<TreeNode>().Select(c => (c.Tag as ConsumerConfigData).HostName).ToList();
                        List<string> subscribers = SubscribersNode.Nodes.Cast<TreeNode>().Select(c => (c.Tag as ConsumerConfigData).HostName).ToList();
                        this.InvokeEx(() => ReceiversNode.Nodes.Clear());
                        this.InvokeEx(() => SubscribersNode.Nodes.Clear());
                        receivers.ForEach(i => HostServices.Current.Close(i));
                        subscribers.ForEach(i => HostServices.Current.Close(i));
                        // The empty path means the next plain save has no file to target until
                        // Save As picks one.
                        this.CurrentProjectFilePath = string.Empty;
                        this.hb(this, new EventArgs());
                    }
                } catch (Exception exception) {
                    MessageBox.Show(exception.InnerMessage(), "Close project - Removing all entities.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                } finally {
                    this.InvokeEx(() => fileToolStripMenuItem.Enabled = true);
                }
            });
        }

        /// <summary>False when the project could not be written; the error has been shown.</summary>
        private bool SavePackage(string resource) {
            try {
                // The "ServiceBus" property written here is the one OpenWorker reads back as every
                // node's tooltip.
                ProjectPackage package = new ProjectPackage() {
                    Consumers = new List<ConsumerConfigData>(),
                    Providers = new List<ProviderConfigData>(),
                    Properties = new Dictionary<string, object>() { { "ServiceBus", ServiceBusToolTip } }
                };

                // Walks the children of the first root node and picks categories by their visible
                // Text. Entries are saved in tree order, so a drag-and-drop reordering is kept.
                foreach (TreeNode subNode in treeViewServiceBus.Nodes[0].Nodes) {
                    if (subNode.Text == NodeDefaults.Receivers) {
                        foreach (TreeNode node in subNode.Nodes) {
                            var consumer = (node.Tag as ConsumerConfigData).Copy();
                            // The node text becomes DisplayName, so a label edit is saved with the
                            // entity.
                            consumer.DisplayName = node.Text;
                            // Id, credentials, TesterAddress and HostName are cleared on the
                            // object Copy returns, so none of them reach the file. FillConsumer
                            // and UpdateConfig supply them again at the next connect.
                            consumer.Id = null;
                            consumer.IssuerName = null;
                            consumer.IssuerSecret = null;
                            consumer.TesterAddress = null;
                            consumer.HostName = null;
                            package.Consumers.Add(consumer);
                        }
                    }
                    if (subNode.Text == NodeDefaults.Subscribers) {
                        foreach (TreeNode node in subNode.Nodes) {
                            var consumer = (node.Tag as ConsumerConfigData).Copy();
                            consumer.DisplayName = node.Text;
                            consumer.Id = null;
                            consumer.IssuerName = null;
                            consumer.IssuerSecret = null;
                            consumer.TesterAddress = null;
                            consumer.HostName = null;
                            package.Consumers.Add(consumer);
                        }
                    }
                    if (subNode.Text == NodeDefaults.Publishers) {
                        foreach (TreeNode node in subNode.Nodes) {
                            var provider = (node.Tag as ProviderConfigData).Copy();
                            provider.DisplayName = node.Text;
                            // Providers lose their Id and credentials but keep their other fields,
                            // including their Tag.
                            provider.Id = null;
                            provider.IssuerName = null;
                            provider.IssuerSecret = null;
                            package.Providers.Add(provider);
                        }
                    }
                    if (subNode.Text == NodeDefaults.Senders) {
                        foreach (TreeNode node in subNode.Nodes) {
                            var provider = (node.Tag as ProviderConfigData).Copy();
                            provider.DisplayName = node.Text;
                            provider.Id = null;
                            provider.IssuerName = null;
                            provider.IssuerSecret = null;
                            package.Providers.Add(provider);
                        }
                    }
                }

                XElement xml = package.Serialize<ProjectPackage>();
                // WriteAllText replaces an existing file at the path.
                File.WriteAllText(resource, xml.ToString());
                return true;
            } catch (Exception exception) {
                MessageBox.Show(exception.InnerMessage(), "Save project - " + resource, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the recent-files menu from the MRU setting in list order. Each item shows the
        /// path shortened to 200 pixels and keeps the full path in Tag and ToolTipText.
        /// </summary>
        private void UpdateMRUMenu() {
            // The menu changes go through InvokeEx because AddToMRU can be called from the
            // OpenWorker thread.
            this.InvokeEx(() => recentFilesToolStripMenuItemFile.DropDownItems.Clear() );
            foreach (string file in WelvaLix.Tools.ServiceBusTester.Properties.Settings.Default.MRU) {
                string fileText = TruncatedText(file, 200, recentFilesToolStripMenuItemFile.Font);
                ToolStripMenuItem mi = new ToolStripMenuItem(fileText, imageListIcons.Images[17]);
                mi.ToolTipText = file;
                mi.Tag = file;
                // A right click on an item offers to remove it, through mi_MouseDown.
                mi.MouseDown += new MouseEventHandler(mi_MouseDown);
                this.InvokeEx(() => recentFilesToolStripMenuItemFile.DropDownItems.Add(mi));
            }
        }

        /// <summary>
        /// Moves the path to the front of the recent list and keeps at most eight entries. For
        /// example, adding a new path to a full list of 8 makes 9 and drops the oldest. Adding a
        /// path already at position 5 moves it to the front and leaves the count at 8.
        /// </summary>
        private void AddToMRU(string path) {
            if (string.IsNullOrEmpty(path))
                return;
            WelvaLix.Tools.ServiceBusTester.Properties.Settings.Default.MRU.Remove(path);
            WelvaLix.Tools.ServiceBusTester.Properties.Settings.Default.MRU.Insert(0, path);
            while (WelvaLix.Tools.ServiceBusTester.Properties.Settings.Default.MRU.Count > 8) {
                WelvaLix.Tools.ServiceBusTester.Properties.Settings.Default.MRU.RemoveAt(WelvaLix.Tools.ServiceBusTester.Properties.Settings.Default.MRU.Count - 1);
            }
            WelvaLix.Tools.ServiceBusTester.Properties.Settings.Default.Save();
            this.UpdateMRUMenu();
        }

        /// <summary>
        /// Shortens a path to fit the given width in the given font, inserting an ellipsis in the
        /// middle of the path.
        /// </summary>
        private string TruncatedText(string text, int width, Font font) {
            // String.Copy gives a separate string, because TextFormatFlags.ModifyString writes the
            // shortened text into the string it is passed.
            string original = String.Copy(text.Trim());
            TextRenderer.MeasureText(original, font, new Size(width, 0), TextFormatFlags.PathEllipsis | TextFormatFlags.ModifyString);
            // The rewritten text is ended by a null character inside the original-length buffer.
            // new char[1] holds a single '\0', so the first part of the split is the shortened
            // path.
            return original.Split(new char[1]).First();
        }

        private void mi_MouseDown(object sender, MouseEventArgs e) {
            //Right mousebutton click
            if (e.Button == MouseButtons.Right) {
                ToolStripMenuItem mi = sender as ToolStripMenuItem;
                // The full path, kept in Tag, is shown as the question text. On Yes it is removed
                // from the setting, the setting is saved and the menu is rebuilt.
                if (DialogResult.Yes == MessageBox.Show((string)mi.Tag, "Remove From List", MessageBoxButtons.YesNo, MessageBoxIcon.Question)) {
                    WelvaLix.Tools.ServiceBusTester.Properties.Settings.Default.MRU.Remove((string)mi.Tag);
                    WelvaLix.Tools.ServiceBusTester.Properties.Settings.Default.Save();
                    this.UpdateMRUMenu();
                }
            }
        }

        private void treeViewServiceBus_MouseMove(object sender, MouseEventArgs e) {
            TreeNode node = treeViewServiceBus.GetNodeAt(e.Location);
            // The empty "Message" child has no Tag and no tooltip.
            if (node != null && node.Name == "Message" && node.Tag != null) {
                // The tooltip data is the last value in the message node's dictionary, cast to
                // BrokeredMessageProperty2.
                BrokeredMessageProperty2 tag = (node.Tag as Dictionary<string, object>).Values.LastOrDefault() as BrokeredMessageProperty2;
                TreeNode selected = treeViewServiceBus.SelectedNode;
                // The enqueue-time difference is only shown when another message node, not the
                // empty one, is selected. Otherwise the tooltip shows just the MessageId.
                if (selected != null && selected.Name == "Message" && selected.Tag != null && node != selected) {
                    BrokeredMessageProperty2 selectedTag = (selected.Tag as Dictionary<string, object>).Values.LastOrDefault() as BrokeredMessageProperty2;
                    if (tag != null && selectedTag != null) {
                        string difference = (tag.EnqueuedTimeUtc - selectedTag.EnqueuedTimeUtc).ToString();
                        // TimeSpan text such as "00:00:01.2345678" is cut three digits after the
                        // last dot, giving "00:00:01.234". A negative difference keeps its leading
                        // minus sign.
                        node.ToolTipText = string.Format("[{0}] MessageId = {1}", difference.Remove(difference.LastIndexOf('.') + 4), tag.MessageId);
                    }
                } else {
                    node.ToolTipText = string.Format("MessageId = {0}", tag.MessageId);
                }
            }
        }

        /// <summary>
        /// Message nodes cannot be dragged. Every other node starts a move.
        /// </summary>
        private void treeViewServiceBus_ItemDrag(object sender, ItemDragEventArgs e) {
            TreeNode node = e.Item as TreeNode;
            if (node != null && node.Name != "Message")
                this.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        /// <summary>
        /// Every drag is accepted here. Whether the drop reorders anything is decided in
        /// treeViewServiceBus_DragDrop.
        /// </summary>
        private void treeViewServiceBus_DragEnter(object sender, DragEventArgs e) {
            e.Effect = DragDropEffects.Move;
        }

        private void treeViewServiceBus_DragDrop(object sender, DragEventArgs e) {
            // The drop position arrives in screen coordinates and has to be converted before
            // GetNodeAt can use it.
            Point point = treeViewServiceBus.PointToClient(new Point(e.X, e.Y));
            TreeNode targetNode = treeViewServiceBus.GetNodeAt(point);
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            // A drop reorders only nodes with the same parent, never onto a Message node or onto
            // itself.
            if (targetNode != null && draggedNode.Parent == targetNode.Parent && targetNode.Name != "Message" && draggedNode.Equals(targetNode) == false) {
                draggedNode.Remove();
                // The target's index is read after the removal, so the dragged node always lands
                // just before the target. With siblings A, B, C, dragging A onto C gives B, A, C.
                // Dragging C onto A gives C, A, B.
                targetNode.Parent.Nodes.Insert(targetNode.Index, draggedNode);
                targetNode.Expand();
                this.hb(sender, e);
            }
        }

        /// <summary>
        /// Nodes without a Tag, such as the empty Message child, cannot be renamed.
        /// </summary>
        private void treeViewServiceBus_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e) {
            if (e.Node.Tag == null)
                e.CancelEdit = true;
        }

        private void receiversToolStripMenuItem_Click(object sender, EventArgs e) {
            this.ShowBrowser("/Receivers");
        }

        private void sendersToolStripMenuItem_Click(object sender, EventArgs e) {
            this.ShowBrowser("/Senders");
        }

        private void subscribersToolStripMenuItem_Click(object sender, EventArgs e) {
            this.ShowBrowser("/Subscribers");
        }

        private void publishersToolStripMenuItem_Click(object sender, EventArgs e) {
            this.ShowBrowser("/Publishers");
        }

        /// <summary>
        /// Starts the form's Uri plus the given path as a process, with "ServiceBusTester" plus the
        /// same path as its arguments. Any failure is shown in a message box.
        /// </summary>
        private void ShowBrowser(string path) {
            try {
                System.Diagnostics.Process.Start((this.Tag as Uri).ToString() + path, "ServiceBusTester" + path);
            } catch (Exception ex) {
                MessageBox.Show(ex.InnerMessage());
            }
        }

        private void treeViewServiceBus_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e) {
            if (e.Button != MouseButtons.Right)
                return;
            // The designer attaches no menu: a right click selects the node and shows the menu of its kind.
            treeViewServiceBus.SelectedNode = e.Node;
            string name = e.Node.Name;
            ContextMenuStrip menu = null;
            if (name == NodeDefaults.ServiceBus) menu = contextMenuStripServiceBus;
            else if (name == NodeDefaults.Receivers) menu = contextMenuStripReceivers;
            else if (name.StartsWith("Receiver/")) menu = contextMenuStripReceiver;
            else if (name == NodeDefaults.Senders) menu = contextMenuStripSenders;
            else if (name.StartsWith("Sender/")) menu = contextMenuStripSender;
            else if (name == NodeDefaults.Subscribers) menu = contextMenuStripSubscribers;
            else if (name.StartsWith("Subscriber/")) menu = contextMenuStripSubscriber;
            else if (name == NodeDefaults.Publishers) menu = contextMenuStripPublishers;
            else if (name.StartsWith("Publisher/")) menu = contextMenuStripPublisher;
            else if (name == "Message") menu = contextMenuStripMessage;
            var config = e.Node.Tag as ConsumerConfigData;
            if (config != null) {
                // Both kinds' Connect and Disconnect items are set from the clicked consumer's
                // IsConnected, since only the menu matching the node is shown. For any other node
                // they keep their last state.
                toolStripMenuItemConnectSubscriber.Enabled = toolStripMenuItemConnectReceiver.Enabled = !config.IsConnected;
                toolStripMenuItemDisconnectSubscriber.Enabled = toolStripMenuItemDisconnectReceiver.Enabled = config.IsConnected;
            }
            // A node whose name matches none of the kinds shows no menu.
            if (menu != null)
                menu.Show(treeViewServiceBus, e.Location);
        }

        private void treeViewServiceBus_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e) {
            // BeforeLabelEdit refuses the nodes without a Tag.
            e.Node.BeginEdit();
        }

        private void treeViewServiceBus_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
            // A null label means the edit was cancelled.
            if (e.Label != null)
                this.hb(sender, e);
        }

        /// <summary>
        /// A node loaded from a project has no HostName, TesterAddress or credentials; they are
        /// filled in before it connects. The credentials are looked up again each time.
        /// </summary>
        private void FillConsumer(ConsumerConfigData config) {
            // An existing HostName is kept, so reconnecting reuses the same host key. A new one is
            // a GUID in "N" format, 32 hex digits with no dashes.
            if (string.IsNullOrEmpty(config.HostName))
                config.HostName = Guid.NewGuid().ToString("N");
            config.TesterAddress = string.Format("net.pipe://localhost/ServiceBusTester_{0}/{1}", System.Diagnostics.Process.GetCurrentProcess().Id, config.HostName);
            UpdateConfig(config.NamespaceAddress, Settings.ServiceBusNamespaces, config);
        }

        /// <summary>
        /// Builds a subscriber config from the dialog. Only once its node is added are the defaults
        /// updated and the connect started.
        /// </summary>
        private void toolStripMenuItemAddSubscriber_Click(object sender, EventArgs e) {
            SubscriberDialog dialog = new SubscriberDialog(Settings.ServiceBusNamespaces, Settings.ServiceBusDefaults);
            if (!dialog.IsDisposed && dialog.ShowDialog() == DialogResult.OK) {
                var config = new ConsumerConfigData() {
                    Name = "Subscriber/" + dialog.SubscriberName,
                    Type = NodeDefaults.Subscribers,
                    NodeType = "Subscriber",
                    NamespaceAddress = dialog.NamespaceAddress,
                    TopicAddress = dialog.TopicAddress,
                    SubscriptionAddress = dialog.SubscriptionAddress,
                    ContentType = dialog.SubscriberType
                };
                if (AddConsumer(SubscribersNode, config)) {
                    Settings.ServiceBusDefaults = new ServiceBusDefaults {
                        Namespace = dialog.ServiceBusConnection.Namespace,
                        Queue = Settings.ServiceBusDefaults.Queue,
                        Topic = new Uri(dialog.TopicAddress).Segments.Last(),
                        Subscription = new Uri(dialog.SubscriptionAddress).Segments.Last()
                    };
                    // AddConsumer has selected the new node, so the connect worker picks it up as
                    // the current selection.
                    toolStripMenuItemConnectSubscriber_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// The receiver name is "Receiver/" followed by the full queue address, and it is connected
        /// right after being added.
        /// </summary>
        private void toolStripMenuItemAddReceiver_Click(object sender, EventArgs e) {
            QueueDialog dialog = new QueueDialog(Settings.ServiceBusNamespaces, Settings.ServiceBusDefaults);
            if (!dialog.IsDisposed && dialog.ShowDialog() == DialogResult.OK) {
                // TagHelper.EntityAddress reads a receiver's queue in TopicAddress, OpenWorker in SubscriptionAddress.
                var config = new ConsumerConfigData() {
                    Name = "Receiver/" + dialog.QueueAddress,
                    Type = NodeDefaults.Receivers,
                    NodeType = "Receiver",
                    NamespaceAddress = dialog.NamespaceAddress,
                    TopicAddress = dialog.QueueAddress,
                    SubscriptionAddress = dialog.QueueAddress,
                    ContentType = dialog.SubscriberType
                };
                if (AddConsumer(ReceiversNode, config)) {
                    // Only the queue default changes. The topic and subscription defaults carry
                    // over from the current settings.
                    Settings.ServiceBusDefaults = new ServiceBusDefaults {
                        Namespace = dialog.ServiceBusConnection.Namespace,
                        Queue = new Uri(dialog.QueueAddress).Segments.Last(),
                        Topic = Settings.ServiceBusDefaults.Topic,
                        Subscription = Settings.ServiceBusDefaults.Subscription
                    };
                    toolStripMenuItemConnectReceiver_Click(sender, e);
                }
            }
        }

        /// <summary>Adds and selects the node as OpenWorker makes it, so that Connect takes it and fills it in.</summary>
        private bool AddConsumer(TreeNode categoryNode, ConsumerConfigData config) {
            try {
                // The display text is the subscription address's local path. An address that is
                // not an absolute URI throws here, so no node is added and false is returned.
                config.DisplayName = new Uri(config.SubscriptionAddress).LocalPath;
                TreeNode node = new TreeNode(config.DisplayName) {
                    SelectedImageIndex = -1,
                    Name = config.Name,
                    ImageIndex = 3,
                    Tag = config,
                    ToolTipText = ServiceBusToolTip,
                };
                node.Nodes.Add(new TreeNode("Message") {
                    Name = "Message",
                    ImageIndex = 13,
                    SelectedImageIndex = 14,
                    Tag = null,
                    ToolTipText = null
                });
                categoryNode.Nodes.Add(node);
                // Selecting the node raises AfterSelect, so the view switches to the new consumer.
                treeViewServiceBus.SelectedNode = node;
                this.hb(this, new EventArgs());
                return true;
            } catch (Exception exception) {
                MessageBox.Show(exception.InnerMessage(), "Add " + config.NodeType, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void toolStripMenuItemConnectSubscriber_Click(object sender, EventArgs e) {
            ConnectConsumer_Worker(3);
        }

        private void toolStripMenuItemDisconnectSubscriber_Click(object sender, EventArgs e) {
            DisconnectSubscriber_Worker();
        }

        private void toolStripMenuItemReconnectSubscriber_Click(object sender, EventArgs e) {
            // Open closes the host's earlier receiver first, so connecting again recreates it.
            toolStripMenuItemConnectSubscriber_Click(sender, e);
        }

        /// <summary>
        /// Unlike the receiver removal, this runs on the UI thread: it closes the host and removes
        /// the node directly, and only for "Subscriber/" nodes.
        /// </summary>
        private void toolStripMenuItemRemoveSubscriber_Click(object sender, EventArgs e) {
            TreeNode node = treeViewServiceBus.SelectedNode;
            if (node.Name.StartsWith("Subscriber/")) {
                HostServices.Current.Close((node.Tag as ConsumerConfigData).HostName);
                node.Remove();
                this.hb(this, new EventArgs());
            }
        }

        /// <summary>
        /// Removes every child of the selected subscriber, including the empty Message child, and
        /// then clears the message view.
        /// </summary>
        private void toolStripMenuItemClearAllSubscriberMessages_Click(object sender, EventArgs e) {
            if (MessageBox.Show("Are you sure to delete all messages", "Deleting all messages", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes) {
                TreeNode node = treeViewServiceBus.SelectedNode;
                if (node.Name.StartsWith("Subscriber/")) {
                    node.Nodes.Clear();
                    ShowPackage(null);
                }
            }
        }

        /// <summary>
        /// Clears the message children of every subscriber, whatever node is selected.
        /// </summary>
        private void toolStripMenuItemClearAllSubscribers_Click(object sender, EventArgs e) {
            if (MessageBox.Show("Are you sure to delete all messages", "Deleting all messages", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes) {
                foreach (TreeNode n in SubscribersNode.Nodes) {
                    n.Nodes.Clear();
                }
                ShowPackage(null);
            }
        }

        /// <summary>
        /// Fetches the selected subscription's description from the namespace and shows it as XML.
        /// </summary>
        private void toolStripMenuItemShowSubscription_Click(object sender, EventArgs e) {
            ThreadPool.QueueUserWorkItem((state) => {
                try {
                    TreeNode node = null;
                    int image = 0;
                    this.InvokeEx(() => {
                        node = treeViewServiceBus.SelectedNode;
                        // The node's current image is passed to ProgressNode as its ending image,
                        // so the node returns to the image it started with.
                        image = node.ImageIndex;
                    });
                    var config = node.Tag as ConsumerConfigData;
                    using (new ProgressNode(this, node, 6, image)) {
                        // Credentials are looked up again first, because GetSubscription builds
                        // its token provider from the config.
                        UpdateConfig(config.NamespaceAddress, Settings.ServiceBusNamespaces, config);
                        ShowMessage(GetSubscription(config).Serialize<SubscriptionDescription>().ToString());
                    }
                } catch (Exception exception) {
                    MessageBox.Show(exception.InnerMessage(), "Show Subscription", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            });
        }

        /// <summary>The message node's package as JSON, which Paste on a publisher or sender reads back.</summary>
        private void toolStripMenuItemCopyMessage_Click(object sender, EventArgs e) {
            TreeNode node = treeViewServiceBus.SelectedNode;
            // The empty Message child has a null Tag, so copying it puts nothing on the clipboard.
            if (node.Tag != null)
                Clipboard.SetText(Newtonsoft.Json.JsonConvert.SerializeObject(node.Tag, Newtonsoft.Json.Formatting.Indented));
        }

        /// <summary>
        /// Removes the selected node only when it is a Message node.
        /// </summary>
        private void toolStripMenuItemRemoveMessage_Click(object sender, EventArgs e) {
            TreeNode node = treeViewServiceBus.SelectedNode;
            if (node.Name == "Message") {
                node.Remove();
                this.hb(this, new EventArgs());
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // components holds the designer-created components and is disposed only on an explicit
            // Dispose, not during finalization.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
