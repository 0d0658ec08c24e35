using System.Reflection;
using System.Windows.Forms;

namespace WelvaLix.Tools.ServiceBusTester
{
    /// <summary>Help → About: the product name and version from the assembly's attributes.</summary>
    public class ServiceBusTesterAboutBox : Form
    {
        public ServiceBusTesterAboutBox()
        {
            var assembly = Assembly.GetExecutingAssembly();
            string product = assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
            var labelProduct = new Label { Text = string.Format("{0}\r\nVersion {1}", product, assembly.GetName().Version), Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(260, 40) };
            // Setting DialogResult on the button closes the dialog with OK, with no click handler.
            var buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(197, 60) };
            Controls.Add(labelProduct);
            Controls.Add(buttonOK);
            // Enter presses OK.
            AcceptButton = buttonOK;
            ClientSize = new System.Drawing.Size(284, 95);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // CenterParent takes effect when the box is shown with ShowDialog over its owner.
            StartPosition = FormStartPosition.CenterParent;
            Text = "About " + product;
        }
    }
}
