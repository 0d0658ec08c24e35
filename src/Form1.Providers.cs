/*
 * Shows and edits the message package kept on each publisher or sender node, colours the message
 * pane, and handles the menu commands for those nodes. Each provider node's Tag holds a
 * ProviderConfigData, and that object's Tag holds a package dictionary with a "Message" string and
 * a "BMP" BrokeredMessageProperty. ShowEditablePackage spreads a package over the rich text pane
 * and the property grid, and CreateBrokeredMessageProperty turns the grid back into a property
 * object. Firing a message runs on a thread-pool thread and reads the selected node through
 * InvokeEx. Commands that change the tree or a provider's file end by calling this.hb with the
 * form and empty EventArgs.
 */
using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PropertyGridEx;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing.Design;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Windows.Forms;
using WelvaLix.Tools.ServiceBusTester.Dialogs;

namespace WelvaLix.Tools.ServiceBusTester
{
    public partial class Form1 : Form, IExtension<ServiceHostBase>
    {
        /// <summary>
        /// A null or non-dictionary package clears both the pane and the grid. With bOnlyBMP set,
        /// only the grid is rebuilt and the pane keeps its text. A package without a BMP hides the
        /// grid and its button but still fills the grid with two placeholder items.
        /// </summary>
        private void ShowEditablePackage(dynamic package, bool bOnlyBMP = false)
        {
            if (package != null && package is Dictionary<string, object>)
            {
                if (!bOnlyBMP)
                {
                    // The dictionary indexer throws if the package has no "Message" key, so any
                    // package passed here needs one.
                    ShowMessage((string)package["Message"]);
                }
                propertyGridBMP.ShowCustomProperties = true;
                // The grid is emptied before it is rebuilt, so showing the same package twice does
                // not duplicate its items.
                propertyGridBMP.Item.Clear();
                if (package.ContainsKey("BMP") && package["BMP"] != null)
                {
                    propertyGridBMP.Visible = true;
                    buttonParameters.Visible = true;

                    BrokeredMessageProperty BMP = package["BMP"] as BrokeredMessageProperty;

                    foreach (var property in BMP.Properties)
                    {
                        // Application properties get the "application" category, which
                        // CreateBrokeredMessageProperty uses to put them back into Properties. A
                        // null value shows as an empty string.
                        propertyGridBMP.Item.Add(new CustomProperty(property.Key, (property.Value != null) ? property.Value : "", false, "application", "Application specif property", true));
                    }

                    // Each "sys" item is written back by reflection to the BrokeredMessageProperty
                    // property with the same name, so these item names must match those property
                    // names exactly.
                    propertyGridBMP.Item.Add(new CustomProperty("Label", (BMP.Label != null) ? BMP.Label : "", false, "sys", "The application specific label", true));
                    propertyGridBMP.Item.Add(new CustomProperty("MessageId", (BMP.MessageId != null) ? BMP.MessageId : "", true, "sys", "The identifier of the message", true));
                    propertyGridBMP.Item.Add(new CustomProperty("CorrelationId", (BMP.CorrelationId != null) ? BMP.CorrelationId : "", false, "sys", "The identifier of the correlation", true));
                    propertyGridBMP.Item.Add(new CustomProperty("SessionId", (BMP.SessionId != null) ? BMP.SessionId : "", false, "sys", "The identifier of the session", true));
                    propertyGridBMP.Item.Add(new CustomProperty("ReplyToSessionId", (BMP.ReplyToSessionId != null) ? BMP.ReplyToSessionId : "", false, "sys", "The session identifier to reply to", true));
                    propertyGridBMP.Item.Add(new CustomProperty("TimeToLive", BMP.TimeToLive, false, "sys", "The message’s time to live value. This is the duration after which the message expires, starting from when the message is sent to the Service Bus.Messages older than their TimeToLive value will expire and no longer be retained in the message store. Subscribers will be unable to receive expired messages.", true));
                    // Add returns the new item's index, which is used to attach the date editor to
                    // this item only.
                    int idx = propertyGridBMP.Item.Add(new CustomProperty("ScheduledEnqueueTimeUtc", BMP.ScheduledEnqueueTimeUtc, false, "sys", "The date and time in UTC at which the message will be enqueued", true));
                    propertyGridBMP.Item[idx].CustomEditor = new DateTimeEditor2();
                    // The content type item gets its own type converter through the same index
                    // pattern.
                    idx = propertyGridBMP.Item.Add(new CustomProperty("ContentType", BMP.ContentType, false, "sys", "The type of the content", true));
                    propertyGridBMP.Item[idx].CustomTypeConverter = new ContentTypesConverter();
                    propertyGridBMP.Item.Add(new CustomProperty("ReplyTo", (BMP.ReplyTo != null) ? BMP.ReplyTo : "", false, "sys", "The address of the queue to reply to", true));
                    propertyGridBMP.Item.Add(new CustomProperty("To", (BMP.To != null) ? BMP.To : "", false, "sys", "The send to address", true));
                }
                else
                {
                    propertyGridBMP.Visible = false;
                    buttonParameters.Visible = false;

                    propertyGridBMP.Item.Add(new CustomProperty("dummy", "0", false, "application", "Application specif property", true));
                    propertyGridBMP.Item.Add(new CustomProperty("MessageId", "0", true, "sys", "The identifier of the message", true));
                }
            }
            else
            {
                ShowMessage(string.Empty);
                propertyGridBMP.Item.Clear();
            }

            propertyGridBMP.Refresh();
        }

        /// <summary>
        /// Rebuilds a BrokeredMessageProperty from grid items. "sys" items are set through
        /// reflection by name, "application" items go into Properties, and items in any other
        /// category are ignored. A Label shown as "" because it was null is written back as "", not
        /// null.
        /// </summary>
        private BrokeredMessageProperty CreateBrokeredMessageProperty(CustomPropertyCollection collection)
        {
            var bmp = new BrokeredMessageProperty();
            foreach (CustomProperty property in collection)
            {
                if (property.Category == "sys")
                {
                    bmp.GetType().GetProperty(property.Name).SetValue(bmp, property.Value, null);
                }
                else if (property.Category == "application")
                {
                    bmp.Properties.Add(property.Name, property.Value);
                }
            }

            return bmp;
        }

        private object CustomEventItem_OnClick(object sender, EventArgs e)
        {
            // The sender is the grid's property descriptor, which leads back to the clicked
            // CustomProperty.
            CustomProperty customProp = ((CustomProperty.CustomPropertyDescriptor)sender).CustomProperty;
            MessageBox.Show(string.Format("name={0}, value={1}, type={2}", customProp.Name, customProp.Value, customProp.Type.ToString()));

            // Update grid
            propertyGridBMP.Item.Remove("Label");
            propertyGridBMP.Item.Add(new CustomProperty("abababa", DateTime.Now, false, "application", "Application specific property", true));
            propertyGridBMP.Refresh();

            return "...";
        }

        /// <summary>
        /// Appends text to the box, then rewrites the box's whole RTF so that angle-bracket markup
        /// is coloured. A new colour table defines colour 1 as red, 2 as green and 3 as blue. The
        /// scan below switches colours around each '&lt;' and '&gt;'. A null text leaves the box
        /// untouched.
        /// </summary>
        private void AddColouredText(RichTextBox richTextBox1, String strTextToAdd)
        {
            if (strTextToAdd == null)
                return;

            String strRTF = String.Empty;

            // Each control access is marshalled separately through InvokeEx. The append goes at
            // the end of the existing text.
            this.InvokeEx(() => richTextBox1.SelectionStart = richTextBox1.TextLength);
            this.InvokeEx(() => richTextBox1.SelectionProtected = false);
            this.InvokeEx(() => richTextBox1.AppendText(strTextToAdd));
            // strRTF is filled through the closure, and the rest of the method works on this
            // string copy.
            this.InvokeEx(() => strRTF = richTextBox1.Rtf);

            // When a colour table exists, everything from "colortbl;" through its closing brace is
            // replaced by the three-colour table.
            int nPos = strRTF.IndexOf("colortbl;");
            if (nPos != -1)
            {
                int nPos2 = strRTF.IndexOf('}', nPos);
                // The old table's closing brace goes too, since the new table brings its own.
                strRTF = strRTF.Remove(nPos, nPos2 + 1 - nPos);
                strRTF = strRTF.Insert(nPos, "colortbl ;\\red255\\green0\\blue0;\\red0\\green128\\blue0;\\red0\\green0\\blue255;}");
            }
            else
            {
                // With no table, the new table group is inserted before the first '{' after
                // "\rtf". If there is none, it goes one character before the first '}' after
                // "\rtf".
                int nPos2 = strRTF.IndexOf("\\rtf");
                int nPos3 = strRTF.IndexOf('{', nPos2);
                if (nPos3 == -1)
                    nPos3 = strRTF.IndexOf('}', nPos2) - 1;
                strRTF = strRTF.Insert(nPos3, "{\\colortbl ;\\red128\\green0\\blue0;\\red0\\green128\\blue0;\\red0\\green0\\blue255;}");
            }

            // Each Insert lengthens the string, so i is moved past the inserted codes and the same
            // bracket is not handled twice. For example, "<a>" becomes "\cf3 <\cf1 a\cf3 >\cf0 ":
            // the brackets are blue, the name is red, and the text after the tag returns to the
            // default colour.
            for (int i = 0; i < strRTF.Length; ++i)
            {
                char c = strRTF[i];
                if (c == '<')
                {
                    // For "<!", the green switch goes after the four characters "<!--", so a
                    // comment's text is green.
                    if (strRTF[i + 1] == '!')
                        strRTF = strRTF.Insert(i + 4, @"\cf2 ");
                    else
                        strRTF = strRTF.Insert(i + 1, @"\cf1 ");
                    // After the blue code is inserted before '<', the bracket sits at i+5, and i+6
                    // lands just past it.
                    strRTF = strRTF.Insert(i, @"\cf3 ");
                    i += 6;
                }
                else if (c == '>')
                {
                    strRTF = strRTF.Insert(i + 1, @"\cf0 ");
                    // A '>' after '-' ends a comment, so blue starts two characters earlier and
                    // also covers "--". The jump of 8 clears the five inserted characters and the
                    // three of "-->".
                    if (strRTF[i - 1] == '-')
                    {
                        strRTF = strRTF.Insert(i - 2, @"\cf3 ");
                        i += 8; // 2 + 6
                    }
                    else
                    {
                        strRTF = strRTF.Insert(i, @"\cf3 ");
                        i += 6; // 3 chars + /> or ></
                    }
                }
            }

            this.InvokeEx(() => richTextBox1.Rtf = strRTF);
        }

        public void ShowMessage(string text)
        {
            // The pane shows one message: the new text replaces what AddColouredText would append to.
            this.InvokeEx(() => richTextBoxMessage.Clear());
            // Clearing first and then appending makes this a replace, while ShowText below only
            // adds to the pane.
            workerAddColouredText(richTextBoxMessage, text);
        }

        public void ShowText(string text)
        {
            workerAddColouredText(richTextBoxMessage, text);
        }

        public void workerAddColouredText(RichTextBox rtb, string text)
        {
            AddColouredText(rtb, text);
        }

        private void workerTextBox(TextBox tb, string text)
        {
            this.InvokeEx(() => tb.Text = text);
        }

        private void toolStripMenuItemAddPublisher_Click(object sender, EventArgs e)
        {
            SubscriberDialog dialog = new SubscriberDialog(Settings.ServiceBusNamespaces, Settings.ServiceBusDefaults);
            // A dialog that is already disposed after construction is never shown, and nothing is
            // added.
            if (!dialog.IsDisposed && dialog.ShowDialog() == DialogResult.OK)
            {
                AddProvider(PublishersNode, "Publisher", dialog.TopicAddress, dialog.NamespaceAddress, dialog.SubscriberType);
            }
        }

        private void toolStripMenuItemAddSender_Click(object sender, EventArgs e)
        {
            QueueDialog dialog = new QueueDialog(Settings.ServiceBusNamespaces, Settings.ServiceBusDefaults);
            if (!dialog.IsDisposed && dialog.ShowDialog() == DialogResult.OK)
            {
                AddProvider(SendersNode, "Sender", dialog.QueueAddress, dialog.NamespaceAddress, dialog.SubscriberType);
            }
        }

        /// <summary>
        /// A provider node of the kind "Publisher" or "Sender" under its category node, with an XML
        /// body and new message properties of the chosen content type, selected for editing.
        /// </summary>
        private void AddProvider(TreeNode categoryNode, string kind, string entityAddress, string namespaceAddress, string contentType)
        {
            try
            {
                // The Name "Publisher/<address>" or "Sender/<address>" is what the remove command
                // checks for. new Uri throws for an address that is not absolute, and that error
                // goes to the catch below.
                var config = new ProviderConfigData()
                {
                    Name = kind + "/" + entityAddress,
                    Type = categoryNode.Name,
                    NodeType = kind,
                    DisplayName = new Uri(entityAddress).LocalPath,
                    EntityAddress = entityAddress,
                    NamespaceAddress = namespaceAddress,
                    ContentType = contentType,
                    Tag = CreatePackage("<Message />", new BrokeredMessageProperty() { ContentType = contentType })
                };
                // The namespace settings are applied to the config before the node is created.
                UpdateConfig(namespaceAddress, Settings.ServiceBusNamespaces, config);
                TreeNode node = new TreeNode(config.DisplayName)
                {
                    SelectedImageIndex = -1,
                    Name = config.Name,
                    ImageIndex = 4,
                    Tag = config,
                    ToolTipText = ServiceBusToolTip
                };
                categoryNode.Nodes.Add(node);
                // The new node is selected so that its package is shown for editing right away.
                treeViewServiceBus.SelectedNode = node;
                this.hb(this, new EventArgs());
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.InnerMessage(), "Add " + kind, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>The text of an entity node's tooltip, saved as the project's "ServiceBus" property.</summary>
        private string ServiceBusToolTip
        {
            // Falls back to the public service host when the "servicebus" app setting is absent.
            get { return ConfigurationManager.AppSettings["servicebus"] ?? "servicebus.windows.net"; }
        }

        private void toolStripMenuItemUpdatePublisher_Click(object sender, EventArgs e)
        {
            // BeforeSelect stores the pane and the grid into the provider once the edit flag is set.
            richTextBoxMessage.Tag = true;
            // There are no tree event arguments here, so null is passed.
            treeViewServiceBus_BeforeSelect(sender, null);
        }

        private void toolStripMenuItemFireSender_Click(object sender, EventArgs e)
        {
            toolStripMenuItemFirePublisher_Click(sender, e);
        }

        private void toolStripMenuItemFirePublisher_Click(object sender, EventArgs e)
        {
            // Edits not yet stored are what the user sees, so they are what is sent.
            treeViewServiceBus_BeforeSelect(sender, null);
            // The send runs off the UI thread so that the form stays responsive. UI state is read
            // only through InvokeEx.
            ThreadPool.QueueUserWorkItem((state) =>
            {
                try
                {
                    TreeNode node = null;
                    this.InvokeEx(() => { node = treeViewServiceBus.SelectedNode; });
                    var provider = node.Tag as ProviderConfigData;
                    var package = provider.Tag as Dictionary<string, object>;
                    using (new ProgressNode(this, node, 6, 4))
                    {
                        // The stylesheet's Set writes into a copy, so the stored properties stay as edited.
                        var stored = package["BMP"] as BrokeredMessageProperty;
                        // A node without stored properties sends with new properties carrying only
                        // the provider's content type.
                        var bmp = stored != null ? stored.Copy() : new BrokeredMessageProperty() { ContentType = provider.ContentType };
                        string body = TagHelper.TryToXsltTransform((string)package["Message"], provider.EntityAddress, bmp: bmp);

                        // Credentials are not saved with a project, so they come from the namespaces.
                        UpdateConfig(provider.NamespaceAddress, Settings.ServiceBusNamespaces, provider);
                        var factory = MessagingFactory.Create(provider.NamespaceAddress, ServiceBusHelper.GetTokenProvider(provider.IssuerName, provider.IssuerSecret));
                        string entity = provider.EntityAddress.Split(new char[] { '?' }, 2)[0].Replace(provider.NamespaceAddress, "").Trim(new[] { '/' });
                        var message = CreateBrokeredMessage(body, bmp);
                        // Publisher nodes send to a topic, and every other provider type sends to
                        // a queue.
                        if (provider.Type == NodeDefaults.Publishers)
                            factory.CreateTopicClient(entity).Send(message);
                        else
                            factory.CreateQueueClient(entity).Send(message);
                    }
                }
                catch (Exception exception)
                {
                    // Any failure, from the transform through the send, ends here and is reported
                    // in a message box.
                    MessageBox.Show(exception.InnerMessage(), "Fire message", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            });
        }

        /// <summary>
        /// Every system property of bmp is copied onto the new message, and each application
        /// property is added to its Properties. The body string is passed to the BrokeredMessage
        /// constructor as an object.
        /// </summary>
        private BrokeredMessage CreateBrokeredMessage(string body, BrokeredMessageProperty bmp)
        {
            var message = new BrokeredMessage(body)
            {
                ContentType = bmp.ContentType,
                CorrelationId = bmp.CorrelationId,
                Label = bmp.Label,
                MessageId = bmp.MessageId,
                ReplyTo = bmp.ReplyTo,
                ReplyToSessionId = bmp.ReplyToSessionId,
                ScheduledEnqueueTimeUtc = bmp.ScheduledEnqueueTimeUtc,
                SessionId = bmp.SessionId,
                TimeToLive = bmp.TimeToLive,
                To = bmp.To
            };
            foreach (var property in bmp.Properties)
                message.Properties.Add(property.Key, property.Value);
            return message;
        }

        private void toolStripMenuItemRemoveSender_Click(object sender, EventArgs e)
        {
            toolStripMenuItemRemovePublisher_Click(sender, e);
        }

        private void toolStripMenuItemRemovePublisher_Click(object sender, EventArgs e)
        {
            TreeNode node = treeViewServiceBus.SelectedNode;
            // Only nodes whose names start the way AddProvider builds them are removed, so
            // category nodes and empty selections are ignored.
            if (node != null && (node.Name.StartsWith("Publisher/") || node.Name.StartsWith("Sender/")))
            {
                node.Remove();
                this.hb(this, new EventArgs());
            }
        }

        private void toolStripMenuItemClearAllPublisherMessages_Click(object sender, EventArgs e)
        {
            ClearProviders(PublishersNode);
        }

        private void toolStripMenuItemClearAllSenderMessages_Click(object sender, EventArgs e)
        {
            ClearProviders(SendersNode);
        }

        private void ClearProviders(TreeNode categoryNode)
        {
            // Only a Yes answer clears the nodes. No and Cancel both leave the nodes untouched.
            if (MessageBox.Show("Are you sure to delete all " + categoryNode.Name, "Deleting all " + categoryNode.Name, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                categoryNode.Nodes.Clear();
                // The display is reset with a null package, since the selected node may have been
                // one of those removed.
                ShowPackage(null);
                this.hb(this, new EventArgs());
            }
        }

        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The selected node must carry a ProviderConfigData, because provider is dereferenced
            // without a check.
            var provider = treeViewServiceBus.SelectedNode.Tag as ProviderConfigData;
            OpenFileDialog dialog = new OpenFileDialog() { Title = "Load a Message", FileName = provider.FileName };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                richTextBoxMessage.Text = File.ReadAllText(dialog.FileName);
                provider.FileName = dialog.FileName;
                // Goes through the update command, so the loaded text is stored into the provider
                // just as a manual edit would be.
                toolStripMenuItemUpdatePublisher_Click(sender, e);
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var provider = treeViewServiceBus.SelectedNode.Tag as ProviderConfigData;
            // With no remembered file name, saving falls through to Save As.
            if (string.IsNullOrEmpty(provider.FileName))
                saveAsToolStripMenuItem_Click(sender, e);
            else
                File.WriteAllText(provider.FileName, richTextBoxMessage.Text);
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var provider = treeViewServiceBus.SelectedNode.Tag as ProviderConfigData;
            SaveFileDialog dialog = new SaveFileDialog() { Title = "Save the Message", FileName = provider.FileName };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The chosen file name is kept on the provider, so later saves and loads default
                // to it.
                provider.FileName = dialog.FileName;
                File.WriteAllText(provider.FileName, richTextBoxMessage.Text);
                this.hb(this, new EventArgs());
            }
        }

        /// <summary>Reads back what a message node's Copy put on the clipboard.</summary>
        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var provider = treeViewServiceBus.SelectedNode.Tag as ProviderConfigData;
                // The clipboard must hold JSON with "Message" and "BMP" keys. A JSON null BMP
                // gives a package without message properties.
                var copied = JObject.Parse(Clipboard.GetText());
                var bmp = copied["BMP"].Type == JTokenType.Null ? null : copied["BMP"].ToObject<BrokeredMessageProperty2>();
                // The pasted package replaces the provider's stored package and is then shown in
                // full.
                provider.Tag = CreatePackage((string)copied["Message"], bmp == null ? null : bmp.CreateBMP());
                ShowEditablePackage(provider.Tag, false);
                // The edit flag is cleared because the pasted package is already stored in the
                // provider.
                richTextBoxMessage.Tag = false;
                this.hb(this, new EventArgs());
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.InnerMessage(), "Paste message", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void toolStripMenuItemCopyAddress_Click(object sender, EventArgs e)
        {
            // Copies the selected provider's full entity address, including any query part.
            Clipboard.SetText((treeViewServiceBus.SelectedNode.Tag as ProviderConfigData).EntityAddress);
        }
    }
}
