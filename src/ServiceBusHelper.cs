/*
 * Holds small shared helpers: a token provider built from an issuer's name and shared secret, a
 * holder pairing a subscription with its rules, and a type converter that offers content types.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;

namespace WelvaLix.Tools.ServiceBusTester
{
    public static class ServiceBusHelper
    {
        public static TokenProvider GetTokenProvider(string issuerName, string issuerSecret)
        {
            // QueueDialog passes the selected connection's issuer name and secret here to
            // authorise its NamespaceManager.
            return TokenProvider.CreateSharedSecretTokenProvider(issuerName, issuerSecret);
        }
    }

    /// <summary>A subscription's description with its rules, as SubscriberDialog loads them.</summary>
    public class Subscription
    {
        public SubscriptionDescription SubscriptionDescription { get; set; }
        public IEnumerable<RuleDescription> RuleDescriptions { get; set; }
    }

    /// <summary>Offers the content types of SubscriberDialog's type list; other text may be typed.</summary>
    public class ContentTypesConverter : StringConverter
    {
        /// <summary>
        /// The same five types that QueueDialog's type list offers.
        /// </summary>
        static readonly string[] contentTypes = { "application/soap+msbin1", "application/soap+xml", "application/xml", "application/json", "text/plain" };

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // False lets a property grid accept text outside the list.
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(contentTypes);
        }
    }
}
