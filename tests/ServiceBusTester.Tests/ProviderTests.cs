/*
 * Drives publisher and sender nodes of the main window. A test adds a provider node, edits its
 * body and label with form.Edit, stores them with the update handler and fires it, then looks for
 * the message under a consumer node or reads it from the queue with Ui.Receive. The node's
 * ProviderConfigData holds in its Tag a package dictionary with the body under "Message" and the
 * properties under "BMP", read through Package. Other tests cover a wrong secret, removing and
 * clearing providers, saving the body to a file, pasting a JSON package and copying the address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.ServiceBus.Messaging;
using Newtonsoft.Json;
using WelvaLix.Tools.ServiceBusTester;
using Xunit;

namespace ServiceBusTester.Tests
{
    /// <summary>Publishers and senders: add, edit, parameters, fire, update, remove, clear, message file and clipboard.</summary>
    public class ProviderTests : WindowTests
    {
        static Dictionary<string, object> Package(TreeNode node)
        {
            // The cast throws if the node's Tag is not a ProviderConfigData or its Tag is not the
            // package dictionary.
            return (Dictionary<string, object>)((ProviderConfigData)node.Tag).Tag;
        }

        [Fact]
        public void AddPublisher_EditAndParameters_FireReachesTheSubscriber()
        {
            using (var form = Ui.Window())
            {
                var subscriber = form.AddConsumer(subscriber: true);
                var node = form.AddProvider(publisher: true);
                var config = (ProviderConfigData)node.Tag;
                Assert.StartsWith("Publisher/", node.Name);
                Assert.Equal(4, node.ImageIndex);
                Assert.Equal("Publishers", config.Type);
                Assert.EndsWith("Publisher", config.NodeType);
                Assert.EndsWith("/worker", config.EntityAddress);
                Assert.Equal("owner", config.IssuerName);
                Assert.Equal("/worker", config.DisplayName);
                Assert.IsType<BrokeredMessageProperty>(Package(node)["BMP"]);
                var grid = form.Get<PropertyGridEx.PropertyGridEx>("propertyGridBMP");
                // For a provider, ContentType can be edited in the grid, unlike the read-only
                // properties of a received message.
                Assert.Contains(grid.Item.Cast<PropertyGridEx.CustomProperty>(), p => p.Name == "ContentType" && !p.ReadOnly);

                string label = Guid.NewGuid().ToString();
                form.Edit("<Image>edited</Image>", "Label", label);
                // The update comes before the parameters dialog, so the edited body and label are
                // stored first.
                form.Call("toolStripMenuItemUpdatePublisher_Click");
                using (Ui.Answer("ParametersDialog", d => true, d =>
                {
                    var rows = d.Control<DataGridView>("dataGridViewParameters");
                    rows.Rows.Add("Kind", "image");
                    // The size is typed as the string "7" and arrives as "7", so parameters are
                    // sent as the text entered.
                    rows.Rows.Add("Size", "7");
                    d.Control<Button>("buttonOK").PerformClick();
                }))
                    form.Call("buttonParameters_Click");
                // Parameters added in the dialog show in the grid under the "application"
                // category.
                Assert.Contains(grid.Item.Cast<PropertyGridEx.CustomProperty>(), p => p.Name == "Kind" && p.Category == "application");

                form.Call("toolStripMenuItemFirePublisher_Click");
                var message = Ui.Arrived(subscriber, label);
                // The body is trimmed before the compare, as the text that arrives may carry
                // surrounding whitespace.
                Assert.Equal("<Image>edited</Image>", ((string)((Dictionary<string, object>)message.Tag)["Message"]).Trim());
                Assert.Equal("7", ((BrokeredMessageProperty2)((Dictionary<string, object>)message.Tag)["BMP"]).Properties["Size"]);
            }
        }

        [Fact]
        public void AddSender_UpdateKeepsTheEdits_AndSendReachesTheReceiver()
        {
            using (var form = Ui.Window())
            {
                var receiver = form.AddConsumer(subscriber: false);
                var node = form.AddProvider(publisher: false);
                Assert.StartsWith("Sender/", node.Name);
                Assert.Equal("Senders", ((ProviderConfigData)node.Tag).Type);
                form.Select(node);

                string label = Guid.NewGuid().ToString();
                form.Edit("<Query>updated</Query>", "Label", label);
                form.Call("toolStripMenuItemUpdatePublisher_Click");
                // The update copied the pane's text and the edited label into the node's package.
                Assert.Equal("<Query>updated</Query>", Package(node)["Message"]);
                Assert.Equal(label, ((BrokeredMessageProperty)Package(node)["BMP"]).Label);

                form.Call("toolStripMenuItemFireSender_Click");
                Assert.NotNull(Ui.Arrived(receiver, label));
            }
        }

        [Fact]
        public void Send_AnXsltBody_SendsTheResultWithThePropertiesThatItSet()
        {
            const string stylesheet = @"<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform"" xmlns:msxsl=""urn:schemas-microsoft-com:xslt"" xmlns:sb=""urn:welvalix.sb/tester/2014/09"" exclude-result-prefixes=""msxsl sb"">
  <xsl:variable name=""meta""><meta><application><Stage>transformed</Stage></application><sys><Label>LABEL</Label></sys></meta></xsl:variable>
  <xsl:template match=""/"">
    <xsl:value-of select=""sb:Set(msxsl:node-set($meta)/meta)"" />
    <Result>Zoë <xsl:value-of select=""sb:ThisEndpoint()"" /></Result>
  </xsl:template>
</xsl:stylesheet>";
            using (var form = Ui.Window())
            {
                var node = form.AddProvider(publisher: false);
                string label = Guid.NewGuid().ToString();
                // LABEL is replaced with the GUID, so the stylesheet sets the label the message is
                // found by; the label edited into the grid is overridden.
                form.Edit(stylesheet.Replace("LABEL", label), "Label", "replaced by the stylesheet");
                form.Call("toolStripMenuItemFireSender_Click");

                // The message is read straight from the "search" queue, without a receiver node.
                var message = Ui.Receive(null, "search", label);
                Assert.NotNull(message);
                // The sent body is the transform's result, with sb:ThisEndpoint giving the
                // sender's entity address; the non-ASCII "Zoë" must come through unchanged.
                Assert.Contains("<Result>Zoë " + ((ProviderConfigData)node.Tag).EntityAddress + "</Result>", message.GetBody<string>());
                Assert.Equal("transformed", message.Properties["Stage"]);
                // The label the stylesheet set applies only to the sent message; the node's stored
                // package keeps the edited one.
                Assert.Equal("replaced by the stylesheet", ((BrokeredMessageProperty)Package(node)["BMP"]).Label);
            }
        }

        [Fact]
        public void Fire_WithAWrongSecret_ShowsTheErrorAndSendsNothing()
        {
            using (var form = Ui.Window())
            {
                var node = form.AddProvider(publisher: false);
                string label = Guid.NewGuid().ToString();
                form.Edit("<Query />", "Label", label);
                // The wrong secret is seeded after the node was added, so only the send uses it.
                form.Get<ServiceBusTesterSettings>("Settings").ServiceBusNamespaces = Ui.Seed("wrong");
                var texts = new List<string>();
                using (Ui.AnswerMessageBoxes(DialogResult.OK, texts))
                {
                    form.Call("toolStripMenuItemFireSender_Click");
                    // texts is locked while read because the message box answer may add to it at
                    // the same time.
                    Ui.Pump(() => { lock (texts) return texts.Any(t => t.Contains("wrong issuer name or secret")); });
                }
                // Nothing with this label reached the queue.
                Assert.Null(Ui.Receive(null, "search", label));
            }
        }

        [Fact]
        public void RemoveAndClear_DropTheProviders()
        {
            using (var form = Ui.Window())
            {
                var publisher = form.AddProvider(publisher: true);
                // No node is selected before this call; the publisher just added is gone
                // afterwards.
                form.Call("toolStripMenuItemRemovePublisher_Click");
                Assert.Empty(form.Node("Publishers").Nodes);

                form.AddProvider(publisher: false);
                form.AddProvider(publisher: false);
                form.Select(form.Node("Senders"));
                var texts = new List<string>();
                using (Ui.AnswerMessageBoxes(DialogResult.Yes, texts))
                    form.Call("toolStripMenuItemClearAllSenderMessages_Click");
                Assert.Empty(form.Node("Senders").Nodes);
            }
        }

        [Fact]
        public void MessageSavePasteAndCopyAddress()
        {
            using (var form = Ui.Window())
            {
                var node = form.AddProvider(publisher: true);
                var config = (ProviderConfigData)node.Tag;
                // With a file name already set, the save writes the pane's text to it directly.
                config.FileName = Path.GetTempFileName();
                form.Get<RichTextBox>("richTextBoxMessage").Text = "<Saved />";
                form.Call("saveToolStripMenuItem_Click");
                Assert.Equal("<Saved />", File.ReadAllText(config.FileName));
                File.Delete(config.FileName);

                var copied = new Dictionary<string, object> {
                    { "Message", "<Pasted />" },
                    { "BMP", new BrokeredMessageProperty2 { Label = "pasted", SequenceNumber = 9, Properties = new Dictionary<string, object> { { "Kind", "image" } } } } };
                // The clipboard holds the package as JSON, in the same shape as a node's package,
                // with SequenceNumber 9.
                Clipboard.SetText(JsonConvert.SerializeObject(copied));
                form.Call("pasteToolStripMenuItem_Click");
                Assert.Contains("<Pasted />", form.Get<RichTextBox>("richTextBoxMessage").Text);
                var bmp = (BrokeredMessageProperty)Package(node)["BMP"];
                Assert.Equal("pasted", bmp.Label);
                Assert.Equal("image", bmp.Properties["Kind"]);
                // Label and custom properties are taken over from the pasted package, but
                // SequenceNumber stays 0 rather than 9.
                Assert.Equal(0, bmp.SequenceNumber);

                form.Call("toolStripMenuItemCopyAddress_Click");
                // The copied address is the node's EntityAddress.
                Assert.Equal(config.EntityAddress, Clipboard.GetText());
            }
        }
    }
}
