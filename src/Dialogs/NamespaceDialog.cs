/*
 * Shows the tester's address read-only and lists the namespaces in an editable grid, one row per
 * connection, with namespace, issuer name and secret in columns 0 to 2. OK and Cancel only set the
 * dialog result. The caller reads ServiceBusNamespaces afterwards, and each read rebuilds the
 * connections from the grid rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WelvaLix.Tools.ServiceBusTester.Dialogs
{
    /// <summary>
    /// Adds, edits and removes the namespaces with their issuer name and secret, and shows the
    /// tester's address. The list handed in is not changed; ServiceBusNamespaces is the edited one.
    /// </summary>
    public class NamespaceDialog : Form
    {
        public NamespaceDialog(List<ServiceBusConnection> namespaces, string testerUri)
        {
            InitializeComponent();
            this.textBoxTester.Text = testerUri;
            // A null list starts empty.
            foreach (var connection in namespaces ?? new List<ServiceBusConnection>())
            {
                // Cell order here must match the column order InitializeComponent adds and the
                // cell indices ServiceBusNamespaces reads.
                this.dataGridViewNamespaces.Rows.Add(connection.Namespace, connection.IssuerName, connection.IssuerSecret);
            }
        }

        #region Public properties
        public List<ServiceBusConnection> ServiceBusNamespaces
        {
            // Only the namespace is trimmed; issuer name and secret are taken as typed, and an
            // empty cell gives null. A row whose namespace is "  demo " becomes Namespace "demo".
            get
            {
                // Rows without a namespace name are left out.
                return this.dataGridViewNamespaces.Rows.Cast<DataGridViewRow>()
                    .Where(r => !r.IsNewRow && !string.IsNullOrWhiteSpace(r.Cells[0].Value as string))
                    .Select(r => new ServiceBusConnection
                    {
                        Namespace = ((string)r.Cells[0].Value).Trim(),
                        IssuerName = r.Cells[1].Value as string,
                        IssuerSecret = r.Cells[2].Value as string
                    }).ToList();
            }
        }
        #endregion

        #region Windows Form Designer generated code
        private System.Windows.Forms.Label labelTester;
        private System.Windows.Forms.TextBox textBoxTester;
        private System.Windows.Forms.DataGridView dataGridViewNamespaces;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        private void InitializeComponent()
        {
            this.labelTester = new System.Windows.Forms.Label();
            this.textBoxTester = new System.Windows.Forms.TextBox();
            this.dataGridViewNamespaces = new System.Windows.Forms.DataGridView();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            // 
            // labelTester
            // 
            this.labelTester.AutoSize = true;
            this.labelTester.Location = new System.Drawing.Point(9, 15);
            this.labelTester.Text = "Tester:";
            // 
            // textBoxTester
            // 
            this.textBoxTester.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxTester.Location = new System.Drawing.Point(60, 12);
            this.textBoxTester.ReadOnly = true;
            this.textBoxTester.Size = new System.Drawing.Size(412, 20);
            // 
            // dataGridViewNamespaces
            // 
            this.dataGridViewNamespaces.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dataGridViewNamespaces.AllowUserToAddRows = true;
            this.dataGridViewNamespaces.AllowUserToDeleteRows = true;
            this.dataGridViewNamespaces.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewNamespaces.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewNamespaces.Columns.Add("ColumnNamespace", "Namespace");
            this.dataGridViewNamespaces.Columns.Add("ColumnIssuerName", "IssuerName");
            this.dataGridViewNamespaces.Columns.Add("ColumnIssuerSecret", "IssuerSecret");
            this.dataGridViewNamespaces.Location = new System.Drawing.Point(12, 40);
            this.dataGridViewNamespaces.Size = new System.Drawing.Size(460, 180);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(340, 228);
            this.buttonOK.Size = new System.Drawing.Size(63, 23);
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(409, 228);
            this.buttonCancel.Size = new System.Drawing.Size(63, 23);
            this.buttonCancel.Text = "Cancel";
            // 
            // NamespaceDialog
            // 
            this.ClientSize = new System.Drawing.Size(484, 261);
            this.Controls.Add(this.labelTester);
            this.Controls.Add(this.textBoxTester);
            this.Controls.Add(this.dataGridViewNamespaces);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Service Bus Namespaces";
        }
        #endregion
    }
}
