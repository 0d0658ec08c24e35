using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;
using Newtonsoft.Json;
using PropertyGridEx;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
using System.Windows.Forms;

namespace WelvaLix.Tools.ServiceBusTester
{
    public partial class Form1 : Form, IExtension<ServiceHostBase>
    {
        private void ShowEditablePackage(dynamic package, bool bOnlyBMP = false)
        {
            if (package != null && package is Dictionary<string, object>)
            {
                if (!bOnlyBMP)
                {
                    // Unless bOnlyBMP is set, the dictionary must contain a "Message" key. The
                    // dynamic indexer throws if it is missing.
                    ShowMessage((string)package["Message"]);
                }
                propertyGridBMP.ShowCustomProperties = true;
                propertyGridBMP.Item.Clear();
                if (package.ContainsKey("BMP") && package["BMP"] != null)
                {
                    propertyGridBMP.Visible = true;
                    buttonParameters.Visible = true;

                    // A value that is not a BrokeredMessageProperty gives null here, and the loop
                    // below then throws.
                    BrokeredMessageProperty BMP = package["BMP"] as BrokeredMessageProperty;

                    foreach (var token in BMP.Properties)
                    {
                        // Null values are replaced by a string, so the grid never holds null, and
                        // a round trip through CreateBrokeredMessageProperty never restores null.
                        propertyGridBMP.Item.Add(new CustomProperty(token.Key, (token.Value != null) ? token.Value : "", false, "application", "Application specif property", true));
                    }

                    propertyGridBMP.Item.Add(new CustomProperty("Label", (BMP.Label != null) ? BMP.Label : "", false, "sys", "The application specific label", true));
                    // MessageId is the only entry built with the third argument true.
                    propertyGridBMP.Item.Add(new CustomProperty("MessageId", (BMP.MessageId != null) ? BMP.MessageId : "", true, "sys", "The identifier of the message", true));
                    propertyGridBMP.Item.Add(new CustomProperty("CorrelationId", (BMP.CorrelationId != null) ? BMP.CorrelationId : "", false, "sys", "The identifier of the correlation", true));
                    propertyGridBMP.Item.Add(new CustomProperty("SessionId", (BMP.SessionId != null) ? BMP.SessionId : "", false, "sys", "The identifier of the session", true));
                    propertyGridBMP.Item.Add(new CustomProperty("ReplyToSessionId", (BMP.ReplyToSessionId != null) ? BMP.ReplyToSessionId : "", false, "sys", "The session identifier to reply to", true));
                    propertyGridBMP.Item.Add(new CustomProperty("TimeToLive", BMP.TimeToLive, false, "sys", "The message’s time to live value. This is the duration after which the message expires, starting from when the message is sent to the Service Bus.Messages older than their TimeToLive value will expire and no longer be retained in the message store. Subscribers will be unable to receive expired messages.", true));
                    int idx = propertyGridBMP.Item.Add(new CustomProperty("ScheduledEnqueueTimeUtc", BMP.ScheduledEnqueueTimeUtc, false, "sys", "The date and time in UTC at which the message will be enqueued", true));
                    propertyGridBMP.Item[idx].CustomEditor = new DateTimeEditor2();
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

        private BrokeredMessageProperty CreateBrokeredMessageProperty(CustomPropertyCollection collection)
        {
            var bmp = new BrokeredMessageProperty();
            foreach (CustomProperty token in collection)
            {
                // Entries with any category other than "sys" or "application" are dropped.
                if (token.Category == "sys")
                {
                    // Every "sys" entry name must be a public property of BrokeredMessageProperty,
                    // and its value must fit that property's type. An unknown name makes
                    // GetProperty return null and this line throws.
                    bmp.GetType().GetProperty(token.Name).SetValue(bmp, token.Value, null);
                }
                else if (token.Category == "application")
                {
                    // Properties.Add throws on a duplicate key, so application names must be
                    // unique within the collection.
                    bmp.Properties.Add(token.Name, token.Value);
                }
            }

            return bmp;
        }

        private object CustomEventItem_OnClick(object sender, EventArgs e)
        {
            // The sender must be a CustomProperty.CustomPropertyDescriptor, otherwise the cast
            // throws.
            CustomProperty customProp = ((CustomProperty.CustomPropertyDescriptor)sender).CustomProperty;
            MessageBox.Show(string.Format("name={0}, value={1}, type={2}", customProp.Name, customProp.Value, customProp.Type.ToString()));

            // Update grid
            propertyGridBMP.Item.Remove("Label");
            propertyGridBMP.Item.Add(new CustomProperty("abababa", DateTime.Now, false, "application", "Application specific property", true));
            propertyGridBMP.Refresh();

            return "...";
        }

        private void AddColouredText(RichTextBox richTextBox1, String strTextToAdd)
        {
            // Only null is skipped. Any other text, even empty, triggers a full recolour of the
            // box.
            if (strTextToAdd == null)
                return;

            String strRTF = String.Empty;

            this.InvokeEx(() => richTextBox1.SelectionStart = richTextBox1.TextLength);
            this.InvokeEx(() => richTextBox1.SelectionProtected = false);
            this.InvokeEx(() => richTextBox1.AppendText(strTextToAdd));
            // strRTF must hold the control's RTF before the parsing below runs.
            this.InvokeEx(() => strRTF = richTextBox1.Rtf);

            int nPos = strRTF.IndexOf("colortbl;");
            if (nPos != -1)
            {
                int nPos2 = strRTF.IndexOf('}', nPos);
                strRTF = strRTF.Remove(nPos, nPos2 - nPos);
                // Colour table entries: 1 is red (dark red when the table is newly inserted
                // below), 2 is green, 3 is blue, and \cf0 returns to the default colour.
                strRTF = strRTF.Insert(nPos, "colortbl ;\\red255\\green0\\blue0;\\red0\\green128\\blue0;\\red0\\green0\\blue255;}");
            }
            else
            {
                // With no colour table yet, one is inserted ahead of the first nested group after
                // \rtf. If there is none, it goes near the first closing brace.
                int nPos2 = strRTF.IndexOf("\\rtf");
                int nPos3 = strRTF.IndexOf('{', nPos2);
                if (nPos3 == -1)
                    nPos3 = strRTF.IndexOf('}', nPos2) - 1;
                strRTF = strRTF.Insert(nPos3, "{\\colortbl ;\\red128\\green0\\blue0;\\red0\\green128\\blue0;\\red0\\green0\\blue255;}");
            }

            for (int i = 0; i < strRTF.Length; ++i)
            {
                char c = strRTF[i];
                if (c == '<')
                {
                    // After "<!", the green code goes after the fourth character, past the "<!--"
                    // opener. Any other tag name gets colour 1.
                    if (strRTF[i + 1] == '!')
                        strRTF = strRTF.Insert(i + 4, @"\cf2 ");
                    else
                        strRTF = strRTF.Insert(i + 1, @"\cf1 ");
                    strRTF = strRTF.Insert(i, @"\cf3 ");
                    // The '<' has moved 5 places right, so i is set to just past it; without this
                    // the same '<' would be found again and the loop would never end.
                    i += 6;
                }
                else if (c == '>')
                {
                    strRTF = strRTF.Insert(i + 1, @"\cf0 ");
                    if (strRTF[i - 1] == '-')
                    {
                        strRTF = strRTF.Insert(i - 2, @"\cf3 ");
                        // When the '>' closes a "-->", the blue code goes in front of the two
                        // dashes, so the whole closer is coloured. The jump of 8 passes the
                        // shifted '>'.
                        i += 8; // 2 + 6
                    }
                    else
                    {
                        strRTF = strRTF.Insert(i, @"\cf3 ");
                        // Skips the five inserted characters and the '>' itself, so this '>' is
                        // not matched again.
                        i += 6; // 3 chars + /> or ></
                    }
                }
            }

            this.InvokeEx(() => richTextBox1.Rtf = strRTF);
        }

        public void ShowMessage(string text)
        {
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
    }
}
