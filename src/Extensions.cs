using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;

namespace WelvaLix.Tools.ServiceBusTester
{
    public static class Extensions
    {
        /// <summary>Runs the action on the control's thread and returns when it is done, so callers can read what it set.</summary>
        public static void InvokeEx(this Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }

        /// <summary>The message of the innermost exception, the one that tells the cause.</summary>
        public static string InnerMessage(this Exception exception)
        {
            while (exception.InnerException != null)
                exception = exception.InnerException;
            return exception.Message;
        }

        public static XElement Serialize<T>(this T obj)
        {
            var document = new XDocument();
            using (var writer = document.CreateWriter())
                new DataContractSerializer(typeof(T)).WriteObject(writer, obj);
            return document.Root;
        }

        public static T Deserialize<T>(this XElement xml)
        {
            using (var reader = xml.CreateReader())
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
        }

        /// <summary>A deep copy through the data contract, so the copy shares nothing with the original.</summary>
        public static T Copy<T>(this T obj)
        {
            return obj.Serialize<T>().Deserialize<T>();
        }
    }
}
