namespace WelvaLix.Tools.ServiceBusTester
{
    /// <summary>Names and keys of the tree's root and category nodes.</summary>
    public static class NodeDefaults
    {
        public const string ServiceBus = "ServiceBus";
        public const string Receivers = "Receivers";
        public const string Senders = "Senders";
        public const string Subscribers = "Subscribers";
        public const string Publishers = "Publishers";
    }

    /// <summary>Indices into imageListIcons.</summary>
    public enum ServiceBusTesterIconList
    {
        Subscribers = 1,
        Publishers = 2,
        BMP = 16
    }
}
