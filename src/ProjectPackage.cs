/*
 * A serializable bundle of consumer and provider configurations with free-form properties; the
 * known types let those properties hold message-property objects under the data contract
 * serializer.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WelvaLix.Tools.ServiceBusTester
{
    [KnownType(typeof(Microsoft.ServiceBus.Messaging.BrokeredMessageProperty))]
    [KnownType(typeof(BrokeredMessageProperty2))]
    [DataContract(Namespace = "urn:welvalix.sb/tester/2011/11")]
    public class ProjectPackage
    {
        [DataMember]
        public List<ConsumerConfigData> Consumers { get; set; }

        [DataMember]
        public List<ProviderConfigData> Providers { get; set; }

        [DataMember]
        public Dictionary<string, object> Properties { get; set; }
    }
}
