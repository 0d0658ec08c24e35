/*
 * Builds XML views of Service Bus tester tags and can run stylesheet text through XSLT.
 * CreateBrokerMessage turns a tag dictionary holding a "BMP" properties object and a "Message" XML
 * string into a BrokerMessage element with Properties and Body. EntityAddress makes an address
 * attribute from provider or consumer config data, dropping any query part. TryToXsltTransform
 * runs text that starts like a stylesheet against an empty Input document and returns the result;
 * any other text comes back unchanged.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using Microsoft.ServiceBus.Messaging;

namespace WelvaLix.Tools.ServiceBusTester
{
    public static class TagHelper
    {
        public static XElement CreateBrokerMessage(dynamic tag)
        {
            XElement properties = null;
            XElement brokerMessage = null;
            // Unwraps ProviderConfigData to its Tag, so callers may pass either the config or the
            // tag itself.
            if (tag is ProviderConfigData) tag = (tag as ProviderConfigData).Tag;
            // Any tag that is not a Dictionary<string, object> yields null. A dictionary lacking
            // the "BMP" or "Message" key throws KeyNotFoundException on the indexer.
            if (tag != null && tag is Dictionary<string, object>)
            {
                if (tag["BMP"] != null)
                {
                    if (tag["BMP"] is BrokeredMessageProperty2)
                    {
                        var bmp = tag["BMP"] as BrokeredMessageProperty2;
                        // Each custom property becomes a child of application named by its key, so
                        // every key must be a valid XML name or the XElement constructor throws.
                        properties = new XElement("Properties",
                            new XElement("application", bmp.Properties.Select(kv => new XElement(kv.Key, kv.Value))),
                            new XElement("sys",
                                new XElement("Label", bmp.Label),
                                new XElement("ContentType", bmp.ContentType),
                                new XElement("CorrelationId", bmp.CorrelationId),
                                new XElement("MessageId", bmp.MessageId),
                                new XElement("SessionId", bmp.SessionId),
                                new XElement("To", bmp.To)
                            )
                        );
                    }
                    else
                    {
                        var bmp = tag["BMP"] as BrokeredMessageProperty;
                        properties = new XElement("Properties",
                            new XElement("application", bmp.Properties.Select(kv => new XElement(kv.Key, kv.Value))),
                            new XElement("sys",
                                new XElement("Label", bmp.Label),
                                new XElement("ContentType", bmp.ContentType),
                                new XElement("CorrelationId", bmp.CorrelationId),
                                new XElement("MessageId", bmp.MessageId),
                                new XElement("SessionId", bmp.SessionId),
                                new XElement("To", bmp.To)
                            )
                        );
                    }
                }
                else
                {
                    // A null BMP still yields empty application and sys elements, so the output
                    // keeps the same shape.
                    properties = new XElement("Properties", new XElement("application"), new XElement("sys"));
                }

                // The "Message" value must be a well-formed XML string, because XElement.Parse
                // throws on anything else.
                brokerMessage = new XElement("BrokerMessage",
                    properties,
                    new XElement("Body", XElement.Parse((string)tag["Message"]))
                );
            }
            return brokerMessage;
        }

        public static XAttribute EntityAddress(dynamic tag)
        {
            XAttribute attr = null;
            if (tag != null)
            {
                if (tag is ProviderConfigData)
                {
                    var entity = tag as ProviderConfigData;
                    attr = new XAttribute("address", entity.EntityAddress.Split(new char[] { '?' }, 2).FirstOrDefault());
                }
                else if (tag is ConsumerConfigData)
                {
                    var entity = tag as ConsumerConfigData;
                    // Consumer types other than Subscribers or Receivers leave attr null.
                    // Receivers take the TopicAddress.
                    if (entity.Type == NodeDefaults.Subscribers)
                    {
                        attr = new XAttribute("address", entity.SubscriptionAddress.Split(new char[] { '?' }, 2).FirstOrDefault());
                    }
                    else if (entity.Type == NodeDefaults.Receivers)
                    {
                        attr = new XAttribute("address", entity.TopicAddress.Split(new char[] { '?' }, 2).FirstOrDefault());
                    }
                }
            }

            // Null for a null tag or a type that is not ProviderConfigData or ConsumerConfigData.
            return attr;
        } 

        public static string TryToXsltTransform(string xmltext, string endpointAddress, Dictionary<string, string> userProperties = null, Dictionary<string, string> sysProperties = null, BrokeredMessageProperty bmp = null)
        {
            // The text is treated as XSLT only if it is longer than 100 characters and its trimmed
            // form has "<xsl:stylesheet " (with the trailing space) within the first 100
            // characters. A 60-character stylesheet is therefore returned untransformed.
            if (xmltext.Length > 100 && xmltext.Trim().IndexOf("<xsl:stylesheet ", 0, Math.Min(100, xmltext.Trim().Length)) >= 0)
            {
                var xslt = new XslCompiledTransform();
                var xsltArgs = new XsltArgumentList();
                // The stylesheet can call this object's members through a prefix bound to this
                // namespace URI. It carries the endpoint address and the message properties.
                xsltArgs.AddExtensionObject("urn:welvalix.sb/tester/2014/09", new XslBMPExtensions() { EndpointAddress = endpointAddress, UserProperties = userProperties, SysProperties = sysProperties, BMP = bmp });

                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xmltext)))
                using (var xsltreader = XmlDictionaryReader.CreateTextReader(stream, XmlDictionaryReaderQuotas.Max))
                {
                    // Embedded scripts and the document() function are disabled. The resolver
                    // serves xsl:import and xsl:include.
                    xslt.Load(xsltreader, new XsltSettings() { EnableScript = false, EnableDocumentFunction = false }, new XmlUrlResolver());
                }

                // The stylesheet does not receive the message as input. It is applied to a
                // document holding only an empty Input root, so its output comes from the
                // stylesheet and the extension object.
                using (var stream = new MemoryStream())
                {
                    // Passing false for ownsStream leaves the stream open after the writer is
                    // disposed, so it can be rewound and read.
                    using (var xmlwriter = XmlDictionaryWriter.CreateTextWriter(stream, Encoding.UTF8, false))
                    {
                        xmlwriter.WriteStartDocument();
                        XElement.Parse("<Input/>").WriteTo(xmlwriter);
                        xmlwriter.WriteEndDocument();
                    }
                    // Rewinds the stream so the reader starts at the document written above.
                    stream.Position = 0;

                    using (var outStream = new MemoryStream())
                    using (var xmlwriter = XmlDictionaryWriter.CreateTextWriter(outStream, Encoding.UTF8, true))
                    using (var xmlreader = XmlDictionaryReader.CreateTextReader(stream, XmlDictionaryReaderQuotas.Max))
                    {
                        xslt.Transform(xmlreader, xsltArgs, xmlwriter);
                        outStream.Position = 0;
                        // ToArray copies the whole buffer regardless of Position.
                        return Encoding.UTF8.GetString(outStream.ToArray());
                    }
                }
            }
            return xmltext;
        }
    }
}
