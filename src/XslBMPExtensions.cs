/*
 * XslBMPExtensions is an object handed to an XSLT transform. ThisEndpoint returns the configured
 * address, and Set merges a metadata fragment's "application" and "sys" children either into two
 * string dictionaries or, when BMP is set, into the message property object. ConfigDataBase holds
 * the ordered members shared by the provider and consumer configurations, and
 * ServiceHostActivatorStatus adds host state on top of a consumer configuration.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.ServiceModel;
using Microsoft.ServiceBus.Messaging;
using System.Reflection;
using System.ComponentModel;
namespace WelvaLix.Tools.ServiceBusTester
{
    public class XslBMPExtensions
    {
        private Dictionary<string, string> _UserProperties;
        private Dictionary<string, string> _SysProperties;
        private BrokeredMessageProperty _BMP;
        private string _EndpointAddress;
        public Dictionary<string, string> UserProperties { get { return _UserProperties; } set { _UserProperties = value; } }
        public Dictionary<string, string> SysProperties { get { return _SysProperties; } set { _SysProperties = value; } }
        public BrokeredMessageProperty BMP { get { return _BMP; } set { _BMP = value; } }
        public string EndpointAddress { get { return _EndpointAddress; } set { _EndpointAddress = value; } }

        public string ThisEndpoint()
        {
            return EndpointAddress;
        }
        /// <summary>
        /// The metadata node must contain both an "application" and a "sys" child, because Element
        /// returns null for a missing one and the loops then fail.
        /// </summary>
        public void Set(XPathNavigator metadata)
        {
            if (null != metadata && metadata.HasChildren)
            {
                // ReadSubtree reads only the current node and its descendants, so the metadata
                // node itself becomes the root element.
                XElement metadataElement = XElement.Load(metadata.ReadSubtree());

                //Application
                if (null == BMP)
                {
                    if (null != UserProperties)
                    {
                        foreach (var element in metadataElement.Element("application").Elements())
                        {
                            string name = element.Name.ToString();
                            // Application entries are upserted: an existing key is overwritten, a
                            // new one is added.
                            if (UserProperties.ContainsKey(name))
                                UserProperties[name] = element.Value;
                            else
                                UserProperties.Add(name, element.Value);
                        }
                    }

                    if (null != SysProperties)
                    {
                        foreach (var element in metadataElement.Element("sys").Elements())
                        {
                            string name = element.Name.ToString();
                            // Sys entries only overwrite keys already present, so SysProperties
                            // must be seeded with every name it should accept; other names are
                            // dropped.
                            if (SysProperties.ContainsKey(name))
                                SysProperties[name] = element.Value;
                        }
                    }
                }
                else
                {
                    foreach (var element in metadataElement.Element("application").Elements())
                    {
                        string name = element.Name.ToString();
                        // Values go in as strings whatever the original property type was.
                        if (BMP.Properties.ContainsKey(name))
                            BMP.Properties[name] = element.Value;
                        else
                            BMP.Properties.Add(name, element.Value);
                    }

                    foreach (var element in metadataElement.Element("sys").Elements())
                    {
                        string name = element.Name.ToString();
                        // The element name is matched to a public property by exact,
                        // case-sensitive name, and names with no match are skipped. The value is
                        // passed as a string, so a property of another type such as TimeSpan makes
                        // SetValue throw.
                        PropertyInfo property = BMP.GetType().GetProperty(name);
                        if (property != null)
                            property.SetValue(BMP, element.Value);
                    }

                }
            }
        }
    }
    /// <summary>
    /// The shared base of the provider and consumer configurations.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "urn:welvalix.sb/tester/2011/11")]
    public class ConfigDataBase
    {
        /// <summary>
        /// Order fixes the serialized sequence of these base members, and members of derived
        /// classes are written after them.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order = 0)]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Order = 1)]
        public string Type { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Order = 2)]
        public string DisplayName { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Order = 3)]
        public bool IsConnected { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 4)]
        public string Id { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Order = 5)]
        public string NamespaceAddress { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 6)]
        public string IssuerName { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Order = 7)]
        public string IssuerSecret { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 8)]
        public string ContentType { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(Order = 9)]
        public string NodeType { get; set; }
    }
    /// <summary>
    /// A consumer configuration extended with the host's WCF communication state, creation time and
    /// host name.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "urn:welvalix.sb/tester/2011/11")]
    public class ServiceHostActivatorStatus : ConsumerConfigData
    {
        [System.Runtime.Serialization.DataMemberAttribute]
        public CommunicationState State { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public DateTime Created { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute]
        public string AppDomainHostName { get; set; }
    }
}
