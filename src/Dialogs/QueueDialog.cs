/*
 * Fills a namespace list from the given connections, then loads that namespace's queues on a pool
 * thread through NamespaceManager and shows them in the queue list. OK is enabled only once at
 * least one queue has arrived. Each change of namespace repeats the load. The address properties
 * join the combo texts with the host suffix, so they describe whatever is selected when they are
 * read.
 */
using Microsoft.ServiceBus;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace WelvaLix.Tools.ServiceBusTester.Dialogs
{
    /// <summary>
    /// Picks a namespace and a queue from the given connections, for receivers and senders, as
    /// SubscriberDialog does for topics. Read the public properties while the dialog still holds the
    /// final selection.
    /// </summary>
    public class QueueDialog : Form
    {
        #region Private members
        List<ServiceBusConnection> namespaces = null;
        string defaultQueue = null;
        /// <summary>
        /// Host suffix of every address built here; the "servicebus" app setting replaces it when
        /// present.
        /// </summary>
        string servicebus = "servicebus.windows.net";
        #endregion

        public QueueDialog(List<ServiceBusConnection> listOfConnections, ServiceBusDefaults defaults)
        {
            InitializeComponent();
            if (ConfigurationManager.AppSettings.AllKeys.Contains("servicebus"))
            {
                servicebus = ConfigurationManager.AppSettings["servicebus"];
            }

            namespaces = listOfConnections ?? new List<ServiceBusConnection>();
            var nss = namespaces.Select(n => n.Namespace).ToArray();
            defaultQueue = defaults.Queue;

            // With no connections the dialog reports it, sets Abort and closes from the
            // constructor.
            if (nss.Count() > 0)
            {
                this.comboBoxNamespace.Items.AddRange(nss);
                // The default namespace wins when it is listed, otherwise the first entry is
                // chosen. The handler is attached only after this selection, so the load starts
                // once, from the explicit call below.
                this.comboBoxNamespace.SelectedItem = nss.Contains(defaults.Namespace) ? defaults.Namespace : nss[0];
                this.comboBoxNamespace.SelectedIndexChanged += comboBoxNamespace_SelectedIndexChanged;
                // OK stays disabled until the queues have been loaded.
                this.buttonOK.Enabled = false;
                this.RefreshWorker_Namespace();
            }
            else
            {
                MessageBox.Show("No Connection to the Service Bus", "Add Queue", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.DialogResult = DialogResult.Abort;
                this.Close();
            }
        }

        private void comboBoxNamespace_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshWorker_Namespace();
        }

        #region Public properties
        public string NamespaceAddress
        {
            get { return string.Format("sb://{0}.{1}", comboBoxNamespace.Text, servicebus); }
        }

        public string QueueAddress
        {
            get { return string.Format("sb://{0}.{1}/{2}", comboBoxNamespace.Text, servicebus, comboBoxQueue.Text); }
        }

        public ServiceBusConnection ServiceBusConnection
        {
            // The first connection with the selected name, or null when none matches.
            get { return namespaces.Where(c => c.Namespace == comboBoxNamespace.Text).FirstOrDefault(); }
        }

        public string SubscriberType
        {
            // The type list is not a drop-down list, so typed text comes back as well as the
            // offered types.
            get { return this.comboBoxType.Text; }
        }
        #endregion

        /// <summary>Errors, a wrong secret among them, are shown and leave the queue list empty.</summary>
        string[] GetQueues(string sbNamespace)
        {
            try
            {
                ServiceBusConnection connection = namespaces.Where(n => n.Namespace == sbNamespace).FirstOrDefault();
                var tokenProvider = ServiceBusHelper.GetTokenProvider(connection.IssuerName, connection.IssuerSecret);
                var namespaceManager = new NamespaceManager(string.Format("sb://{0}.{1}", sbNamespace, servicebus), tokenProvider);
                return namespaceManager.GetQueues().Select(q => q.Path).ToArray();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Get Queues", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Null marks failure; the refresh treats it the same as an empty list.
                return null;
            }
        }

        void RefreshWorker_Namespace()
        {
            // The queue listing goes over the network, so it runs off the UI thread. Each InvokeEx
            // waits for the UI thread, so the selection is read before GetQueues starts and the
            // results are shown after it ends.
            ThreadPool.QueueUserWorkItem(state =>
            {
                string selectedNamespace = null;
                string selectedQueue = null;
                this.InvokeEx(() =>
                {
                    selectedNamespace = this.comboBoxNamespace.Text;
                    // On the first load the queue list is empty, so the default queue is the one
                    // to look for. Later the current queue is kept when the new namespace has a
                    // queue of the same name.
                    selectedQueue = this.comboBoxQueue.Text.Length > 0 ? this.comboBoxQueue.Text : defaultQueue;
                    this.buttonOK.Enabled = false;
                    this.comboBoxQueue.Items.Clear();
                });
                var queues = GetQueues(selectedNamespace);
                this.InvokeEx(() =>
                {
                    if (queues != null && queues.Count() > 0)
                    {
                        this.comboBoxQueue.Items.AddRange(queues);
                        // With queues "a" and "b" and a wanted queue "c", "a" is selected.
                        this.comboBoxQueue.SelectedItem = queues.Contains(selectedQueue) ? selectedQueue : queues[0];
                        this.buttonOK.Enabled = true;
                    }
                });
            });
        }

        #region Windows Form Designer generated code
        private System.Windows.Forms.Label labelNamespace;
        private System.Windows.Forms.ComboBox comboBoxNamespace;
        private System.Windows.Forms.Label labelQueue;
        private System.Windows.Forms.ComboBox comboBoxQueue;
        private System.Windows.Forms.Label labelCT;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        private void InitializeComponent()
        {
            this.labelNamespace = new System.Windows.Forms.Label();
            this.comboBoxNamespace = new System.Windows.Forms.ComboBox();
            this.labelQueue = new System.Windows.Forms.Label();
            this.comboBoxQueue = new System.Windows.Forms.ComboBox();
            this.labelCT = new System.Windows.Forms.Label();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            // 
            // labelNamespace
            // 
            this.labelNamespace.AutoSize = true;
            this.labelNamespace.Location = new System.Drawing.Point(10, 15);
            this.labelNamespace.Text = "Namespace:";
            // 
            // comboBoxNamespace
            // 
            this.comboBoxNamespace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNamespace.Location = new System.Drawing.Point(83, 12);
            this.comboBoxNamespace.Size = new System.Drawing.Size(321, 21);
            // 
            // labelQueue
            // 
            this.labelQueue.AutoSize = true;
            this.labelQueue.Location = new System.Drawing.Point(35, 42);
            this.labelQueue.Text = "Queue:";
            // 
            // comboBoxQueue
            // 
            this.comboBoxQueue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxQueue.Location = new System.Drawing.Point(83, 39);
            this.comboBoxQueue.Size = new System.Drawing.Size(321, 21);
            // 
            // labelCT
            // 
            this.labelCT.AutoSize = true;
            this.labelCT.Location = new System.Drawing.Point(43, 69);
            this.labelCT.Text = "Type:";
            // 
            // comboBoxType
            // 
            this.comboBoxType.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.comboBoxType.Items.AddRange(new object[] {
            "application/soap+msbin1",
            "application/soap+xml",
            "application/xml",
            "application/json",
            "text/plain"});
            this.comboBoxType.Location = new System.Drawing.Point(83, 66);
            this.comboBoxType.Size = new System.Drawing.Size(148, 21);
            this.comboBoxType.Text = "application/soap+msbin1";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(272, 100);
            this.buttonOK.Size = new System.Drawing.Size(63, 23);
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(341, 100);
            this.buttonCancel.Size = new System.Drawing.Size(63, 23);
            this.buttonCancel.Text = "Cancel";
            // 
            // QueueDialog
            // 
            this.ClientSize = new System.Drawing.Size(416, 135);
            this.Controls.Add(this.labelNamespace);
            this.Controls.Add(this.comboBoxNamespace);
            this.Controls.Add(this.labelQueue);
            this.Controls.Add(this.comboBoxQueue);
            this.Controls.Add(this.labelCT);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.CancelButton = this.buttonCancel;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "QueueDialog";
        }
        #endregion
    }
}
