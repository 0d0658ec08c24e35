/*
 * Gives typed access to the bitmaps embedded under the Properties.Resources base name. Each
 * property looks its image up by name through one shared ResourceManager at the time it is read.
 */
using System.Drawing;
using System.Resources;

namespace WelvaLix.Tools.ServiceBusTester.Properties
{
    /// <summary>The images of Properties/Resources.resx, as the designer names them.</summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must equal the embedded resource's full name in this assembly, or every
        /// lookup fails with MissingManifestResourceException.
        /// </summary>
        static readonly ResourceManager resourceManager = new ResourceManager("WelvaLix.Tools.ServiceBusTester.Properties.Resources", typeof(Resources).Assembly);

        static Bitmap Image(string name)
        {
            // GetObject returns null for a name that is not in the set, and the cast passes that
            // null on; an entry that is not a Bitmap throws InvalidCastException.
            return (Bitmap)resourceManager.GetObject(name);
        }

        internal static Bitmap About { get { return Image("About"); } }
        internal static Bitmap Add { get { return Image("Add"); } }
        internal static Bitmap Close { get { return Image("Close"); } }
        internal static Bitmap Delete { get { return Image("Delete"); } }
        internal static Bitmap Open { get { return Image("Open"); } }
        internal static Bitmap Paste { get { return Image("Paste"); } }
        internal static Bitmap Queue { get { return Image("Queue"); } }
        internal static Bitmap Save { get { return Image("Save"); } }
        internal static Bitmap SaveToDisk { get { return Image("SaveToDisk"); } }
        internal static Bitmap Sender { get { return Image("Sender"); } }
        internal static Bitmap Subscription { get { return Image("Subscription"); } }
        internal static Bitmap Topic { get { return Image("Topic"); } }
        /// <summary>
        /// Property and resource names are spelt exactly as in the resource file, lowercase and
        /// numbered ones included, since the lookup is case-sensitive.
        /// </summary>
        internal static Bitmap call { get { return Image("call"); } }
        internal static Bitmap cloud16 { get { return Image("cloud16"); } }
        internal static Bitmap deleteMessage { get { return Image("deleteMessage"); } }
        internal static Bitmap deleteMessage1 { get { return Image("deleteMessage1"); } }
        internal static Bitmap disableExec { get { return Image("disableExec"); } }
        internal static Bitmap disableservice { get { return Image("disableservice"); } }
        internal static Bitmap disableservice1 { get { return Image("disableservice1"); } }
        internal static Bitmap document_save_as { get { return Image("document_save_as"); } }
        internal static Bitmap human_document_open { get { return Image("human_document_open"); } }
        internal static Bitmap queue16 { get { return Image("queue16"); } }
        internal static Bitmap rest { get { return Image("rest"); } }
    }
}
