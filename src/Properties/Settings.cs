using System.Collections.Specialized;
using System.Configuration;

namespace WelvaLix.Tools.ServiceBusTester.Properties
{
    /// <summary>Per-user settings of the program: MRU is the recent project files, newest first.</summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?><ArrayOfString xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" />")]
        public StringCollection MRU
        {
            get { return (StringCollection)this["MRU"]; }
            set { this["MRU"] = value; }
        }

        /// <summary>Mono writes only settings assigned through a setter, and MRU is changed in place.</summary>
        public override void Save()
        {
            this["MRU"] = MRU;
            base.Save();
        }
    }
}
