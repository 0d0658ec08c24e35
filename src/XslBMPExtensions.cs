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
    /// <summary>
    /// Bridges metadata into message properties: Set writes to BMP when it is assigned, otherwise
    /// to the UserProperties and SysProperties dictionaries.
    /// </summary>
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
        public void Set(XPathNavigator metadata)
        {
            // Null or childless metadata leaves every target unchanged.
            if (null != metadata && metadata.HasChildren)
            {
                // The metadata is expected to hold "application" and "sys" children; a missing one
                // gives a null element, and reading its Elements() then throws.
                XElement _metadataElem = XElement.Load(metadata.ReadSubtree());

                XElement _X;
                //Application
                if (null == BMP)
                {
                    if (null != UserProperties)
                    {
                        foreach (var e in _metadataElem.Element("application").Elements())
                        {
                            _X = e;
                            string _name = _X.Name.ToString();
                            // Application values are upserted, so a repeated element name keeps
                            // the last value.
                            if (UserProperties.ContainsKey(_name))
                                UserProperties[_name] = _X.Value;
                            else
                                UserProperties.Add(_name, _X.Value);
                        }
                    }

                    if (null != SysProperties)
                    {
                        foreach (var e in _metadataElem.Element("sys").Elements())
                        {
                            _X = e;
                            string _name = _X.Name.ToString();
                            // Sys values only overwrite keys already present, so the dictionary
                            // must be seeded with the names it accepts; other names are ignored.
                            if (SysProperties.ContainsKey(_name))
                                SysProperties[_name] = _X.Value;
                        }
                    }
                }
                else
                {
                    foreach (var e in _metadataElem.Element("application").Elements())
                    {
                        _X = e;
                        string _name = _X.Name.ToString();
                        if (BMP.Properties.ContainsKey(_name))
                            BMP.Properties[_name] = _X.Value;
                        else
                            BMP.Properties.Add(_name, _X.Value);
                    }

                    PropertyInfo _PI;
                    XElement _SPI = _metadataElem.Element("sys");
                    foreach (var e in _SPI.Elements())
                    {
                        _X = e;
                        string _name = _X.Name.ToString();
                        // Sys element names are matched case-sensitively to public properties of
                        // the runtime type. Unmatched names are skipped. The value is a string, so
                        // only string-typed properties take it without SetValue throwing.
                        _PI = BMP.GetType().GetProperty(_name);
                        if (_PI != null)
                            _PI.SetValue(BMP, _X.Value);
                    }

                }
            }
        }
    }
    /// <summary>
    /// Data member orders and the namespace fix the saved XML layout; changing them stops earlier
    /// saved data from loading.
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "urn:welvalix.sb/tester/2011/11")]
    public class ConfigDataBase
    {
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
