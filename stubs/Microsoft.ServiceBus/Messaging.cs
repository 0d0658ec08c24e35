// Stand-in for the broker's client library: descriptions, messages and the clients that send to and
// receive from the in-process broker (Broker.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Microsoft.ServiceBus.Messaging
{
    public class TopicDescription
    {
        public string Path { get; internal set; }
    }

    public class QueueDescription
    {
        public string Path { get; internal set; }
    }

    [DataContract(Namespace = "urn:stubs/servicebus")]
    public class SubscriptionDescription
    {
        public SubscriptionDescription(string topicPath, string name)
        {
            TopicPath = topicPath;
            Name = name;
            AutoDeleteOnIdle = TimeSpan.MaxValue;
            DefaultMessageTimeToLive = TimeSpan.MaxValue;
            EnableBatchedOperations = true;
            MaxDeliveryCount = 10;
        }

        [DataMember] public string TopicPath { get; private set; }
        [DataMember] public string Name { get; private set; }
        [DataMember] public TimeSpan AutoDeleteOnIdle { get; set; }
        [DataMember] public TimeSpan DefaultMessageTimeToLive { get; set; }
        [DataMember] public bool EnableBatchedOperations { get; set; }
        [DataMember] public int MaxDeliveryCount { get; set; }
        [DataMember] public bool EnableDeadLetteringOnFilterEvaluationExceptions { get; set; }
        [DataMember] public bool EnableDeadLetteringOnMessageExpiration { get; set; }
        [DataMember] public bool RequiresSession { get; set; }
        [DataMember] public string UserMetadata { get; set; }
        [DataMember] public string ForwardTo { get; set; }
    }

    public sealed class BrokeredMessage
    {
        readonly object body;

        public BrokeredMessage() : this(null)
        {
        }

        public BrokeredMessage(object serializableObject)
        {
            body = serializableObject;
            Properties = new Dictionary<string, object>();
            TimeToLive = TimeSpan.MaxValue;
        }

        public T GetBody<T>()
        {
            // The stub casts the object given to the constructor; the library deserializes the
            // body with DataContractSerializer and lets GetBody be called only once.
            return (T)body;
        }

        public string ContentType { get; set; }
        public string CorrelationId { get; set; }
        public string Label { get; set; }
        public string MessageId { get; set; }
        public string ReplyTo { get; set; }
        public string ReplyToSessionId { get; set; }
        public DateTime ScheduledEnqueueTimeUtc { get; set; }
        public string SessionId { get; set; }
        public TimeSpan TimeToLive { get; set; }
        public string To { get; set; }
        public IDictionary<string, object> Properties { get; private set; }

        // Set by the broker as it enqueues and delivers the message.
        public long SequenceNumber { get; internal set; }
        public DateTime EnqueuedTimeUtc { get; internal set; }
        public DateTime ExpiresAtUtc { get; internal set; }
        public int DeliveryCount { get; internal set; }

        internal BrokeredMessage Clone()
        {
            var copy = (BrokeredMessage)MemberwiseClone();
            copy.Properties = new Dictionary<string, object>(Properties);
            return copy;
        }
    }

    /// <summary>The message properties as they travel beside a message body; saved in project files.</summary>
    [Serializable]
    [DataContract(Namespace = "urn:stubs/servicebus")]
    public class BrokeredMessageProperty
    {
        public BrokeredMessageProperty()
        {
            Properties = new Dictionary<string, object>();
            TimeToLive = TimeSpan.MaxValue;
        }

        public static string Name { get { return "BrokeredMessageProperty"; } }

        [DataMember] public string ContentType { get; set; }
        [DataMember] public string CorrelationId { get; set; }
        [DataMember] public string Label { get; set; }
        [DataMember] public string MessageId { get; set; }
        [DataMember] public string ReplyTo { get; set; }
        [DataMember] public string ReplyToSessionId { get; set; }
        [DataMember] public DateTime ScheduledEnqueueTimeUtc { get; set; }
        [DataMember] public string SessionId { get; set; }
        [DataMember] public TimeSpan TimeToLive { get; set; }
        [DataMember] public string To { get; set; }
        [DataMember] public Dictionary<string, object> Properties { get; private set; }

        // Set by the broker; read-only to callers.
        [DataMember] public long SequenceNumber { get; internal set; }
        [DataMember] public DateTime EnqueuedTimeUtc { get; internal set; }
        [DataMember] public DateTime ExpiresAtUtc { get; internal set; }
        [DataMember] public int DeliveryCount { get; internal set; }
    }

    public class MessagingFactory
    {
        NamespaceEntity ns;
        readonly List<MessageClientEntity> clients = new List<MessageClientEntity>();

        public static MessagingFactory Create(string address, TokenProvider tokenProvider)
        {
            return new MessagingFactory { ns = Broker.Connect(address, tokenProvider) };
        }

        public TopicClient CreateTopicClient(string path)
        {
            ns.Topic(path);
            return Made(new TopicClient { ns = ns, path = path });
        }

        public QueueClient CreateQueueClient(string path)
        {
            // The stub checks the entity here and throws InvalidOperationException; the library
            // makes clients without contacting the service, so a missing entity shows on the first
            // send or receive.
            ns.Queue(path);
            return Made(new QueueClient { ns = ns, path = path });
        }

        public SubscriptionClient CreateSubscriptionClient(string topicPath, string name)
        {
            ns.Topic(topicPath).Subscription(name);
            return Made(new SubscriptionClient { ns = ns, topicPath = topicPath, name = name });
        }

        /// <summary>Closes every client that this factory made.</summary>
        public void Close()
        {
            lock (clients) clients.ForEach(client => client.Close());
        }

        T Made<T>(T client) where T : MessageClientEntity
        {
            lock (clients) clients.Add(client);
            return client;
        }
    }

    public abstract class MessageClientEntity
    {
        internal NamespaceEntity ns;
        volatile bool closed;

        public bool IsClosed { get { return closed; } }

        /// <summary>Also ends a Receive that is waiting.</summary>
        public void Close()
        {
            closed = true;
            var entity = Receiving();
            if (entity != null) entity.Wake();
        }

        internal virtual Entity Receiving()
        {
            return null;
        }

        internal void CheckOpen()
        {
            if (closed) throw new InvalidOperationException("The client is closed.");
        }

        /// <summary>The sender names the message when it did not.</summary>
        internal static BrokeredMessage Stamp(BrokeredMessage message)
        {
            if (string.IsNullOrEmpty(message.MessageId)) message.MessageId = Guid.NewGuid().ToString("N");
            return message;
        }

        internal BrokeredMessage Receive(Entity entity, TimeSpan serverWaitTime)
        {
            CheckOpen();
            var message = entity.Receive(serverWaitTime, () => closed);
            return message == null ? null : message.Clone();
        }
    }

    public class TopicClient : MessageClientEntity
    {
        internal string path;

        public void Send(BrokeredMessage message)
        {
            CheckOpen();
            ns.Topic(path).Publish(Stamp(message));
        }
    }

    public class QueueClient : MessageClientEntity
    {
        internal string path;

        public void Send(BrokeredMessage message)
        {
            CheckOpen();
            ns.Queue(path).Enqueue(Stamp(message).Clone());
        }

        public BrokeredMessage Receive(TimeSpan serverWaitTime)
        {
            return Receive(ns.Queue(path), serverWaitTime);
        }

        internal override Entity Receiving()
        {
            return ns.Queue(path);
        }
    }

    public class SubscriptionClient : MessageClientEntity
    {
        internal string topicPath, name;

        public BrokeredMessage Receive(TimeSpan serverWaitTime)
        {
            return Receive(Receiving(), serverWaitTime);
        }

        internal override Entity Receiving()
        {
            return ns.Topic(topicPath).Subscription(name);
        }

        public void AddRule(RuleDescription description)
        {
            CheckOpen();
            var subscription = (SubscriptionEntity)Receiving();
            var rule = new RuleDescription(description.Name, description.Filter) { Action = description.Action }.Compile();
            lock (subscription.Rules)
            {
                if (subscription.Rules.Any(r => r.Name == rule.Name))
                    throw new InvalidOperationException(string.Format("The rule '{0}' already exists.", rule.Name));
                subscription.Rules.Add(rule);
            }
        }

        public void RemoveRule(string ruleName)
        {
            CheckOpen();
            var subscription = (SubscriptionEntity)Receiving();
            lock (subscription.Rules)
                if (subscription.Rules.RemoveAll(r => r.Name == ruleName) == 0)
                    throw new InvalidOperationException(string.Format("The rule '{0}' does not exist.", ruleName));
        }
    }
}
