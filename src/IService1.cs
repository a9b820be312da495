/*
 * Declares the service contract whose three operations each return an array of details.
 */
using System.ServiceModel;

namespace RestTutorial
{
    [ServiceContract]
    public interface IService1
    {
        [OperationContract]
        details[] UpdateData(details data);
        [OperationContract]
        details[] SendData1();
        [OperationContract]
        details[] SendData2();
    }
}
