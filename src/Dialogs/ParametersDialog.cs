/*
 * Lists the given dictionary's entries as name and value text, keeping each original value in its
 * row's Tag. On OK the grid is first turned into a new dictionary. Only when that succeeds is the
 * caller's own dictionary cleared and refilled, so the caller sees the edit in the same object it
 * passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WelvaLix.Tools.ServiceBusTester.Dialogs
{
    /// <summary>
    /// Adds, edits and removes the application properties of a message. The dictionary is changed
    /// only on OK; a value left as it was keeps its type, an edited one becomes text.
    /// </summary>
    public class ParametersDialog : Form
    {
        readonly Dictionary<string, object> parameters;

        public ParametersDialog(Dictionary<string, object> parameters)
        {
            InitializeComponent();
            this.parameters = parameters;
            foreach (var parameter in parameters)
            {
                int row = this.dataGridViewParameters.Rows.Add(parameter.Key, Convert.ToString(parameter.Value));
                // The Tag lets OK keep the original object while its text is unchanged: an int 5
                // shown as "5" stays int 5, while editing it to "6" stores the string "6".
                this.dataGridViewParameters.Rows[row].Tag = parameter.Value;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                var rows = this.dataGridViewParameters.Rows.Cast<DataGridViewRow>()
                    .Where(r => !r.IsNewRow && !string.IsNullOrWhiteSpace(r.Cells[0].Value as string)).ToList();
                var edited = new Dictionary<string, object>();
                foreach (var row in rows)
                {
                    string value = row.Cells[1].Value as string ?? "";
                    // Add throws on a repeated name, and the dialog stays open to mend it.
                    edited.Add(((string)row.Cells[0].Value).Trim(), row.Tag != null && Convert.ToString(row.Tag) == value ? row.Tag : value);
                }
                // Reached only after every row was added, so a repeated name leaves the caller's
                // dictionary as it was.
                parameters.Clear();
                foreach (var parameter in edited)
                    parameters.Add(parameter.Key, parameter.Value);
                // The OK button has no DialogResult of its own, so setting it here is what closes
                // the dialog; after an error the dialog stays open.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.InnerMessage(), "Parameters", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #region Windows Form Designer generated code
        private System.Windows.Forms.DataGridView dataGridViewParameters;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        private void InitializeComponent()
        {
            this.dataGridViewParameters = new System.Windows.Forms.DataGridView();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            // 
            // dataGridViewParameters
            // 
            this.dataGridViewParameters.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dataGridViewParameters.AllowUserToAddRows = true;
            this.dataGridViewParameters.AllowUserToDeleteRows = true;
            this.dataGridViewParameters.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewParameters.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewParameters.Columns.Add("ColumnName", "Name");
            this.dataGridViewParameters.Columns.Add("ColumnValue", "Value");
            this.dataGridViewParameters.Location = new System.Drawing.Point(12, 12);
            this.dataGridViewParameters.Size = new System.Drawing.Size(360, 200);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonOK.Location = new System.Drawing.Point(240, 220);
            this.buttonOK.Size = new System.Drawing.Size(63, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(309, 220);
            this.buttonCancel.Size = new System.Drawing.Size(63, 23);
            this.buttonCancel.Text = "Cancel";
            // 
            // ParametersDialog
            // 
            this.ClientSize = new System.Drawing.Size(384, 253);
            this.Controls.Add(this.dataGridViewParameters);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.CancelButton = this.buttonCancel;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Parameters";
        }
        #endregion
    }
}
