/*
 * Tests drive the tester's main window end to end. One test starts the program through its own
 * Main and checks that it listens on the first free port from 10100 and shows that port in the
 * title. Others check that connecting through the namespace dialog fills the settings and the
 * tree, and that the about box shows the product and version. Dialogs are answered as they open,
 * private handlers are called by name, and the message loop is pumped while the tests wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using WelvaLix.Tools.ServiceBusTester;
using Xunit;

namespace ServiceBusTester.Tests
{
    public class StartTests : WindowTests
    {
        [Fact]
        public void Start_OpensTheRestEndpointOnTheNextFreePort_AndTitlesTheWindow()
        {
            // Hold the first port of the range so that the program moves on.
            TcpListener holder = null;
            // The port is held only when nothing already listens on it. Otherwise holder stays
            // null and the finally block has nothing to stop.
            if (!IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(p => p.Port == 10100))
            {
                holder = new TcpListener(IPAddress.Loopback, 10100);
                holder.Start();
            }
            try
            {
                var taken = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Select(p => p.Port).ToList();
                // The port list is read again after holding. The expected port is the first of
                // 10100–10109 not listening, e.g. 10101 when only 10100 is taken. First throws if
                // all ten are taken.
                int port = Enumerable.Range(10100, 10).First(p => !taken.Contains(p));
                Program.Run(form =>
                {
                    // The title is read on the program's own thread, where the form was created.
                    Assert.Equal(string.Format("[{0}] Service Bus Tester", port), Program.OnWindow(form, () => form.Text));
                    using (var client = new WebClient())
                    {
                        // WebException has a Response only when the server replied, so an error
                        // status still proves the endpoint is open, unlike a refused connection.
                        var error = Assert.Throws<WebException>(() => client.DownloadString(string.Format("http://localhost:{0}/sb/Nothing", port)));
                        Assert.NotNull(error.Response);
                    }
                });
            }
            finally
            {
                if (holder != null) holder.Stop();
            }
        }

        [Fact]
        public void Connect_StoresTheNamespacesAndShowsTheCategoryNodes()
        {
            using (var form = new Form1 { Tag = new Uri("http://localhost:10100/sb") })
            {
                form.Show();
                Ui.Pump(() => form.IsHandleCreated);
                // The category nodes are cleared first, so the later NotNull checks show that
                // Connect recreated them.
                form.Get<TreeView>("treeViewServiceBus").Nodes[0].Nodes.Clear();
                using (Ui.Answer("NamespaceDialog", d => true, d =>
                {
                    var grid = d.Control<DataGridView>("dataGridViewNamespaces");
                    grid.Rows.Clear();
                    // The rows come from Ui.Seed, which is why the namespaces expected below are
                    // the seed's.
                    foreach (var c in Ui.Seed()) grid.Rows.Add(c.Namespace, c.IssuerName, c.IssuerSecret);
                    d.DialogResult = DialogResult.OK;
                }))
                    form.Call("toolStripMenuItemConnect_Click");

                var settings = form.Get<ServiceBusTesterSettings>("Settings");
                Assert.Equal(new[] { "samplens2011", "testns2014" }, settings.ServiceBusNamespaces.Select(n => n.Namespace));
                Assert.Equal("owner", settings.ServiceBusNamespaces[0].IssuerName);
                foreach (var category in new[] { "Receivers", "Senders", "Subscribers", "Publishers" })
                    Assert.NotNull(form.Node(category));
            }
        }

        [Fact]
        public void About_ShowsTheProductAndVersion()
        {
            using (var form = Ui.Window())
            {
                string text = null;
                using (Ui.Answer("ServiceBusTesterAboutBox", d => true, d =>
                {
                    text = string.Join(" ", d.Controls.OfType<Label>().Select(l => l.Text));
                    // Clicking the box's only button closes it. Single throws if there is not
                    // exactly one button.
                    d.Controls.OfType<Button>().Single().PerformClick();
                }))
                    form.Call("aboutToolStripMenuItem_Click");
                Assert.Contains("Service Bus Tester", text);
                Assert.Contains("1.0.0", text);
            }
        }
    }
}
