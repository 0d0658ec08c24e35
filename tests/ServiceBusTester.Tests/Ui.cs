using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;
using WelvaLix.Tools.ServiceBusTester;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ServiceBusTester.Tests
{
    /// <summary>
    /// Each test class derives from this, so that a run keeps its user settings (namespaces, the
    /// recent list) in a folder of its own and leaves the user's alone.
    /// </summary>
    public abstract class WindowTests : IDisposable
    {
        static WindowTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "servicebustester-tests-" + Guid.NewGuid().ToString("N")));
        }

        /// <summary>
        /// The fonts of the closed windows are finalized now: at the end of the run libgdiplus is
        /// shut down first, and finalizing them then aborts the test host (double free).
        /// </summary>
        public void Dispose()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }

    /// <summary>Drives the window as a user would: handlers by name, dialogs answered as they open.</summary>
    static class Ui
    {
        public const string Secret = "c2FtcGxlbnMyMDExLXNlY3JldA==";

        public static List<ServiceBusConnection> Seed(string secret = Secret)
        {
            return new List<ServiceBusConnection> {
                new ServiceBusConnection { Namespace = "samplens2011", IssuerName = "owner", IssuerSecret = secret },
                new ServiceBusConnection { Namespace = "testns2014", IssuerName = "owner", IssuerSecret = "dGVzdG5zMjAxNC1zZWNyZXQ=" } };
        }

        /// <summary>A shown window connected to the seed's namespaces, as after Connect.</summary>
        public static Form1 Window(string secret = Secret)
        {
            var form = new Form1 { Tag = new Uri("http://localhost:10100/sb") };
            form.Show();
            Pump(() => form.IsHandleCreated);
            form.Get<ServiceBusTesterSettings>("Settings").ServiceBusNamespaces = Seed(secret);
            form.Call("ShowNodes");
            // The receivers of this window stop with it, so they take no message of a later test.
            form.Disposed += (s, e) => { foreach (var host in hosts.ToList()) HostServices.Current.Close(host); };
            HostServices.Current.MessageReceived += (host, body, bmp) => { lock (hosts) hosts.Add(host); };
            return form;
        }

        static readonly HashSet<string> hosts = new HashSet<string>();

        /// <summary>Adds a subscriber on worker/image12 or a receiver on search through the dialogs, and waits for it to connect.</summary>
        public static TreeNode AddConsumer(this Form1 form, bool subscriber)
        {
            var category = form.Node(subscriber ? "Subscribers" : "Receivers");
            form.Select(category);
            if (subscriber)
                using (Answer("SubscriberDialog", d => d.Control<Button>("buttonOK").Enabled && d.Control<ComboBox>("comboBoxSubscription").Text == "image12", d => d.Control<Button>("buttonOK").PerformClick()))
                    form.Call("toolStripMenuItemAddSubscriber_Click");
            else
                using (Answer("QueueDialog", d => d.Control<Button>("buttonOK").Enabled && d.Control<ComboBox>("comboBoxQueue").Text == "search", d => d.Control<Button>("buttonOK").PerformClick()))
                    form.Call("toolStripMenuItemAddReceiver_Click");
            var node = category.LastNode;
            var config = (ConsumerConfigData)node.Tag;
            Pump(() => config.IsConnected);
            lock (hosts) hosts.Add(config.HostName);
            return node;
        }

        /// <summary>Adds a publisher on worker or a sender on search through the dialogs; it is selected.</summary>
        public static TreeNode AddProvider(this Form1 form, bool publisher)
        {
            var category = form.Node(publisher ? "Publishers" : "Senders");
            form.Select(category);
            if (publisher)
                using (Answer("SubscriberDialog", d => d.Control<Button>("buttonOK").Enabled && d.Control<ComboBox>("comboBoxTopic").Text == "worker", d => d.Control<Button>("buttonOK").PerformClick()))
                    form.Call("toolStripMenuItemAddPublisher_Click");
            else
                using (Answer("QueueDialog", d => d.Control<Button>("buttonOK").Enabled && d.Control<ComboBox>("comboBoxQueue").Text == "search", d => d.Control<Button>("buttonOK").PerformClick()))
                    form.Call("toolStripMenuItemAddSender_Click");
            return category.LastNode;
        }

        /// <summary>Types into the message pane and sets a grid value, as a user edits them.</summary>
        public static void Edit(this Form1 form, string body, string name, object value)
        {
            form.Get<RichTextBox>("richTextBoxMessage").Text = body;
            var grid = form.Get<PropertyGridEx.PropertyGridEx>("propertyGridBMP");
            var item = grid.Item.Cast<PropertyGridEx.CustomProperty>().First(p => p.Name == name);
            TypeDescriptor.GetProperties(grid.SelectedObject)[name].SetValue(grid.SelectedObject, value);
            form.Call("propertyGridBMP_PropertyValueChanged", grid, null);
        }

        /// <summary>The message node of a consumer whose label is the one given, once it has arrived.</summary>
        public static TreeNode Arrived(TreeNode consumer, string label, int seconds = 15)
        {
            TreeNode found = null;
            Func<bool> arrived = () => (found = consumer.Nodes.Cast<TreeNode>().FirstOrDefault(m => m.Tag != null && ((BrokeredMessageProperty2)((Dictionary<string, object>)m.Tag)["BMP"]).Label == label)) != null;
            if (seconds > 3) Pump(arrived, seconds); else Pump(null, seconds);
            arrived();
            return found;
        }

        public static object Call(this object target, string method, params object[] args)
        {
            var info = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).First(m => m.Name == method);
            if (args.Length == 0 && info.GetParameters().Length == 2) args = new object[] { target, EventArgs.Empty };
            try { return info.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static T Get<T>(this object target, string name)
        {
            var type = target.GetType();
            var field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null) return (T)field.GetValue(target);
            return (T)type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }

        public static TreeNode Node(this Form1 form, string category)
        {
            return form.Get<TreeView>("treeViewServiceBus").Nodes[0].Nodes[category];
        }

        public static void Select(this Form1 form, TreeNode node)
        {
            form.Get<TreeView>("treeViewServiceBus").SelectedNode = node;
        }

        /// <summary>Pumps the window's messages until the condition holds.</summary>
        public static void Pump(Func<bool> until = null, int seconds = 15)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(20);
                if (until != null && until()) return;
            } while (DateTime.Now < end);
            if (until != null) throw new TimeoutException("The window did not get there in time.");
        }

        /// <summary>
        /// Answers each dialog of type T (by name, so that MessageBox's own form is found too) with
        /// the action, on the dialog's thread, once ready says it can be answered. Dispose stops it.
        /// </summary>
        public static IDisposable Answer(string typeName, Func<Form, bool> ready, Action<Form> answer)
        {
            var answered = new HashSet<Form>();
            Func<Form[]> open = () => { try { return Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == typeName).ToArray(); } catch (InvalidOperationException) { return null; } };
            var timer = new System.Threading.Timer(state =>
            {
                foreach (var dialog in (open() ?? new Form[0]).Where(f => f.IsHandleCreated && !answered.Contains(f)))
                {
                    dialog.BeginInvoke((Action)(() =>
                    {
                        if (!answered.Contains(dialog) && ready(dialog)) { answered.Add(dialog); answer(dialog); }
                    }));
                }
            }, null, 200, 200);
            return new Done(() =>
            {
                timer.Dispose();
                // A dialog of a worker thread is left to close before the next step.
                Pump(() => { var left = open(); return left != null && left.Length == 0; });
                Pump(null, 1);
            });
        }

        sealed class Done : IDisposable
        {
            readonly Action action;
            public Done(Action action) { this.action = action; }
            public void Dispose() { action(); }
        }

        /// <summary>Answers message boxes with the result and keeps their texts.</summary>
        public static IDisposable AnswerMessageBoxes(DialogResult result, List<string> texts)
        {
            return Answer("MessageBoxForm", f => true, f =>
            {
                lock (texts) texts.AddRange(f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(x => x.FieldType == typeof(string)).Select(x => (string)x.GetValue(f)).Where(t => t != null));
                f.DialogResult = result;
            });
        }

        public static T Control<T>(this Form dialog, string name) where T : Control
        {
            return (T)dialog.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
        }

        /// <summary>Sends a message to a topic or queue of samplens2011 as another program would.</summary>
        public static void Send(string entity, bool topic, string body, Dictionary<string, object> properties, string label = null)
        {
            var factory = MessagingFactory.Create("sb://samplens2011.servicebus.localhost", TokenProvider.CreateSharedSecretTokenProvider("owner", Secret));
            var message = new BrokeredMessage(body) { Label = label };
            foreach (var p in properties) message.Properties.Add(p.Key, p.Value);
            if (topic) factory.CreateTopicClient(entity).Send(message); else factory.CreateQueueClient(entity).Send(message);
        }

        /// <summary>The next message of a queue or subscription of samplens2011 with that label, or null.</summary>
        public static BrokeredMessage Receive(string topic, string entity, string label)
        {
            var factory = MessagingFactory.Create("sb://samplens2011.servicebus.localhost", TokenProvider.CreateSharedSecretTokenProvider("owner", Secret));
            for (int i = 0; i < 50; i++)
            {
                var message = topic == null ? factory.CreateQueueClient(entity).Receive(TimeSpan.FromMilliseconds(100)) : factory.CreateSubscriptionClient(topic, entity).Receive(TimeSpan.FromMilliseconds(100));
                if (message != null && message.Label == label) return message;
                Application.DoEvents();
            }
            return null;
        }
    }
}
namespace ServiceBusTester.Tests
{
    static class Program
    {
        /// <summary>Runs Program.Main on its own thread, as the start command does, until act returns.</summary>
        public static void Run(Action<Form1> act)
        {
            var main = typeof(Form1).Assembly.GetType("WelvaLix.Tools.ServiceBusTester.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
            var thread = new Thread(() => main.Invoke(null, null));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Form1 form = null;
            Ui.Pump(() => (form = Application.OpenForms.OfType<Form1>().FirstOrDefault(f => f.Visible && f.IsHandleCreated && f.Tag is Uri)) != null, 30);
            try
            {
                act(form);
            }
            finally
            {
                // An empty tree closes without asking for a project file.
                OnWindow(form, () => { form.Get<TreeView>("treeViewServiceBus").Nodes[0].Nodes.Clear(); form.Close(); });
                Ui.Pump(() => !thread.IsAlive, 30);
            }
        }

        /// <summary>
        /// Runs the action on the program's own thread; this thread keeps pumping meanwhile, since
        /// Mono's windows of both threads may wait on each other.
        /// </summary>
        public static T OnWindow<T>(Form1 form, Func<T> action)
        {
            var result = form.BeginInvoke(action);
            Ui.Pump(() => result.IsCompleted, 30);
            return (T)form.EndInvoke(result);
        }

        public static void OnWindow(Form1 form, Action action)
        {
            OnWindow<object>(form, () => { action(); return null; });
        }
    }
}
