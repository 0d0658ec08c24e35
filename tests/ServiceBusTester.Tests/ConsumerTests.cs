/*
 * Drives the main window through consumer scenarios against the namespace that Ui sets up. Each
 * window test opens a form with Ui.Window, adds a subscriber or receiver node, sends messages with
 * Ui.Send and waits for them under the node with Ui.Arrived. It then calls the form's private menu
 * handlers by name and checks the tree, the node's ConsumerConfigData tag and the message pane.
 * Message boxes and dialogs that a handler opens are answered by Ui.AnswerMessageBoxes and
 * Ui.Answer, set up in using blocks around that call. Labels are fresh GUIDs, so each test matches
 * only its own messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;
using WelvaLix.Tools.ServiceBusTester;
using Xunit;

namespace ServiceBusTester.Tests
{
    /// <summary>Subscribers and receivers: add, receive, disconnect, reconnect, remove, clear, show subscription.</summary>
    public class ConsumerTests : WindowTests
    {
        [Fact]
        public void AddSubscriber_ReceivesWhatItsRuleAccepts_WithTheBrokersProperties()
        {
            using (var form = Ui.Window())
            {
                // The returned node's Tag holds the ConsumerConfigData checked below, and its Text
                // is the path of the subscription.
                var node = form.AddConsumer(subscriber: true);
                var config = (ConsumerConfigData)node.Tag;
                Assert.Equal("/worker/Subscriptions/image12", node.Text);
                Assert.Equal(3, node.ImageIndex);
                Assert.StartsWith("Subscriber/", node.Name);
                Assert.Equal("Subscribers", config.Type);
                Assert.EndsWith("Subscriber", config.NodeType);
                Assert.Equal("owner", config.IssuerName);
                // The subscription in the node text must equal the one in the settings' defaults,
                // so changing those defaults moves both assertions.
                Assert.Equal("image12", form.Get<ServiceBusTesterSettings>("Settings").ServiceBusDefaults.Subscription);

                string label = Guid.NewGuid().ToString();
                // Both sends share the GUID label as a base and differ only in Kind and body, so
                // the rule alone decides which one arrives.
                Ui.Send("worker", true, "<Image>small</Image>", new Dictionary<string, object> { { "Kind", "image" }, { "Size", 5 } }, label);
                Ui.Send("worker", true, "<Text />", new Dictionary<string, object> { { "Kind", "text" }, { "Size", 5 } }, label + "-rejected");

                var message = Ui.Arrived(node, label);
                Assert.Equal(13, message.ImageIndex);
                Assert.Equal(14, message.SelectedImageIndex);
                // A message node's Tag is a dictionary: the body text under "Message" and a
                // BrokeredMessageProperty2 under "BMP".
                var package = (Dictionary<string, object>)message.Tag;
                Assert.Equal("<Image>small</Image>", package["Message"]);
                var bmp = (BrokeredMessageProperty2)package["BMP"];
                Assert.True(bmp.SequenceNumber > 0);
                // A DeliveryCount of 1 shows this is the first delivery, not a redelivery after an
                // abandon.
                Assert.Equal(1, bmp.DeliveryCount);
                // An enqueue time within the last minute ties the message to this send rather than
                // to an earlier run.
                Assert.True(bmp.EnqueuedTimeUtc > DateTime.UtcNow.AddMinutes(-1));
                Assert.False(string.IsNullOrEmpty(bmp.MessageId));
                Assert.Equal("image", bmp.Properties["Kind"]);
                // Null here shows the subscription's rule kept the "text" message out, while the
                // "image" one above got through.
                Assert.Null(Ui.Arrived(node, label + "-rejected", 2));
            }
        }

        [Fact]
        public void AddReceiver_ReceivesFromTheQueue_AndDisconnectStopsUntilReconnect()
        {
            using (var form = Ui.Window())
            {
                var node = form.AddConsumer(subscriber: false);
                var config = (ConsumerConfigData)node.Tag;
                Assert.Equal("Receivers", config.Type);
                Assert.EndsWith("Receiver", config.NodeType);
                // For a receiver the topic and subscription addresses are equal, since it reads a
                // queue directly.
                Assert.Equal(config.TopicAddress, config.SubscriptionAddress);
                Assert.Equal("/search", node.Text);

                string label = Guid.NewGuid().ToString();
                Ui.Send("search", false, "<Query>first</Query>", new Dictionary<string, object>(), label);
                // This first arrival proves the receiver is live, so the later miss can only come
                // from the disconnect.
                Assert.NotNull(Ui.Arrived(node, label));

                form.Select(node);
                form.Call("toolStripMenuItemDisconnectReceiver_Click");
                // The disconnect is awaited by pumping until the node's image index changes,
                // before IsConnected is checked.
                Ui.Pump(() => node.ImageIndex == 15);
                Assert.False(config.IsConnected);
                Ui.Send("search", false, "<Query>second</Query>", new Dictionary<string, object>(), label + "-2");
                // The second message goes into the queue while nothing reads it, so it must not
                // show under the node.
                Assert.Null(Ui.Arrived(node, label + "-2", 2));

                form.Call("toolStripMenuItemReconnectReceiver_Click");
                // The message sent while disconnected arrives after the reconnect, so the queue
                // kept it.
                Assert.NotNull(Ui.Arrived(node, label + "-2"));
            }
        }

        [Fact]
        public void ClearRemoveAndShowSubscription_OnASubscriber()
        {
            using (var form = Ui.Window())
            {
                var node = form.AddConsumer(subscriber: true);
                string label = Guid.NewGuid().ToString();
                Ui.Send("worker", true, "<Image />", new Dictionary<string, object> { { "Kind", "image" }, { "Size", 1 } }, label);
                // Waiting for the arrival makes sure the node has a child before the clear
                // handlers run.
                Ui.Arrived(node, label);

                form.Select(node);
                form.Call("toolStripMenuItemShowSubscription_Click");
                var pane = form.Get<RichTextBox>("richTextBoxMessage");
                // The pane is filled asynchronously, so the test pumps until the subscription name
                // shows before checking the TopicPath element.
                Ui.Pump(() => pane.Text.Contains("image12"));
                Assert.Contains("<TopicPath>worker</TopicPath>", pane.Text);

                var texts = new List<string>();
                using (Ui.AnswerMessageBoxes(DialogResult.Yes, texts))
                    form.Call("toolStripMenuItemClearAllSubscriberMessages_Click");
                Assert.Empty(node.Nodes);
                // Clearing a subscriber's messages also empties the message pane.
                Assert.DoesNotContain("image12", pane.Text);

                Ui.Send("worker", true, "<Image />", new Dictionary<string, object> { { "Kind", "image" }, { "Size", 1 } }, label + "-2");
                Ui.Arrived(node, label + "-2");
                // Clearing from the Subscribers folder drops the messages but keeps the subscriber
                // node itself, as the Single assertion shows.
                form.Select(form.Node("Subscribers"));
                using (Ui.AnswerMessageBoxes(DialogResult.Yes, texts))
                    form.Call("toolStripMenuItemClearAllSubscribers_Click");
                Assert.Empty(node.Nodes);
                Assert.Single(form.Node("Subscribers").Nodes);

                form.Select(node);
                // No message box answer is set up around this call, and the subscriber node is
                // gone afterwards.
                form.Call("toolStripMenuItemRemoveSubscriber_Click");
                Assert.Empty(form.Node("Subscribers").Nodes);
            }
        }

        [Fact]
        public void MessageNode_ShowsCopiesAndRemovesTheMessage()
        {
            using (var form = Ui.Window())
            {
                var node = form.AddConsumer(subscriber: false);
                string label = Guid.NewGuid().ToString();
                // "Tenant" is a custom property, so the grid check below can tell custom
                // properties from system ones.
                Ui.Send("search", false, "<Query>copy me</Query>", new Dictionary<string, object> { { "Tenant", "north" } }, label);
                var message = Ui.Arrived(node, label);

                form.Select(message);
                Ui.Pump(() => form.Get<RichTextBox>("richTextBoxMessage").Text.Contains("copy me"));
                var grid = form.Get<PropertyGridEx.PropertyGridEx>("propertyGridBMP");
                // A received message's custom properties show in the grid as read-only, next to
                // system ones such as SequenceNumber.
                Assert.Contains(grid.Item.Cast<PropertyGridEx.CustomProperty>(), p => p.Name == "Tenant" && (string)p.Value == "north" && p.ReadOnly);
                Assert.Contains(grid.Item.Cast<PropertyGridEx.CustomProperty>(), p => p.Name == "SequenceNumber");

                form.Call("toolStripMenuItemCopyMessage_Click");
                // The copied text carries both the body and the label.
                Assert.Contains("copy me", Clipboard.GetText());
                Assert.Contains(label, Clipboard.GetText());

                form.Call("toolStripMenuItemRemoveMessage_Click");
                Assert.DoesNotContain(message, node.Nodes.Cast<TreeNode>());
            }
        }

        [Fact]
        public void AddSubscriber_ListsARuleWithACorrelationFilter()
        {
            // A fresh name keeps this subscription apart from those of other runs.
            string name = "correlated-" + Guid.NewGuid().ToString("N");
            const string root = "sb://samplens2011.servicebus.localhost";
            var credentials = TokenProvider.CreateSharedSecretTokenProvider("owner", Ui.Secret);
            new NamespaceManager(root, credentials).CreateSubscription(new SubscriptionDescription("worker", name));
            var client = MessagingFactory.Create(root, credentials).CreateSubscriptionClient("worker", name);
            // Removing "$Default" leaves "byOrder" as the only rule, so Rows[0] of the dialog's
            // grid can only be it.
            client.RemoveRule("$Default");
            client.AddRule(new RuleDescription("byOrder", new CorrelationFilter("order-1")));
            using (var form = Ui.Window())
            {
                form.Select(form.Node("Subscribers"));
                var rules = new List<string>();
                Func<Form, ComboBox> subscriptions = d => d.Control<ComboBox>("comboBoxSubscription");
                // The dialog counts as loaded once the combo box's Tag is a Subscription with this
                // name.
                Func<Form, bool> loaded = d => subscriptions(d).Tag is Subscription && ((Subscription)subscriptions(d).Tag).SubscriptionDescription.Name == name;
                // Two answers run in turn: the first selects the new subscription once the combo
                // box lists it, the second waits for its details, records the first rule row and
                // cancels.
                using (Ui.Answer("SubscriberDialog", d => d.Control<Button>("buttonOK").Enabled && subscriptions(d).Items.Contains(name), d => subscriptions(d).SelectedItem = name))
                using (Ui.Answer("SubscriberDialog", d => d.Control<Button>("buttonOK").Enabled && loaded(d), d =>
                {
                    var row = d.Control<DataGridView>("dataGridViewRules").Rows[0];
                    rules.Add(row.Cells[0].Value + "|" + row.Cells[1].Value);
                    d.Control<Button>("buttonCancel").PerformClick();
                }))
                    form.Call("toolStripMenuItemAddSubscriber_Click");
                // A correlation filter leaves the second cell empty, so the row is recorded as
                // "byOrder|".
                Assert.Equal(new[] { "byOrder|" }, rules);
            }
        }

        [Fact]
        public void AddWithAWrongSecret_ShowsTheErrorAndConnectsNothing()
        {
            using (var form = Ui.Window(secret: "wrong"))
            {
                var texts = new List<string>();
                form.Select(form.Node("Subscribers"));
                // The dialog is cancelled only after an error box has been answered; texts is
                // locked because the box answer and this check may touch the list at the same
                // time.
                using (Ui.AnswerMessageBoxes(DialogResult.OK, texts))
                using (Ui.Answer("SubscriberDialog", d => { lock (texts) return texts.Count > 0; }, d => d.Control<Button>("buttonCancel").PerformClick()))
                    form.Call("toolStripMenuItemAddSubscriber_Click");
                Assert.Contains(texts, t => t.Contains("wrong issuer name or secret"));
                // After the failed connect no subscriber node is left under the folder.
                Assert.Empty(form.Node("Subscribers").Nodes);
            }
        }

        [Fact]
        public void HostServices_ClosingANameNeverOpened_IsNoError()
        {
            // Close on a name that was never opened must return without an exception, while Open
            // on a name that was never added must throw.
            HostServices.Current.Close("never-opened");
            Assert.Throws<InvalidOperationException>(() => HostServices.Current.Open("never-added"));
        }
    }
}
