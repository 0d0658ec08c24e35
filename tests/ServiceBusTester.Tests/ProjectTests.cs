/*
 * Covers project files, the recent-files list and the REST endpoint of the main window. The
 * settings class is reached by reflection: MRU reads the live Default instance, while SavedMRU
 * reads a new instance and so sees only what was saved. The first test saves a tree of four nodes,
 * closes it and loads it again on the window thread, then checks the loaded nodes and connects the
 * subscriber. The REST test starts the program itself, sets up publishers through Program.OnWindow
 * and queries the endpoint with Download, which keeps this thread pumping.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.ServiceBus.Messaging;
using WelvaLix.Tools.ServiceBusTester;
using Xunit;

namespace ServiceBusTester.Tests
{
    /// <summary>Project files, the recent list and the REST endpoint.</summary>
    public class ProjectTests : WindowTests
    {
        /// <summary>
        /// This is the instance the form changes, so it shows entries that have not been saved yet.
        /// </summary>
        static StringCollection MRU
        {
            get
            {
                var settings = typeof(Form1).Assembly.GetType("WelvaLix.Tools.ServiceBusTester.Properties.Settings").GetProperty("Default").GetValue(null);
                return (StringCollection)settings.GetType().GetProperty("MRU").GetValue(settings);
            }
        }

        /// <summary>The recent list as the next start reads it: the saved settings, read afresh.</summary>
        static StringCollection SavedMRU
        {
            get
            {
                // A new settings instance loads its values from storage, so changes made only on
                // Default do not show here.
                var settings = Activator.CreateInstance(typeof(Form1).Assembly.GetType("WelvaLix.Tools.ServiceBusTester.Properties.Settings"));
                return (StringCollection)settings.GetType().GetProperty("MRU").GetValue(settings);
            }
        }

        [Fact]
        public void SaveCloseAndOpen_RebuildTheTree_AndALoadedSubscriberConnects()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            using (var form = Ui.Window())
            {
                form.AddConsumer(subscriber: true);
                form.AddConsumer(subscriber: false);
                var publisher = form.AddProvider(publisher: true);
                // Body and label are edited and then stored by the update handler; the rename
                // changes only the node text. The loaded node must bring back both "saved label"
                // and "renamed".
                form.Edit("<Order />", "Label", "saved label");
                form.Call("toolStripMenuItemUpdatePublisher_Click");
                publisher.Text = "renamed";
                form.AddProvider(publisher: false);

                // SavePackage is called with the path directly, so no save dialog opens.
                form.Call("SavePackage", file);
                Func<int> count = () => new[] { "Receivers", "Senders", "Subscribers", "Publishers" }.Sum(c => form.Node(c).Nodes.Count);
                // Open offers a save; No and then Cancel in the file dialog keep what is loaded.
                var texts = new List<string>();
                using (Ui.AnswerMessageBoxes(DialogResult.No, texts))
                using (Ui.Answer("DialogForm", d => true, d => d.DialogResult = DialogResult.Cancel))
                    form.Call("openToolStripMenuItemFile_Click");
                Ui.Pump(null, 2);
                // All four nodes are still there, so the declined save and the cancelled dialog
                // left the tree as it was.
                Assert.Equal(4, count());

                using (Ui.AnswerMessageBoxes(DialogResult.Yes, texts))
                    form.Call("closeToolStripMenuItemFile_Click");
                Ui.Pump(() => count() == 0);

                // Mono checks cross-thread calls only when asked to; the loaded nodes join the tree on its thread.
                var errors = new List<string>();
                Control.CheckForIllegalCrossThreadCalls = true;
                try
                {
                    using (Ui.AnswerMessageBoxes(DialogResult.OK, errors))
                    {
                        form.Call("OpenWorker", file);
                        // The load counts as done once all four nodes are back and the File menu
                        // is enabled again; any error box ends the wait early.
                        Ui.Pump(() => (count() == 4 && form.Get<ToolStripMenuItem>("fileToolStripMenuItem").Enabled) || errors.Count > 0, 30);
                    }
                }
                finally
                {
                    // The flag is static, so it is reset in finally to keep it from affecting
                    // other tests.
                    Control.CheckForIllegalCrossThreadCalls = false;
                }
                Assert.Empty(errors);
                var subscriber = form.Node("Subscribers").Nodes[0];
                // Hovering the empty "Message" child of a loaded subscriber is no error.
                subscriber.Expand();
                // The point two pixels inside the child's bounds is certain to fall on that node.
                var empty = subscriber.Nodes[0].Bounds;
                form.Call("treeViewServiceBus_MouseMove", form.Get<TreeView>("treeViewServiceBus"), new MouseEventArgs(MouseButtons.None, 0, empty.X + 2, empty.Y + 2, 0));
                Assert.Equal("/worker/Subscriptions/image12", subscriber.Text);
                Assert.Equal("servicebus.windows.net", subscriber.ToolTipText);
                Assert.Equal("/search", form.Node("Receivers").Nodes[0].Text);
                var loaded = form.Node("Publishers").Nodes[0];
                Assert.Equal("renamed", loaded.Text);
                Assert.StartsWith("Publisher/", loaded.Name);
                var package = (Dictionary<string, object>)((ProviderConfigData)loaded.Tag).Tag;
                Assert.Equal("saved label", ((BrokeredMessageProperty)package["BMP"]).Label);
                // The issuer secret is not restored from the file.
                Assert.Null(((ProviderConfigData)loaded.Tag).IssuerSecret);
                // The file just opened heads the recent list.
                Assert.Equal(file, MRU[0]);

                var config = (ConsumerConfigData)subscriber.Tag;
                // HostName stays null until the subscriber connects; the host is closed at the end
                // so it does not outlive the test.
                Assert.Null(config.HostName);
                form.Select(subscriber);
                form.Call("toolStripMenuItemConnectSubscriber_Click");
                Ui.Pump(() => config.IsConnected);
                Assert.Equal("owner", config.IssuerName);
                HostServices.Current.Close(config.HostName);
            }
            // The file is deleted only after the window is disposed.
            File.Delete(file);
        }

        [Fact]
        public void RecentFiles_KeepEightNewestFirst_AndOfferToDropAFileThatIsGone()
        {
            using (var form = Ui.Window())
            {
                string gone = Path.Combine(Path.GetTempPath(), "gone-" + Guid.NewGuid().ToString("N") + ".xml");
                // Nine distinct names are added, suffixes 0 to 8.
                for (int i = 0; i < 9; i++)
                    form.Call("AddToMRU", gone + i);
                // Only eight are kept, newest first: suffixes 8 down to 1, so the first one added,
                // suffix 0, is dropped.
                Assert.Equal(Enumerable.Range(1, 8).Reverse().Select(i => gone + i), SavedMRU.Cast<string>());

                var texts = new List<string>();
                var recent = form.Get<ToolStripMenuItem>("recentFilesToolStripMenuItemFile");
                using (Ui.AnswerMessageBoxes(DialogResult.Yes, texts))
                    recent.DropDownItems[0].PerformClick();
                Assert.Contains(texts, t => t.Contains("remove it from the list"));
                Assert.DoesNotContain(gone + 8, MRU.Cast<string>());
                // Removal also rebuilds the menu: its first item now carries suffix 7 in its Tag.
                Assert.Equal(gone + 7, (string)recent.DropDownItems[0].Tag);
            }
        }

        /// <summary>Asks while this thread keeps pumping, as OnWindow does.</summary>
        static string Download(WebClient client, string url)
        {
            // The download runs asynchronously while Ui.Pump keeps this thread's message loop
            // going, for up to 30.
            var answer = client.DownloadStringTaskAsync(url);
            Ui.Pump(() => answer.IsCompleted, 30);
            // Result wraps a failure in an AggregateException; throwing its inner exception lets
            // callers catch the WebException itself.
            try { return answer.Result; }
            catch (AggregateException e) { throw e.InnerException; }
        }

        [Fact]
        public void Rest_ListsAGroupsEntitiesWithTheirMessages_AndAnswersAnUnknownGroupWithAnError()
        {
            Program.Run(form =>
            {
                // The form's Tag is the endpoint's Uri, whose port builds the URLs below.
                int port = ((Uri)form.Tag).Port;
                // The setup runs on the window's thread: it seeds the namespaces, shows the nodes
                // and adds two publishers.
                Program.OnWindow(form, () =>
                {
                    form.Get<ServiceBusTesterSettings>("Settings").ServiceBusNamespaces = Ui.Seed();
                    form.Call("ShowNodes");
                    form.Call("AddProvider", form.Node("Publishers"), "Publisher", "sb://samplens2011.servicebus.localhost/worker", "sb://samplens2011.servicebus.localhost", "application/xml");
                    form.Call("AddProvider", form.Node("Publishers"), "Publisher", "sb://samplens2011.servicebus.localhost/orders", "sb://samplens2011.servicebus.localhost", "application/xml");
                });
                using (var client = new WebClient())
                {
                    string url = string.Format("http://localhost:{0}/sb/", port);
                    // An unknown group such as "Nothing" is answered with an error status, which
                    // WebClient turns into a WebException.
                    Assert.Throws<WebException>(() => Download(client, url + "Nothing"));
                    var publishers = XElement.Parse(Download(client, url + "Publishers"));
                    // The publishers are listed in the order they were added.
                    Assert.Equal(new[] { "sb://samplens2011.servicebus.localhost/worker", "sb://samplens2011.servicebus.localhost/orders" },
                        publishers.Elements("Publisher").Select(p => (string)p.Attribute("address")));
                    Assert.Equal("application/xml", (string)publishers.Descendants("ContentType").First());
                    // Each publisher's Body carries a Message element.
                    Assert.NotNull(publishers.Descendants("Body").First().Element("Message"));
                }
            });
        }
    }
}
