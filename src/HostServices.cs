using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.ServiceBus.Messaging;

namespace WelvaLix.Tools.ServiceBusTester
{
    /// <summary>
    /// The receivers of the consumer nodes, by HostName. Open receives from the consumer's
    /// subscription or queue on a worker thread and hands each message to the window in-process
    /// through MessageReceived; Close stops it.
    /// </summary>
    public class HostServices
    {
        public static readonly HostServices Current = new HostServices();

        /// <summary>HostName, body and properties of each received message.</summary>
        public event Action<string, string, BrokeredMessageProperty2> MessageReceived;

        readonly Dictionary<string, ConsumerConfigData> configs = new Dictionary<string, ConsumerConfigData>();
        readonly Dictionary<string, MessageClientEntity> clients = new Dictionary<string, MessageClientEntity>();

        public void Add(string hostName, ConsumerConfigData config)
        {
            lock (configs) configs[hostName] = config;
        }

        public void Open(string hostName)
        {
            ConsumerConfigData config;
            lock (configs)
                if (!configs.TryGetValue(hostName, out config))
                    throw new InvalidOperationException(string.Format("The host '{0}' was not added.", hostName));
            Close(hostName);

            var factory = MessagingFactory.Create(config.NamespaceAddress, ServiceBusHelper.GetTokenProvider(config.IssuerName, config.IssuerSecret));
            // Receivers keep their queue's address in TopicAddress; a subscriber's address ends
            // with "/Subscriptions/<name>".
            string entity = config.TopicAddress.Replace(config.NamespaceAddress, "").Trim(new[] { '/' });
            MessageClientEntity client;
            Func<BrokeredMessage> receive;
            if (config.Type == NodeDefaults.Subscribers)
            {
                var subscriptionClient = factory.CreateSubscriptionClient(entity, new Uri(config.SubscriptionAddress).Segments.Last());
                receive = () => subscriptionClient.Receive(TimeSpan.FromSeconds(1));
                client = subscriptionClient;
            }
            else
            {
                var queueClient = factory.CreateQueueClient(entity);
                receive = () => queueClient.Receive(TimeSpan.FromSeconds(1));
                client = queueClient;
            }
            lock (clients) clients[hostName] = client;

            new Thread(() =>
            {
                while (!client.IsClosed)
                {
                    try
                    {
                        var message = receive();
                        var received = MessageReceived;
                        if (message != null && received != null)
                            received(hostName, message.GetBody<string>(), BrokeredMessageProperty2.From(message));
                    }
                    catch (Exception)
                    {
                        // The entity is gone or the client closed: wait, as a listener does, until Close.
                        Thread.Sleep(1000);
                    }
                }
            }) { IsBackground = true, Name = "Receiver " + hostName }.Start();
        }

        /// <summary>A name that was never added or opened is no error.</summary>
        public void Close(string hostName)
        {
            MessageClientEntity client;
            lock (clients)
            {
                if (hostName == null || !clients.TryGetValue(hostName, out client)) return;
                clients.Remove(hostName);
            }
            client.Close();
        }
    }
}
