// Stand-in for the broker's client library: the in-process broker behind it. It keeps its
// namespaces in memory for the life of the process, seeded from namespaces.xml (see README).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace Microsoft.ServiceBus.Messaging
{
    /// <summary>A queue or a subscription: the messages waiting to be received.</summary>
    internal class Entity
    {
        readonly LinkedList<BrokeredMessage> messages = new LinkedList<BrokeredMessage>();
        long sequence;

        public void Enqueue(BrokeredMessage message)
        {
            lock (messages)
            {
                var now = DateTime.UtcNow;
                message.SequenceNumber = ++sequence;
                message.EnqueuedTimeUtc = now;
                message.ExpiresAtUtc = message.TimeToLive >= DateTime.MaxValue - now ? DateTime.MaxValue : now + message.TimeToLive;
                messages.AddLast(message);
                Monitor.PulseAll(messages);
            }
        }

        /// <summary>Waits for a message that has not expired; null on timeout or when closed() says so.</summary>
        public BrokeredMessage Receive(TimeSpan timeout, Func<bool> closed)
        {
            var end = DateTime.UtcNow + timeout;
            lock (messages)
            {
                while (!closed())
                {
                    while (messages.Count > 0)
                    {
                        var message = messages.First.Value;
                        // The message is removed when delivered, as in ReceiveAndDelete mode; the
                        // library's default PeekLock keeps it locked until Complete, which this
                        // stub lacks.
                        messages.RemoveFirst();
                        // This stub drops expired messages whatever
                        // EnableDeadLetteringOnMessageExpiration says; the library moves them to
                        // the dead-letter queue when it is set.
                        if (message.ExpiresAtUtc <= DateTime.UtcNow) continue;
                        message.DeliveryCount++;
                        return message;
                    }
                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero) break;
                    Monitor.Wait(messages, left);
                }
                return null;
            }
        }

        public void Wake()
        {
            lock (messages) Monitor.PulseAll(messages);
        }
    }

    internal class SubscriptionEntity : Entity
    {
        public SubscriptionDescription Description;
        public readonly List<RuleDescription> Rules = new List<RuleDescription>();
    }

    internal class TopicEntity
    {
        public string Path;
        public readonly List<SubscriptionEntity> Subscriptions = new List<SubscriptionEntity>();

        public SubscriptionEntity Subscription(string name)
        {
            lock (Subscriptions)
            {
                var subscription = Subscriptions.FirstOrDefault(s => string.Equals(s.Description.Name, name, StringComparison.OrdinalIgnoreCase));
                if (subscription == null)
                    throw new InvalidOperationException(string.Format("The subscription '{0}' of the topic '{1}' does not exist.", name, Path));
                return subscription;
            }
        }

        /// <summary>Each subscription gets its own copy when one of its rules matches; that rule's action changes the copy.</summary>
        public void Publish(BrokeredMessage message)
        {
            List<SubscriptionEntity> subscriptions;
            lock (Subscriptions) subscriptions = Subscriptions.ToList();
            foreach (var subscription in subscriptions)
            {
                RuleDescription rule;
                lock (subscription.Rules) rule = subscription.Rules.FirstOrDefault(r => r.Filter.Match(message));
                if (rule == null) continue;
                var copy = message.Clone();
                if (rule.Action != null) rule.Action.Apply(copy.Properties);
                subscription.Enqueue(copy);
            }
        }
    }

    internal class NamespaceEntity
    {
        public string Name, IssuerName, IssuerSecret;
        public readonly Dictionary<string, TopicEntity> Topics = new Dictionary<string, TopicEntity>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, Entity> Queues = new Dictionary<string, Entity>(StringComparer.OrdinalIgnoreCase);

        public TopicEntity Topic(string path)
        {
            TopicEntity topic;
            lock (Topics)
                if (Topics.TryGetValue(path, out topic)) return topic;
            throw new InvalidOperationException(string.Format("The topic '{0}' does not exist in the namespace '{1}'.", path, Name));
        }

        public Entity Queue(string path)
        {
            Entity queue;
            lock (Queues)
                if (Queues.TryGetValue(path, out queue)) return queue;
            throw new InvalidOperationException(string.Format("The queue '{0}' does not exist in the namespace '{1}'.", path, Name));
        }
    }

    internal static class Broker
    {
        static readonly Dictionary<string, NamespaceEntity> namespaces = Load();

        static Dictionary<string, NamespaceEntity> Load()
        {
            string file = ConfigurationManager.AppSettings["servicebusSeed"];
            if (string.IsNullOrEmpty(file))
                file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "namespaces.xml");
            var result = new Dictionary<string, NamespaceEntity>(StringComparer.OrdinalIgnoreCase);
            foreach (var ns in XElement.Load(file).Elements("namespace"))
            {
                var entity = new NamespaceEntity { Name = (string)ns.Attribute("name"), IssuerName = (string)ns.Attribute("issuerName"), IssuerSecret = (string)ns.Attribute("issuerSecret") };
                foreach (var topic in ns.Elements("topic"))
                {
                    var topicEntity = new TopicEntity { Path = (string)topic.Attribute("path") };
                    foreach (var subscription in topic.Elements("subscription"))
                    {
                        var subscriptionEntity = new SubscriptionEntity { Description = new SubscriptionDescription(topicEntity.Path, (string)subscription.Attribute("name")) };
                        foreach (var rule in subscription.Elements("rule"))
                        {
                            var action = (string)rule.Attribute("action");
                            subscriptionEntity.Rules.Add(new RuleDescription((string)rule.Attribute("name"), new SqlFilter((string)rule.Attribute("filter"))) { Action = action == null ? null : new SqlRuleAction(action) }.Compile());
                        }
                        topicEntity.Subscriptions.Add(subscriptionEntity);
                    }
                    entity.Topics.Add(topicEntity.Path, topicEntity);
                }
                foreach (var queue in ns.Elements("queue"))
                    entity.Queues.Add((string)queue.Attribute("path"), new Entity());
                result.Add(entity.Name, entity);
            }
            return result;
        }

        /// <summary>The namespace is the first label of the address's host; the issuer and secret must be its own.</summary>
        public static NamespaceEntity Connect(string address, TokenProvider tokenProvider)
        {
            string name = new Uri(address).Host.Split('.')[0];
            NamespaceEntity ns;
            if (!namespaces.TryGetValue(name, out ns))
                throw new InvalidOperationException(string.Format("The namespace '{0}' does not exist.", name));
            var credentials = tokenProvider as SharedSecretTokenProvider;
            if (credentials == null || credentials.IssuerName != ns.IssuerName || credentials.IssuerSecret != ns.IssuerSecret)
                throw new UnauthorizedAccessException(string.Format("The token provider was refused by the namespace '{0}': wrong issuer name or secret.", name));
            return ns;
        }
    }
}
