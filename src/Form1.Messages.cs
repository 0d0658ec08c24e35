/*
 * Shows received Service Bus messages and serves them from the form's tree. ShowPackage fills the
 * message view and the property grid from a package dictionary. ReceiveMessage stores such a
 * package as the Tag of a "Message" node under the matching consumer node, then raises hb.
 * GetEntities builds an XML answer from one top-level group of the tree. Both tree methods do
 * their work in a lambda passed to InvokeEx, and set a captured local that is read after InvokeEx
 * returns.
 */
using Microsoft.ServiceBus.Messaging;
using Newtonsoft.Json.Linq;
using PropertyGridEx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Web;
using System.Windows.Forms;
using System.Xml.Linq;

namespace WelvaLix.Tools.ServiceBusTester
{
    public partial class Form1 : Form, IExtension<ServiceHostBase>
    {
        /// <summary>
        /// Only a Dictionary&lt;string, object&gt; is shown; null or any other value clears the
        /// view instead.
        /// </summary>
        private void ShowPackage(dynamic package)
        {
            if (package != null && package is Dictionary<string, object>)
            {
                // The dictionary must hold a "Message" key, or the indexer throws before the grid
                // is touched.
                ShowMessage((string)package["Message"]);

                propertyGridBMP.ShowCustomProperties = true;
                // The grid is emptied first so that properties from the previously shown package
                // do not pile up.
                propertyGridBMP.Item.Clear();

                if (package.ContainsKey("BMP") && package["BMP"] != null)
                {
                    propertyGridBMP.Visible = true;
                    buttonParameters.Visible = true;

                    BrokeredMessageProperty2 bmp = package["BMP"] as BrokeredMessageProperty2;
                    // Application properties come first, then the fixed "sys" set; a null value is
                    // shown as an empty string.
                    foreach (var p in bmp.Properties)
                    {
                        propertyGridBMP.Item.Add(
                            new CustomProperty(p.Key, p.Value ?? "", true,
                            "application", "Application specif property", true));
                    }

                    propertyGridBMP.Item.Add(
                       new CustomProperty("Label", bmp.Label ?? "", true, "sys", "The application specific label", true));
                    propertyGridBMP.Item.Add(
                       new CustomProperty("MessageId", bmp.MessageId ?? "", true, "sys", "The identifier of the message", true));
                    propertyGridBMP.Item.Add(
                       new CustomProperty("CorrelationId", bmp.CorrelationId ?? "", true, "sys", "The identifier of the correlation", true));
                    // SequenceNumber and DeliveryCount go in as raw values, while the TimeSpan and
                    // DateTime values below are turned into strings.
                    propertyGridBMP.Item.Add(
                       new CustomProperty("SequenceNumber", bmp.SequenceNumber, true, "sys", "The unique number assigned to a message by the Service Bus", true));
                    propertyGridBMP.Item.Add(
                       new CustomProperty("DeliveryCount", bmp.DeliveryCount, true, "sys", "The number of deliveries that have been made to deliver this message", true));
                    propertyGridBMP.Item.Add(
                       new CustomProperty("SessionId", bmp.SessionId ?? "", true, "sys", "The identifier of the session", true));
                    propertyGridBMP.Item.Add(
                       new CustomProperty("ReplyToSessionId", bmp.ReplyToSessionId ?? "", true, "sys", "The session identifier to reply to", true));
                    propertyGridBMP.Item.Add(
                           new CustomProperty("TimeToLive", bmp.TimeToLive.ToString(), true, "sys", "The message’s time to live value. This is the duration after which the message expires, starting from when the message is sent to the Service Bus." +
                         "Messages older than their TimeToLive value will expire and no longer be retained in the message store. Subscribers will be unable to receive expired messages.", true));
                    propertyGridBMP.Item.Add(
                       new CustomProperty("ScheduledEnqueueTimeUtc", bmp.ScheduledEnqueueTimeUtc.ToString(), true, "sys", "The date and time in UTC at which the message will be enqueued", true));
                    propertyGridBMP.Item.Add(
                       new CustomProperty("EnqueuedTimeUtc", bmp.EnqueuedTimeUtc.ToString(), true, "sys", "The date and time of the sent time in UTC", true));
                    propertyGridBMP.Item.Add(
                       new CustomProperty("ExpiresAtUtc", bmp.ExpiresAtUtc.ToString(), true, "sys", "The date and time in UTC at which the message is set to expire", true));
                    propertyGridBMP.Item.Add(
                       new CustomProperty("ContentType", bmp.ContentType ?? "", true, "sys", "The type of the content", true));
                    propertyGridBMP.Item.Add(
                       new CustomProperty("ReplyTo", bmp.ReplyTo ?? "", true, "sys", "The address of the queue to reply to", true));
                    propertyGridBMP.Item.Add(
                       new CustomProperty("To", bmp.To ?? "", true, "sys", "The send to address", true));
                }
                else
                {
                    // Without a BMP entry the grid and its button are hidden, but the grid still
                    // gets two placeholder entries.
                    propertyGridBMP.Visible = false;
                    buttonParameters.Visible = false;

                    propertyGridBMP.Item.Add(
                            new CustomProperty("dummy", "0", false,
                            "application", "Application specif property", true));
                    propertyGridBMP.Item.Add(
                        new CustomProperty("MessageId", "0", true,
                        "sys", "The identifier of the message", true));
                }
            }
            else
            {
                // For a non-dictionary package the grid's visibility is left as it was; only its
                // text and items are cleared.
                ShowMessage(string.Empty);
                propertyGridBMP.Item.Clear();
            }

            // Refresh runs on every path, so the grid always reflects the Item changes made above.
            propertyGridBMP.Refresh();
        }

        /// <summary>
        /// Adds a received message under the consumer node whose HostName it names; the host of
        /// another window is not found here. The first message fills the empty "Message" child.
        /// </summary>
        public void ReceiveMessage(string hostName, string body, BrokeredMessageProperty2 bmp)
        {
            bool added = false;
            this.InvokeEx(() =>
            {
                // Receivers are searched before subscribers, and the first node whose tag has this
                // HostName wins; with no ReceiversNode nothing matches.
                TreeNode consumerNode = ReceiversNode == null ? null : ReceiversNode.Nodes.Cast<TreeNode>().Concat(SubscribersNode.Nodes.Cast<TreeNode>())
                    .FirstOrDefault(n => (n.Tag as ConsumerConfigData).HostName == hostName);
                if (consumerNode == null)
                    return;
                // A child with a null Tag is an empty message slot. Once filled it no longer
                // matches, so each later message adds a new "Message" node.
                TreeNode messageNode = consumerNode.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Tag == null);
                if (messageNode == null)
                    consumerNode.Nodes.Add(messageNode = new TreeNode("Message") { Name = "Message", ImageIndex = 13, SelectedImageIndex = 14 });
                messageNode.Tag = CreatePackage(body, bmp);
                added = true;
            });
            // hb is raised only when a consumer node was found, and only after InvokeEx has
            // returned.
            if (added)
                this.hb(this, new EventArgs());
        }

        /// <summary>
        /// The REST answer for a group: one element per entity in tree order, with its address and
        /// its message (providers) or its received messages (consumers). Null for another name.
        /// </summary>
        public XElement GetEntities(string entities)
        {
            XElement answer = null;
            this.InvokeEx(() =>
            {
                // Groups are matched by Name, and the empty name is excluded, so an empty argument
                // yields null.
                TreeNode group = ServiceBusNode.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Name == entities && n.Name.Length > 0);
                if (group == null)
                    return;
                // Each element is named after the child's Name up to the first '/', so a Name of
                // "queue/orders" gives a <queue> element. A provider contributes the message built
                // from its own tag. Any other node contributes one message per child with a Tag,
                // which are the filled message slots.
                answer = new XElement(entities, group.Nodes.Cast<TreeNode>().Select(n => new XElement(n.Name.Split('/')[0],
                    new XAttribute("name", n.Text),
                    TagHelper.EntityAddress(n.Tag),
                    n.Tag is ProviderConfigData
                        ? (object)TagHelper.CreateBrokerMessage(n.Tag)
                        : n.Nodes.Cast<TreeNode>().Where(m => m.Tag != null).Select(m => TagHelper.CreateBrokerMessage(m.Tag)).ToList())));
            });
            // Null when no group matched or InvokeEx did not run the lambda before returning.
            return answer;
        }
    }
}
