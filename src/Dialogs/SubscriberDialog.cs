/*
 * A modal dialog that lets the user pick a Service Bus namespace, topic and subscription, shows
 * the chosen subscription's flags and rules, and hands the resulting addresses, connection and
 * content type back to the caller through read-only properties. Each selection change queues a
 * thread-pool worker. The worker reads the combo boxes, calls a helper that builds a
 * NamespaceManager from the matching connection's credentials, and writes the results back through
 * InvokeEx. Filling one combo raises its SelectedIndexChanged, so namespace, topic and
 * subscription loads run one after another. The dialog can also copy the loaded subscription, with
 * its rules, under a new name that expires when idle.
 */
using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace WelvaLix.Tools.ServiceBusTester.Dialogs
{
    public class SubscriberDialog : Form
    {
        #region Private members
        /// <summary>
        /// Connections supplied by the caller; every helper and the ServiceBusConnection property
        /// look up credentials here by exact namespace match.
        /// </summary>
        List<ServiceBusConnection> namespaces = null;
        /// <summary>
        /// Used only by the constructor, to show a topic and subscription before the remote lists
        /// arrive.
        /// </summary>
        string defaultTopic = null;
        string defaultSubscription = null;
        /// <summary>
        /// Host suffix appended to every namespace when building addresses; the constructor
        /// replaces it when the app settings contain a "servicebus" key.
        /// </summary>
        string servicebus = "servicebus.windows.net";
        #endregion

        /// <summary>
        /// Sets up the combos from the caller's connections and defaults, then starts the first
        /// remote load; with no connections it aborts and closes instead.
        /// </summary>
        public SubscriberDialog(List<ServiceBusConnection> listOfConnections, ServiceBusDefaults defaults)
        {
            InitializeComponent();
            if (ConfigurationManager.AppSettings.AllKeys.Contains("servicebus"))
            {
                servicebus = ConfigurationManager.AppSettings["servicebus"];
            }

            namespaces = listOfConnections;
            var nss = namespaces.Select(n => n.Namespace).ToArray();
            defaultTopic = defaults.Topic;
            defaultSubscription = defaults.Subscription;
            
            this.dataGridViewRules.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DarkSlateBlue;

            // An empty connection list leaves nothing to query, so the else branch ends the dialog
            // with DialogResult.Abort.
            if (nss != null && nss.Count() > 0)
            {
                this.comboBoxNamespace.Items.AddRange(nss);
                // Falls back to the first namespace when the caller's default namespace is not
                // among the connections.
                this.comboBoxNamespace.SelectedItem = nss.Contains(defaults.Namespace) ? defaults.Namespace : nss[0];
                // The handler is attached only after the initial selection, so setting
                // SelectedItem above does not queue a load; the explicit RefreshWorker_Namespace
                // call below starts the only one.
                this.comboBoxNamespace.SelectedIndexChanged += comboBoxNamespace_SelectedIndexChanged;

                // The default topic and subscription act as placeholders. RefreshWorker_Namespace
                // keeps them selected if the remote lists contain them.
                this.comboBoxTopic.Items.Add(defaultTopic);
                this.comboBoxTopic.SelectedIndex = 0;
                this.comboBoxTopic.SelectedIndexChanged += comboBoxTopic_SelectedIndexChanged;

                this.comboBoxSubscription.Items.Add(defaultSubscription);
                this.comboBoxSubscription.SelectedIndex = 0;
                this.comboBoxSubscription.SelectedIndexChanged += comboBoxSubscription_SelectedIndexChanged;

                // OK stays disabled until RefreshWorker_Subscription has loaded a subscription.
                this.buttonOK.Enabled = false;
                this.RefreshWorker_Namespace();
            }
            else
            {
                MessageBox.Show("No Connection to the Service Bus", "Add Subscriber", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.DialogResult = DialogResult.Abort;
                this.Close();
            }
        }

        private void comboBoxNamespace_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshWorker_Namespace();
        }

        private void comboBoxTopic_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshWorker_Topic();
        }

        private void comboBoxSubscription_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshWorker_Subscription();
        }

        #region Public properties
        public string NamespaceAddress
        {
            get
            {
                return string.Format("sb://{0}.{1}", comboBoxNamespace.Text, servicebus);
            }
        }

        /// <summary>
        /// Dot-joined namespace, suffix and topic. Example: "ns1", S and "orders" give
        /// "ns1.S.orders".
        /// </summary>
        public string SubscriberName
        {
            get
            {
                return string.Format("{0}.{1}.{2}",
                    comboBoxNamespace.Text,
                    servicebus,
                    comboBoxTopic.Text);
            }
        }

        public string SubscriptionAddress
        {
            get
            {
                return string.Format("sb://{0}.{1}/{2}/Subscriptions/{3}",
                    comboBoxNamespace.Text,
                    servicebus,
                    comboBoxTopic.Text,
                    comboBoxSubscription.Text);
            }
        }

        public string TopicAddress
        {
            get
            {
                return string.Format("sb://{0}.{1}/{2}",
                    comboBoxNamespace.Text,
                    servicebus,
                    comboBoxTopic.Text);
            }
        }

        /// <summary>
        /// First connection whose Namespace equals the combo text, or null when none matches.
        /// </summary>
        public ServiceBusConnection ServiceBusConnection
        {
            get
            {
                return namespaces.Where(c => c.Namespace == comboBoxNamespace.Text).FirstOrDefault();
            }
        }

        /// <summary>
        /// The options list is disabled in the designer, so its checks come only from the loaded
        /// subscription. This is true only when that subscription had RequiresSession set.
        /// </summary>
        public bool RequiresSession
        {
            get
            {
                return
                    this.checkedListBoxSubscriptionOptions.CheckedItems != null &&
                    this.checkedListBoxSubscriptionOptions.CheckedItems.Contains("RequiresSession");
            }
        }

        /// <summary>
        /// The type combo is editable, so the value may be typed text as well as one of the listed
        /// content types.
        /// </summary>
        public string SubscriberType
        {
            get
            {
                return this.comboBoxType.Text;
            }
        }
        #endregion

        #region Service Bus Helper functions

        /// <summary>
        /// Returns the path of every topic in the namespace. On any failure, including an unknown
        /// namespace, it shows the message and returns null, so callers must test for null.
        /// </summary>
        string[] GetTopics(string sbNamespace)
        {
            try
            {
                ServiceBusConnection connection =
                    namespaces.Where(n => n.Namespace == sbNamespace).FirstOrDefault();
                if (connection == null)
                    throw new Exception(string.Format("Please, make a connection to the '{0}' namespace", sbNamespace));
                var tokenProvider = ServiceBusHelper.GetTokenProvider(connection.IssuerName, connection.IssuerSecret);
                string serviceBusRoot = string.Format("sb://{0}.{1}", sbNamespace, servicebus);
                var namespaceManager = new NamespaceManager(serviceBusRoot, tokenProvider);
                var topics = namespaceManager.GetTopics();
                return topics.Select(t => t.Path).ToArray();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Get Topics", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Returns the names of the topic's subscriptions. An empty topic fails before any remote
        /// call, and every failure shows a message and returns null.
        /// </summary>
        string[] GetSubscriptions(string sbNamespace, string topic)
        {
            try
            {
                if (string.IsNullOrEmpty(topic))
                    throw new Exception("Please select a Topic");
                ServiceBusConnection connection =
                    namespaces.Where(n => n.Namespace == sbNamespace).FirstOrDefault();
                if (connection == null)
                    throw new Exception(string.Format("Please, make a connection to the '{0}' namespace", sbNamespace));
                var tokenProvider = ServiceBusHelper.GetTokenProvider(connection.IssuerName, connection.IssuerSecret);
                string serviceBusRoot = string.Format("sb://{0}.{1}", sbNamespace, servicebus);
                var namespaceManager = new NamespaceManager(serviceBusRoot, tokenProvider);
                var subscriptions = namespaceManager.GetSubscriptions(topic);
                return subscriptions.Select(s => s.Name).ToArray();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Get Subscriptions", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Loads the subscription's description and its rules with two calls on one
        /// NamespaceManager. If either throws, the message is shown and null is returned, which
        /// RefreshWorker_Subscription treats as "nothing loaded".
        /// </summary>
        Subscription GetSubscription(string sbNamespace, string topic, string subscription)
        {
            try
            {
                if (string.IsNullOrEmpty(topic))
                    throw new Exception("Please select a Topic");
                ServiceBusConnection connection =
                    namespaces.Where(n => n.Namespace == sbNamespace).FirstOrDefault();
                if (connection == null)
                    throw new Exception(string.Format("Please, make a connection to the '{0}' namespace", sbNamespace));
                var tokenProvider = ServiceBusHelper.GetTokenProvider(connection.IssuerName, connection.IssuerSecret);
                string serviceBusRoot = string.Format("sb://{0}.{1}", sbNamespace, servicebus);
                var namespaceManager = new NamespaceManager(serviceBusRoot, tokenProvider);
                // Bundles both results so the display code and CreateRentalSubscription work from
                // the same snapshot.
                return new Subscription
                {
                    SubscriptionDescription = namespaceManager.GetSubscription(topic, subscription),
                    RuleDescriptions = namespaceManager.GetRules(topic, subscription)
                };
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Get Subscription", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Creates a copy of the given subscription named original name + "_" + postName. For
        /// example, "audit" and "p1" give "audit_p1". It returns the new name, or an empty string
        /// after showing the error.
        /// </summary>
        string CreateRentalSubscription(string sbNamespace, Subscription subscription, string postName, string idleTime)
        {
            try
            {
                ServiceBusConnection connection =
                    namespaces.Where(n => n.Namespace == sbNamespace).FirstOrDefault();
                if (connection == null)
                    throw new Exception(string.Format("Please, make a connection to the '{0}' namespace", sbNamespace));
                var tokenProvider = ServiceBusHelper.GetTokenProvider(connection.IssuerName, connection.IssuerSecret);
                string serviceBusRoot = string.Format("sb://{0}.{1}", sbNamespace, servicebus);
                var namespaceManager = new NamespaceManager(serviceBusRoot, tokenProvider);

                //create rentalsubscription
                var rentalSubscriptionDescription =
                    new SubscriptionDescription(
                        subscription.SubscriptionDescription.TopicPath,
                        subscription.SubscriptionDescription.Name + "_" + postName)
                    {
                        AutoDeleteOnIdle = TimeSpan.Parse(idleTime),
                        DefaultMessageTimeToLive = subscription.SubscriptionDescription.DefaultMessageTimeToLive,
                        EnableBatchedOperations = subscription.SubscriptionDescription.EnableBatchedOperations,
                        MaxDeliveryCount = subscription.SubscriptionDescription.MaxDeliveryCount,
                        EnableDeadLetteringOnFilterEvaluationExceptions =
                            subscription.SubscriptionDescription.EnableDeadLetteringOnFilterEvaluationExceptions,
                        EnableDeadLetteringOnMessageExpiration =
                            subscription.SubscriptionDescription.EnableDeadLetteringOnMessageExpiration,
                        RequiresSession = subscription.SubscriptionDescription.RequiresSession,
                        UserMetadata = subscription.SubscriptionDescription.UserMetadata,
                        ForwardTo = subscription.SubscriptionDescription.ForwardTo,
                    };
                // CreateSubscription runs only after TimeSpan.Parse has succeeded, so an
                // unparsable idle time creates nothing. Parsing "00:05:00" gives five minutes of
                // AutoDeleteOnIdle.
                var createdRentalSubscription = namespaceManager.CreateSubscription(rentalSubscriptionDescription);

                // create client
                var messagingFactory =
                    MessagingFactory.Create(serviceBusRoot, tokenProvider);
                try
                {
                    // Rules are changed through a client for the new subscription, because the
                    // description above carries no rules.
                    var subscriptionClient =
                        messagingFactory.CreateSubscriptionClient(
                            createdRentalSubscription.TopicPath,
                            createdRentalSubscription.Name);
                    // remove default rule
                    subscriptionClient.RemoveRule("$Default");
                    // add original rules
                    foreach (var ruleDescription in subscription.RuleDescriptions)
                    {
                        // Each rule read from the original is added as-is, so the copy filters the
                        // same messages as the source.
                        subscriptionClient.AddRule(ruleDescription);
                    }
                }
                finally
                {
                    // Closing the factory closes its client too, so no connection stays open per copy.
                    messagingFactory.Close();
                }
                // A null subscription, which happens when no load succeeded, throws a
                // NullReferenceException earlier and ends in the catch, which returns an empty
                // string.
                return createdRentalSubscription.Name;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Create RentalSubscription", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return string.Empty;
            }
        }
        #endregion

        #region Refresh buttons

        /// <summary>
        /// Reloads from the top of the chain, using the current namespace.
        /// </summary>
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            RefreshWorker_Namespace();
        }

        /// <summary>
        /// Worker for the namespace level. It reloads topics, and the topic selection it makes
        /// starts the topic-level load through comboBoxTopic_SelectedIndexChanged.
        /// </summary>
        void RefreshWorker_Namespace()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                string selectedNamespace = null;
                string selectedTopic = null;
                string selectedSubscription = null;
                // Control values are read inside InvokeEx. The remote call below relies on this
                // block having run, so the locals are set, before it continues.
                this.InvokeEx(() =>
                 {
                     selectedNamespace = this.comboBoxNamespace.Text;
                     selectedTopic = this.comboBoxTopic.Text;
                     selectedSubscription = this.comboBoxSubscription.Text;
                     this.groupBoxRental.Enabled = false;
                     this.groupBoxSB.Enabled = false;
                     this.buttonOK.Enabled = false;
                     this.buttonRefresh.Enabled = false;
                     this.buttonRefresh.Text = "Loading";
                     // Clearing the items resets the selected index to -1, so the assignment below
                     // always changes the index and raises SelectedIndexChanged, even for the same
                     // topic.
                     this.comboBoxTopic.Items.Clear();
                 });

                // The using block disposes the progress indicator once the remote call returns;
                // the helpers catch their own errors, so it returns normally.
                using (var progress = new ProgressButton(this, this.buttonRefresh, 1, 0))
                {
                    var topics = GetTopics(selectedNamespace);
                    if (topics != null && topics.Count() > 0)
                    {
                        this.InvokeEx(() =>
                        {
                            this.comboBoxTopic.Items.AddRange(topics);
                            // Keeps the previously shown topic if it still exists, otherwise picks
                            // the first one.
                            this.comboBoxTopic.SelectedItem = this.comboBoxTopic.Items.Contains(selectedTopic) ? selectedTopic : this.comboBoxTopic.Items[0];
                            selectedTopic = this.comboBoxTopic.Text;
                        });
                    }
                    else
                    {
                        // With no topics, no selection change will cascade, so the subscription
                        // list, options and rules are cleared here.
                        this.InvokeEx(() =>
                        {
                            this.comboBoxSubscription.Items.Clear();
                            this.checkedListBoxSubscriptionOptions.Items.Clear();
                            this.dataGridViewRules.Rows.Clear();
                        });
                    }

                    // Only the selection group and Refresh come back. OK and the rental group wait
                    // for a subscription load.
                    this.InvokeEx(() =>
                    {
                        this.groupBoxSB.Enabled = true;
                        this.buttonRefresh.Text = "Refresh";
                        this.buttonRefresh.Enabled = true;
                    });
                }
            }
            );
        }

        /// <summary>
        /// Worker for the topic level. It lists the selected topic's subscriptions, and the
        /// selection it makes starts RefreshWorker_Subscription.
        /// </summary>
        void RefreshWorker_Topic()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                string selectedNamespace = null;
                string selectedTopic = null;
                string selectedSubscription = null;
                this.InvokeEx(() =>
                 {
                     selectedNamespace = this.comboBoxNamespace.Text;
                     selectedTopic = this.comboBoxTopic.Text;
                     selectedSubscription = this.comboBoxSubscription.Text;
                     this.groupBoxRental.Enabled = false;
                     this.groupBoxSB.Enabled = false;
                     this.buttonOK.Enabled = false;
                     this.buttonRefresh.Enabled = false;
                     this.buttonRefresh.Text = "Loading";
                     // The clears empty the subscription view at once and reset the index to -1,
                     // so the later selection always raises the change event.
                     this.comboBoxSubscription.Items.Clear();
                     this.checkedListBoxSubscriptionOptions.Items.Clear();
                     this.dataGridViewRules.Rows.Clear();
                 });

                using (var progress = new ProgressButton(this, this.buttonRefresh, 1, 0))
                {
                    var subscriptions = GetSubscriptions(selectedNamespace, selectedTopic);
                    // With no subscriptions, or after a failure, no subscription load follows, so
                    // OK and the rental group stay disabled.
                    if (subscriptions != null && subscriptions.Count() > 0)
                    {
                        this.InvokeEx(() =>
                        {
                            this.comboBoxSubscription.Items.AddRange(subscriptions);
                            this.comboBoxSubscription.SelectedItem = this.comboBoxSubscription.Items.Contains(selectedSubscription) ? selectedSubscription : this.comboBoxSubscription.Items[0];
                            selectedSubscription = this.comboBoxSubscription.Text;
                        });
                    }

                    this.InvokeEx(() =>
                    {
                        this.groupBoxSB.Enabled = true;
                        this.buttonRefresh.Text = "Refresh";
                        this.buttonRefresh.Enabled = true;
                    });
                }
            }
            );
        }

        /// <summary>
        /// Worker for the subscription level. It shows the options and rules of the selected
        /// subscription and stores the loaded snapshot in comboBoxSubscription.Tag for the copy.
        /// </summary>
        void RefreshWorker_Subscription()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                string selectedNamespace = null;
                string selectedTopic = null;
                string selectedSubscription = null;
                this.InvokeEx(() =>
                {
                    selectedNamespace = this.comboBoxNamespace.Text;
                    selectedTopic = this.comboBoxTopic.Text;
                    selectedSubscription = this.comboBoxSubscription.Text;
                    this.groupBoxRental.Enabled = false;
                    this.groupBoxSB.Enabled = false;
                    this.buttonOK.Enabled = false;
                    this.buttonRefresh.Enabled = false;
                    this.buttonRefresh.Text = "Loading";
                    this.checkedListBoxSubscriptionOptions.Items.Clear();
                    this.dataGridViewRules.Rows.Clear();
                    // A failed load then leaves no earlier subscription for a copy.
                    this.comboBoxSubscription.Tag = null;
                });

                using (var progress = new ProgressButton(this, this.buttonRefresh, 1, 0))
                {
                    // Called even when the combo text is empty; GetSubscription then reports the
                    // error and returns null.
                    var subscription = GetSubscription(selectedNamespace, selectedTopic, selectedSubscription);
                    this.InvokeEx(() =>
                    {
                        // On a failed load the lists stay empty and OK stays disabled. The next
                        // InvokeEx still re-enables the groups.
                        if (subscription == null) return;
                        // Items.Add(item, isChecked) sets each check box from the subscription's
                        // value; RequiresSession reads the first of these back.
                        this.checkedListBoxSubscriptionOptions.Items.Add("RequiresSession", subscription.SubscriptionDescription.RequiresSession);
                        this.checkedListBoxSubscriptionOptions.Items.Add("EnableBatchedOperations", subscription.SubscriptionDescription.EnableBatchedOperations);
                        this.checkedListBoxSubscriptionOptions.Items.Add("EnableDeadLetteringOnFilterEvaluationExceptions", subscription.SubscriptionDescription.EnableDeadLetteringOnFilterEvaluationExceptions);
                        this.checkedListBoxSubscriptionOptions.Items.Add("EnableDeadLetteringOnMessageExpiration", subscription.SubscriptionDescription.EnableDeadLetteringOnMessageExpiration);
                        foreach (var ruleDescription in subscription.RuleDescriptions)
                        {
                            // Filter and action text appear only for SqlFilter and SqlRuleAction;
                            // any other filter or action type leaves its cell empty.
                            dataGridViewRules.Rows.Add(
                                ruleDescription.Name,
                                (ruleDescription.Filter is SqlFilter) ? (ruleDescription.Filter as SqlFilter).SqlExpression : string.Empty,
                                (ruleDescription.Action is SqlRuleAction) ? (ruleDescription.Action as SqlRuleAction).SqlExpression : string.Empty);
                        }
                        // OK is enabled only when a subscription is actually selected in the
                        // combo.
                        buttonOK.Enabled = !(this.comboBoxSubscription.SelectedItem == null);
                        this.comboBoxSubscription.Tag = subscription;
                    });

                    this.InvokeEx(() =>
                    {
                        this.groupBoxRental.Enabled = true;
                        this.groupBoxSB.Enabled = true;
                        this.buttonRefresh.Text = "Refresh";
                        this.buttonRefresh.Enabled = true;
                    });
                }
            }
            );
        }
        #endregion

        #region CreateRentalSubscription
        /// <summary>
        /// Worker that copies the loaded subscription, using the name suffix and idle time from the
        /// rental group's text boxes.
        /// </summary>
        void RefreshWorker_RentalSubscription()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                string selectedNamespace = null;
                Subscription subscription = null;
                string idletime = null;
                string postName = null;
                this.InvokeEx(() =>
                {
                    selectedNamespace = this.comboBoxNamespace.Text;
                    // Null unless the last subscription load succeeded.
                    subscription = this.comboBoxSubscription.Tag as Subscription;
                    idletime = this.textBoxRental.Text;
                    postName = this.textBoxName.Text;
                    this.groupBoxRental.Enabled = false;
                    this.groupBoxSB.Enabled = false;
                    this.buttonOK.Enabled = false;
                    this.buttonRefresh.Enabled = false;
                    this.buttonRefresh.Text = "Creating";
                });

                using (var progress = new ProgressButton(this, this.buttonRefresh, 1, 0))
                {
                    // The snapshot passed here is the one from the last successful subscription
                    // load, not a new read from the server.
                    var name = CreateRentalSubscription(selectedNamespace, subscription, postName, idletime);
                    this.InvokeEx(() =>
                    {
                        // Items.Add returns the new index. Selecting it raises
                        // SelectedIndexChanged, so RefreshWorker_Subscription then loads the copy
                        // and enables OK for it.
                        if (!String.IsNullOrEmpty(name))
                            this.comboBoxSubscription.SelectedIndex = this.comboBoxSubscription.Items.Add(name);
                        this.groupBoxRental.Enabled = true;
                        this.groupBoxSB.Enabled = true;
                        this.buttonRefresh.Text = "Refresh";
                        this.buttonRefresh.Enabled = true;
                    });
                }
            }
            );
        }

        private void buttonRental_Click(object sender, EventArgs e)
        {
            RefreshWorker_RentalSubscription();
        }
        #endregion

        /// <summary>
        /// Keeps two option columns side by side as the list widens, never narrower than 200. For
        /// example, width 666 gives 666/2 - 16 = 317, and width 400 gives 184, raised to 200.
        /// </summary>
        private void checkedListBoxSubscriptionOptions_Resize(object sender, EventArgs e)
        {
            checkedListBoxSubscriptionOptions.ColumnWidth = Math.Max(200, (checkedListBoxSubscriptionOptions.Width / 2) - 16);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Owns the image list, so it is disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelNamespace;
        private System.Windows.Forms.ComboBox comboBoxNamespace;
        private System.Windows.Forms.Label labelTopic;
        private System.Windows.Forms.ComboBox comboBoxTopic;
        private System.Windows.Forms.Label labelSubscription;
        private System.Windows.Forms.ComboBox comboBoxSubscription;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.GroupBox groupBoxSB;
        /// <summary>
        /// Holds the Refresh button's icon at index 0.
        /// </summary>
        private System.Windows.Forms.ImageList imageListDialog;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.CheckedListBox checkedListBoxSubscriptionOptions;
        private System.Windows.Forms.GroupBox groupBoxSubscription;
        private System.Windows.Forms.DataGridView dataGridViewRules;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.Label labelCT;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFilter;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAction;
        private System.Windows.Forms.Button buttonRental;
        private System.Windows.Forms.TextBox textBoxRental;
        private System.Windows.Forms.Label labelRental;
        private System.Windows.Forms.GroupBox groupBoxRental;
        private System.Windows.Forms.Label labelRentalName;
        private System.Windows.Forms.TextBox textBoxName;

        /// <summary>
        /// Disposes the designer container along with the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. The options list and the rental group start disabled,
        /// and the type combo and rental text boxes start with the default values set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubscriberDialog));
            this.labelNamespace = new System.Windows.Forms.Label();
            this.comboBoxNamespace = new System.Windows.Forms.ComboBox();
            this.labelTopic = new System.Windows.Forms.Label();
            this.comboBoxTopic = new System.Windows.Forms.ComboBox();
            this.labelSubscription = new System.Windows.Forms.Label();
            this.comboBoxSubscription = new System.Windows.Forms.ComboBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBoxSB = new System.Windows.Forms.GroupBox();
            this.imageListDialog = new System.Windows.Forms.ImageList(this.components);
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.checkedListBoxSubscriptionOptions = new System.Windows.Forms.CheckedListBox();
            this.groupBoxSubscription = new System.Windows.Forms.GroupBox();
            this.dataGridViewRules = new System.Windows.Forms.DataGridView();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnFilter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.labelCT = new System.Windows.Forms.Label();
            this.buttonRental = new System.Windows.Forms.Button();
            this.textBoxRental = new System.Windows.Forms.TextBox();
            this.labelRental = new System.Windows.Forms.Label();
            this.groupBoxRental = new System.Windows.Forms.GroupBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelRentalName = new System.Windows.Forms.Label();
            this.groupBoxSB.SuspendLayout();
            this.groupBoxSubscription.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRules)).BeginInit();
            this.groupBoxRental.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelNamespace
            // 
            this.labelNamespace.AutoSize = true;
            this.labelNamespace.Location = new System.Drawing.Point(10, 21);
            this.labelNamespace.Name = "labelNamespace";
            this.labelNamespace.Size = new System.Drawing.Size(67, 13);
            this.labelNamespace.TabIndex = 0;
            this.labelNamespace.Text = "Namespace:";
            // 
            // comboBoxNamespace
            // 
            this.comboBoxNamespace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNamespace.FormattingEnabled = true;
            this.comboBoxNamespace.Location = new System.Drawing.Point(83, 18);
            this.comboBoxNamespace.Name = "comboBoxNamespace";
            this.comboBoxNamespace.Size = new System.Drawing.Size(321, 21);
            this.comboBoxNamespace.TabIndex = 1;
            // 
            // labelTopic
            // 
            this.labelTopic.AutoSize = true;
            this.labelTopic.Location = new System.Drawing.Point(40, 48);
            this.labelTopic.Name = "labelTopic";
            this.labelTopic.Size = new System.Drawing.Size(37, 13);
            this.labelTopic.TabIndex = 0;
            this.labelTopic.Text = "Topic:";
            // 
            // comboBoxTopic
            // 
            this.comboBoxTopic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTopic.FormattingEnabled = true;
            this.comboBoxTopic.Location = new System.Drawing.Point(83, 45);
            this.comboBoxTopic.Name = "comboBoxTopic";
            this.comboBoxTopic.Size = new System.Drawing.Size(321, 21);
            this.comboBoxTopic.TabIndex = 1;
            // 
            // labelSubscription
            // 
            this.labelSubscription.AutoSize = true;
            this.labelSubscription.Location = new System.Drawing.Point(9, 75);
            this.labelSubscription.Name = "labelSubscription";
            this.labelSubscription.Size = new System.Drawing.Size(68, 13);
            this.labelSubscription.TabIndex = 0;
            this.labelSubscription.Text = "Subscription:";
            // 
            // comboBoxSubscription
            // 
            this.comboBoxSubscription.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSubscription.FormattingEnabled = true;
            this.comboBoxSubscription.Location = new System.Drawing.Point(83, 72);
            this.comboBoxSubscription.Name = "comboBoxSubscription";
            this.comboBoxSubscription.Size = new System.Drawing.Size(321, 21);
            this.comboBoxSubscription.TabIndex = 1;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(612, 296);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(63, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(459, 296);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(63, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // groupBoxSB
            // 
            this.groupBoxSB.Controls.Add(this.comboBoxSubscription);
            this.groupBoxSB.Controls.Add(this.labelSubscription);
            this.groupBoxSB.Controls.Add(this.labelNamespace);
            this.groupBoxSB.Controls.Add(this.comboBoxTopic);
            this.groupBoxSB.Controls.Add(this.comboBoxNamespace);
            this.groupBoxSB.Controls.Add(this.labelTopic);
            this.groupBoxSB.Location = new System.Drawing.Point(12, 5);
            this.groupBoxSB.Name = "groupBoxSB";
            this.groupBoxSB.Size = new System.Drawing.Size(410, 109);
            this.groupBoxSB.TabIndex = 3;
            this.groupBoxSB.TabStop = false;
            this.groupBoxSB.Text = "ServiceBus";
            // 
            // imageListDialog
            // 
            this.imageListDialog.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListDialog.ImageStream")));
            this.imageListDialog.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListDialog.Images.SetKeyName(0, "cloud16.ico");
            this.imageListDialog.Images.SetKeyName(1, "Rotate1.ico");
            this.imageListDialog.Images.SetKeyName(2, "Rotate2.ico");
            this.imageListDialog.Images.SetKeyName(3, "Rotate3.ico");
            this.imageListDialog.Images.SetKeyName(4, "Rotate4.ico");
            this.imageListDialog.Images.SetKeyName(5, "Rotate5.ico");
            this.imageListDialog.Images.SetKeyName(6, "Rotate6.ico");
            this.imageListDialog.Images.SetKeyName(7, "Rotate7.ico");
            this.imageListDialog.Images.SetKeyName(8, "Rotate8.ico");
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.ImageIndex = 0;
            this.buttonRefresh.ImageList = this.imageListDialog;
            this.buttonRefresh.Location = new System.Drawing.Point(528, 296);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(78, 23);
            this.buttonRefresh.TabIndex = 4;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // checkedListBoxSubscriptionOptions
            // 
            this.checkedListBoxSubscriptionOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkedListBoxSubscriptionOptions.ColumnWidth = 200;
            this.checkedListBoxSubscriptionOptions.Enabled = false;
            this.checkedListBoxSubscriptionOptions.FormattingEnabled = true;
            this.checkedListBoxSubscriptionOptions.Location = new System.Drawing.Point(6, 19);
            this.checkedListBoxSubscriptionOptions.MultiColumn = true;
            this.checkedListBoxSubscriptionOptions.Name = "checkedListBoxSubscriptionOptions";
            this.checkedListBoxSubscriptionOptions.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.checkedListBoxSubscriptionOptions.Size = new System.Drawing.Size(666, 34);
            this.checkedListBoxSubscriptionOptions.TabIndex = 5;
            this.checkedListBoxSubscriptionOptions.Resize += new System.EventHandler(this.checkedListBoxSubscriptionOptions_Resize);
            // 
            // groupBoxSubscription
            // 
            this.groupBoxSubscription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSubscription.Controls.Add(this.dataGridViewRules);
            this.groupBoxSubscription.Controls.Add(this.checkedListBoxSubscriptionOptions);
            this.groupBoxSubscription.Location = new System.Drawing.Point(3, 120);
            this.groupBoxSubscription.Name = "groupBoxSubscription";
            this.groupBoxSubscription.Size = new System.Drawing.Size(678, 170);
            this.groupBoxSubscription.TabIndex = 5;
            this.groupBoxSubscription.TabStop = false;
            this.groupBoxSubscription.Text = "Subscription";
            // 
            // dataGridViewRules
            // 
            this.dataGridViewRules.AllowUserToAddRows = false;
            this.dataGridViewRules.AllowUserToDeleteRows = false;
            this.dataGridViewRules.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewRules.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewRules.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewRules.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewRules.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnName,
            this.ColumnFilter,
            this.ColumnAction});
            this.dataGridViewRules.Location = new System.Drawing.Point(6, 59);
            this.dataGridViewRules.MultiSelect = false;
            this.dataGridViewRules.Name = "dataGridViewRules";
            this.dataGridViewRules.ReadOnly = true;
            this.dataGridViewRules.RowHeadersVisible = false;
            this.dataGridViewRules.RowHeadersWidth = 25;
            this.dataGridViewRules.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewRules.Size = new System.Drawing.Size(666, 105);
            this.dataGridViewRules.TabIndex = 6;
            // 
            // ColumnName
            // 
            this.ColumnName.Frozen = true;
            this.ColumnName.HeaderText = "Name";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            this.ColumnName.Width = 60;
            // 
            // ColumnFilter
            // 
            this.ColumnFilter.Frozen = true;
            this.ColumnFilter.HeaderText = "Filter";
            this.ColumnFilter.Name = "ColumnFilter";
            this.ColumnFilter.ReadOnly = true;
            this.ColumnFilter.Width = 200;
            // 
            // ColumnAction
            // 
            this.ColumnAction.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnAction.HeaderText = "Action";
            this.ColumnAction.Name = "ColumnAction";
            this.ColumnAction.ReadOnly = true;
            // 
            // comboBoxType
            // 
            this.comboBoxType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxType.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.comboBoxType.FormattingEnabled = true;
            this.comboBoxType.Items.AddRange(new object[] {
            "application/soap+msbin1",
            "application/soap+xml",
            "application/xml",
            "application/json",
            "text/plain"});
            this.comboBoxType.Location = new System.Drawing.Point(46, 298);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(148, 21);
            this.comboBoxType.TabIndex = 6;
            this.comboBoxType.Text = "application/soap+msbin1";
            // 
            // labelCT
            // 
            this.labelCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelCT.AutoSize = true;
            this.labelCT.Location = new System.Drawing.Point(6, 301);
            this.labelCT.Name = "labelCT";
            this.labelCT.Size = new System.Drawing.Size(34, 13);
            this.labelCT.TabIndex = 7;
            this.labelCT.Text = "Type:";
            // 
            // buttonRental
            // 
            this.buttonRental.Location = new System.Drawing.Point(184, 63);
            this.buttonRental.Name = "buttonRental";
            this.buttonRental.Size = new System.Drawing.Size(60, 23);
            this.buttonRental.TabIndex = 8;
            this.buttonRental.Text = "Create";
            this.buttonRental.UseVisualStyleBackColor = true;
            this.buttonRental.Click += new System.EventHandler(this.buttonRental_Click);
            // 
            // textBoxRental
            // 
            this.textBoxRental.Location = new System.Drawing.Point(65, 64);
            this.textBoxRental.Name = "textBoxRental";
            this.textBoxRental.Size = new System.Drawing.Size(113, 20);
            this.textBoxRental.TabIndex = 9;
            this.textBoxRental.Text = "00:05:00";
            // 
            // labelRental
            // 
            this.labelRental.AutoSize = true;
            this.labelRental.Location = new System.Drawing.Point(15, 68);
            this.labelRental.Name = "labelRental";
            this.labelRental.Size = new System.Drawing.Size(50, 13);
            this.labelRental.TabIndex = 10;
            this.labelRental.Text = "IdleTime:";
            // 
            // groupBoxRental
            // 
            this.groupBoxRental.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxRental.Controls.Add(this.labelRentalName);
            this.groupBoxRental.Controls.Add(this.labelRental);
            this.groupBoxRental.Controls.Add(this.buttonRental);
            this.groupBoxRental.Controls.Add(this.textBoxName);
            this.groupBoxRental.Controls.Add(this.textBoxRental);
            this.groupBoxRental.Enabled = false;
            this.groupBoxRental.Location = new System.Drawing.Point(428, 12);
            this.groupBoxRental.Name = "groupBoxRental";
            this.groupBoxRental.Size = new System.Drawing.Size(252, 102);
            this.groupBoxRental.TabIndex = 11;
            this.groupBoxRental.TabStop = false;
            this.groupBoxRental.Text = "CreateRentalSubscription";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(65, 39);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(179, 20);
            this.textBoxName.TabIndex = 9;
            this.textBoxName.Text = "sbTester.AB00001";
            // 
            // labelRentalName
            // 
            this.labelRentalName.AutoSize = true;
            this.labelRentalName.Location = new System.Drawing.Point(6, 42);
            this.labelRentalName.Name = "labelRentalName";
            this.labelRentalName.Size = new System.Drawing.Size(59, 13);
            this.labelRentalName.TabIndex = 10;
            this.labelRentalName.Text = "PostName:";
            // 
            // SubscriberDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 331);
            this.Controls.Add(this.groupBoxRental);
            this.Controls.Add(this.labelCT);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.groupBoxSubscription);
            this.Controls.Add(this.groupBoxSB);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(700, 400);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(450, 350);
            this.Name = "SubscriberDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SubscriberDialog";
            this.groupBoxSB.ResumeLayout(false);
            this.groupBoxSB.PerformLayout();
            this.groupBoxSubscription.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRules)).EndInit();
            this.groupBoxRental.ResumeLayout(false);
            this.groupBoxRental.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
