// Stand-in for the broker's client library: credentials and the management of a namespace of the
// in-process broker (Broker.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ServiceBus.Messaging;

namespace Microsoft.ServiceBus
{
    public abstract class TokenProvider
    {
        public static TokenProvider CreateSharedSecretTokenProvider(string issuerName, string issuerSecret)
        {
            return new SharedSecretTokenProvider { IssuerName = issuerName, IssuerSecret = issuerSecret };
        }
    }

    public class SharedSecretTokenProvider : TokenProvider
    {
        internal string IssuerName, IssuerSecret;
    }

    public class NamespaceManager
    {
        readonly NamespaceEntity ns;

        public NamespaceManager(string address, TokenProvider tokenProvider)
        {
            ns = Broker.Connect(address, tokenProvider);
        }

        public IEnumerable<TopicDescription> GetTopics()
        {
            lock (ns.Topics) return ns.Topics.Values.Select(t => new TopicDescription { Path = t.Path }).ToList();
        }

        public IEnumerable<QueueDescription> GetQueues()
        {
            lock (ns.Queues) return ns.Queues.Keys.Select(q => new QueueDescription { Path = q }).ToList();
        }

        public IEnumerable<SubscriptionDescription> GetSubscriptions(string topicPath)
        {
            var topic = ns.Topic(topicPath);
            lock (topic.Subscriptions) return topic.Subscriptions.Select(s => s.Description).ToList();
        }

        public SubscriptionDescription GetSubscription(string topicPath, string name)
        {
            return ns.Topic(topicPath).Subscription(name).Description;
        }

        public IEnumerable<RuleDescription> GetRules(string topicPath, string subscriptionName)
        {
            var subscription = ns.Topic(topicPath).Subscription(subscriptionName);
            lock (subscription.Rules) return subscription.Rules.ToList();
        }

        /// <summary>A new subscription has the rule $Default, which matches every message.</summary>
        public SubscriptionDescription CreateSubscription(SubscriptionDescription description)
        {
            var topic = ns.Topic(description.TopicPath);
            lock (topic.Subscriptions)
            {
                // A name already taken, in any letter case, throws InvalidOperationException in
                // this stub; the real NamespaceManager throws
                // MessagingEntityAlreadyExistsException.
                if (topic.Subscriptions.Any(s => string.Equals(s.Description.Name, description.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new InvalidOperationException(string.Format("The subscription '{0}' of the topic '{1}' already exists.", description.Name, description.TopicPath));
                var subscription = new SubscriptionEntity { Description = description };
                subscription.Rules.Add(new RuleDescription("$Default", new SqlFilter("1=1")).Compile());
                topic.Subscriptions.Add(subscription);
                return description;
            }
        }
    }
}
