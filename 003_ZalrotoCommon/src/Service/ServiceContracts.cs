using System;
using System.ServiceModel;

namespace Zalroto.Common.Service
{
    /// <summary>
    /// WCF contract for commands sent to the app, in its own namespace so it stays distinct from
    /// the service-side contract below.
    /// </summary>
    [ServiceContract(Namespace = "http://WCF.Zalroto.ClientCommand")]
    public interface IAppOperations
    {
        [OperationContract]
        void ShowWindow();

        [OperationContract]
        void SetCredentials(string base64);
    }

    /// <summary>
    /// These operations return void but are not marked one-way, so WCF treats them as request-reply
    /// and callers wait until each call completes.
    /// </summary>
    [ServiceContract(Namespace = "http://WCF.Zalroto.ServiceCommand")]
    public interface ISvcOperations
    {
        [OperationContract]
        void ActivateOrLaunch(String base64, bool autostarted);

        [OperationContract]
        void StartHeartbeat(IntPtr handle, int id);

        [OperationContract]
        void NotifyAgentShutdown();
    }
}
