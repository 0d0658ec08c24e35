using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;
using System.Xml.Linq;
using Microsoft.ServiceBus.Messaging;

namespace WelvaLix.Tools.ServiceBusTester
{
    /// <summary>The tester's own pipe endpoint: messages forwarded to a consumer's TesterAddress.</summary>
    [ServiceContract]
    public interface IGenericOneWayContract
    {
        [OperationContract(IsOneWay = true, Action = "*")]
        void ProcessMessage(Message message);
    }

    /// <summary>The REST endpoint: what the tree holds, by entity group.</summary>
    [ServiceContract]
    public interface IBrokerMessage
    {
        [OperationContract]
        [WebGet(UriTemplate = "/{entities}")]
        XElement GetEntities(string entities);
    }

    /// <summary>Reaches the window through the host extension that Program adds.</summary>
    [ServiceBehavior(AddressFilterMode = AddressFilterMode.Prefix)]
    public class TesterService : IGenericOneWayContract, IBrokerMessage
    {
        static Form1 Tester
        {
            get { return OperationContext.Current.Host.Extensions.Find<Form1>(); }
        }

        /// <summary>A consumer's TesterAddress ends with its HostName, which names the node.</summary>
        public void ProcessMessage(Message message)
        {
            var bmp = message.Properties[BrokeredMessageProperty.Name] as BrokeredMessageProperty;
            string body;
            using (var reader = message.GetReaderAtBodyContents())
                body = reader.ReadOuterXml();
            Tester.ReceiveMessage(message.Headers.To.Segments.Last(), body, BrokeredMessageProperty2.From(bmp));
        }

        /// <summary>Another name than the groups' is answered 404 with the names that exist.</summary>
        public XElement GetEntities(string entities)
        {
            var answer = Tester.GetEntities(entities);
            if (answer != null)
                return answer;
            WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.NotFound;
            return new XElement("Error", string.Format("Unknown entities '{0}': Receivers, Senders, Subscribers or Publishers", entities));
        }
    }
}
