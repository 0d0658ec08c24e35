/*
 * Defines the data-contract shapes for providers, consumers, namespace connections and defaults,
 * plus a user-settings class that stores connection lists and defaults with binary serialization.
 * BrokeredMessageProperty2 is a serializable snapshot of a message's header values. From fills it
 * from a received message or property object through dynamic binding. CreateBMP turns it back into
 * a BrokeredMessageProperty for sending, carrying only the members a sender can set.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Runtime.Serialization;
using Microsoft.ServiceBus.Messaging;

namespace WelvaLix.Tools.ServiceBusTester
{
    /// <summary>
    /// The KnownType list matters because Tag is declared as object; the data contract serializer
    /// accepts only runtime types it has been told about, so a Tag holding any other type fails to
    /// serialize.
    /// </summary>
    [Serializable]
    [KnownType(typeof(Microsoft.ServiceBus.Messaging.BrokeredMessageProperty))]
    [KnownType(typeof(Dictionary<string, object>))]
    [KnownType(typeof(BrokeredMessageProperty2))]
    [DataContract(Namespace = "urn:welvalix.sb/tester/2011/11")]
    public class ProviderConfigData : ConfigDataBase
    {
        [DataMember]
        public string EntityAddress { get; set; }
        [DataMember]
        public string FileName { get; set; }
        /// <summary>
        /// Tag may carry a BrokeredMessageProperty, a BrokeredMessageProperty2 or a string-keyed
        /// dictionary, which are the types registered on the class.
        /// </summary>
        [DataMember]
        public object Tag { get; set; }
    }
    [Serializable]
    [DataContract(Namespace = "urn:welvalix.sb/tester/2011/11")]
    public class ConsumerConfigData : ConfigDataBase
    {
        [DataMember]
        public string HostName { get; set; }
        [DataMember]
        public string TesterAddress { get; set; }
        [DataMember]
        public string SubscriptionAddress { get; set; }
        [DataMember]
        public string TopicAddress { get; set; }
    }
    /// <summary>
    /// Marked Serializable as well as DataContract because the settings class below persists lists
    /// of it in binary form.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "urn:welvalix.sb/tester/2011/11")]
    public class ServiceBusConnection
    {
        [DataMember]
        public string Namespace { get; set; }
        [DataMember]
        public string IssuerName { get; set; }
        [DataMember]
        public string IssuerSecret { get; set; }
    }
    [Serializable]
    [DataContract(Namespace = "urn:welvalix.sb/tester/2011/11")]
    public class ServiceBusDefaults
    {
        [DataMember]
        public string Namespace { get; set; }
        [DataMember]
        public string Queue { get; set; }
        [DataMember]
        public string Topic { get; set; }
        [DataMember]
        public string Subscription { get; set; }
    }
    /// <summary>
    /// Both settings are user-scoped and saved with binary serialization, so the stored types must
    /// stay Serializable for saving and loading to work.
    /// </summary>
    public sealed class ServiceBusTesterSettings : ApplicationSettingsBase
    {
        [UserScopedSetting()]
        [System.Configuration.SettingsSerializeAs(System.Configuration.SettingsSerializeAs.Binary)]
        public List<ServiceBusConnection> ServiceBusNamespaces
        {
            // The indexer returns whatever the settings store holds under this key, and the cast
            // fails if that object is of another type.
            get { return (List<ServiceBusConnection>)this["ServiceBusNamespaces"]; }
            set { this["ServiceBusNamespaces"] = value; }
        }
        [UserScopedSetting()]
        [System.Configuration.SettingsSerializeAs(System.Configuration.SettingsSerializeAs.Binary)]
        public ServiceBusDefaults ServiceBusDefaults
        {
            get { return (ServiceBusDefaults)this["ServiceBusDefaults"]; }
            set { this["ServiceBusDefaults"] = value; }
        }
    }
    /// <summary>
    /// A plain serializable copy of a message's header values, used where BrokeredMessageProperty
    /// itself is to be sent through data contracts.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "urn:welvalix.sb/tester/2011/11")]
    public class BrokeredMessageProperty2
    {
        [DataMember]
        public string ContentType { get; set; }
        [DataMember]
        public string CorrelationId { get; set; }
        [DataMember]
        public int DeliveryCount { get; set; }
        [DataMember]
        public DateTime EnqueuedTimeUtc { get; set; }
        [DataMember]
        public DateTime ExpiresAtUtc { get; set; }
        [DataMember]
        public string Label { get; set; }
        [DataMember]
        public string MessageId { get; set; }
        /// <summary>
        /// Kept as an interface type, so the concrete Dictionary must be among the known types of
        /// any contract that carries this class.
        /// </summary>
        [DataMember]
        public IDictionary<string, object> Properties { get; set; }
        [DataMember]
        public string ReplyTo { get; set; }
        [DataMember]
        public string ReplyToSessionId { get; set; }
        [DataMember]
        public DateTime ScheduledEnqueueTimeUtc { get; set; }
        [DataMember]
        public long SequenceNumber { get; set; }
        [DataMember]
        public string SessionId { get; set; }
        [DataMember]
        public TimeSpan TimeToLive { get; set; }
        [DataMember]
        public string To { get; set; }
        /// <summary>
        /// Every member of a received message or of its BrokeredMessageProperty, the broker-set
        /// ones included: both have the same member names.
        /// </summary>
        public static BrokeredMessageProperty2 From(dynamic message)
        {
            // Each member is bound at runtime, so a source object lacking any one of these members
            // throws during the copy. Properties is copied into a new dictionary, so later changes
            // to the source's properties do not reach the snapshot.
            return new BrokeredMessageProperty2()
            {
                ContentType = message.ContentType,
                CorrelationId = message.CorrelationId,
                DeliveryCount = message.DeliveryCount,
                EnqueuedTimeUtc = message.EnqueuedTimeUtc,
                ExpiresAtUtc = message.ExpiresAtUtc,
                Label = message.Label,
                MessageId = message.MessageId,
                Properties = new Dictionary<string, object>(message.Properties),
                ReplyTo = message.ReplyTo,
                ReplyToSessionId = message.ReplyToSessionId,
                ScheduledEnqueueTimeUtc = message.ScheduledEnqueueTimeUtc,
                SequenceNumber = message.SequenceNumber,
                SessionId = message.SessionId,
                TimeToLive = message.TimeToLive,
                To = message.To
            };
        }
        /// <summary>
        /// DeliveryCount, EnqueuedTimeUtc, ExpiresAtUtc and SequenceNumber are left out here, so
        /// those snapshot values are not carried onto the new object.
        /// </summary>
        public BrokeredMessageProperty CreateBMP()
        {
            BrokeredMessageProperty bmp = new BrokeredMessageProperty()
            {
                ContentType = this.ContentType,
                Label = this.Label,
                CorrelationId = this.CorrelationId,
                MessageId = this.MessageId,
                ScheduledEnqueueTimeUtc = this.ScheduledEnqueueTimeUtc,
                ReplyTo = this.ReplyTo,
                ReplyToSessionId = this.ReplyToSessionId,
                SessionId = this.SessionId,
                TimeToLive = this.TimeToLive,
                To = this.To
            };
            // A null or empty Properties skips the copy, leaving the new object with no
            // application properties.
            if ((null != this.Properties) && this.Properties.Count > 0)
            {
                foreach (var property in this.Properties)
                {
                    bmp.Properties.Add(property.Key, property.Value);
                }
            }

            return bmp;
        }
    }
}
