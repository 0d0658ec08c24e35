/*
 * Starts a Windows Forms tester window and hosts a WCF service in the same process. The service
 * gets two endpoints: a named-pipe endpoint for the one-way contract, and a web HTTP endpoint on
 * the first free port from a list. The form is added to the host's extensions before the host
 * opens. The HTTP address goes back through form.Tag and sets the window title. Startup errors are
 * shown in the form instead of ending the program, and the host is shut down after the form
 * closes.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows.Forms;

namespace WelvaLix.Tools.ServiceBusTester {
    static class Program {
        [STAThread]
        static void Main() {
           ServiceHost host=null;
           
           try {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                var form = new Form1();

                try
                {
                    string baseAddress = null;

                    string setting = ConfigurationManager.AppSettings["rangeOfPorts"];
                    // A comma-separated setting such as "9000,9001" gives [9000, 9001]. A
                    // non-numeric entry throws, and the catch below shows that error in the form.
                    var rangeOfPorts = !string.IsNullOrEmpty(setting)
                                           ? setting.Split(',').Select(n => Convert.ToInt32(n)).ToArray()
                                           : new[] { 10100, 10101, 10102, 10103, 10104, 10105, 10106, 10107, 10108, 10109 };

                    var activeTcpListeners = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners();
                    for (int i = 0; i < rangeOfPorts.Length; i++ )
                    {
                       if (activeTcpListeners.FirstOrDefault(p => p.Port == rangeOfPorts[i]) == null)
                       {
                          baseAddress = string.Format("http://localhost:{0}/sb",rangeOfPorts[i]);
                          break;
                       }
                    }

                    if (string.IsNullOrEmpty(baseAddress))
                       throw new Exception("Not available port in the range 10100-10109");

                    // The process id makes the pipe address unique to each running instance.
                    var adr = new EndpointAddress("net.pipe://localhost/ServiceBusTester_" + Process.GetCurrentProcess().Id);
                    var internalEp = new ServiceEndpoint(
                        ContractDescription.GetContract(typeof (IGenericOneWayContract)), 
                        new NetNamedPipeBinding(NetNamedPipeSecurityMode.None), 
                        adr);

                    var adrHttp = new EndpointAddress(baseAddress);
                    var externalEp = new ServiceEndpoint(
                       ContractDescription.GetContract(typeof(IBrokerMessage)),
                       new WebHttpBinding(),
                       adrHttp);
                    externalEp.Behaviors.Add(new WebHttpBehavior());

                    host = new ServiceHost(typeof (TesterService));
                    host.AddServiceEndpoint(internalEp);
                    host.AddServiceEndpoint(externalEp);

                    host.Extensions.Add(form);
                    
                    host.Open();

                    // Tag is set only after Open succeeds, so the title shows a port only when
                    // hosting started.
                    form.Tag = externalEp.Address.Uri;

                }
                catch(Exception ex)
                {
                    form.ShowText(ex.Message);
                }

               var uri = form.Tag as Uri;
               form.Text = uri != null ? string.Format("[{0}] Service Bus Tester", uri.Port) : "Service Bus Tester";
               Application.Run(form);

           }
                finally
                {
                    // A faulted host is aborted because Close on it would throw.
                    if (host!=null && host.State==CommunicationState.Faulted) host.Abort();
                    else if (host!=null && host.State==CommunicationState.Opened) host.Close();
                }
        }
    }
}
