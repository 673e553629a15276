using System.ServiceModel;

namespace MellaLio.Server
{
    /// <summary>
    /// The SOAP service the client agents call.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IClientService
    {
        /// <summary>
        /// Registers the client's report and answers the schedule of the first rule that matches it.
        /// </summary>
        [OperationContract]
        ScheduleResult GetPowerSchedule(ClientInfo info);

        /// <summary>
        /// Records a status report of the client. Returns "OK" or the reason it could not.
        /// </summary>
        [OperationContract]
        string SetClientStatus(ClientInfo info);

        /// <summary>
        /// Records the client awake now. Returns "OK" or the reason it could not.
        /// </summary>
        [OperationContract]
        string SendClientPing(ClientInfo info);
    }
}
