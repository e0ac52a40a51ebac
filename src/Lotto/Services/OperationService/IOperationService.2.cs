namespace BrineRia.Lotto.Services.OperationService
{
    using System.Net.Security;
    using System.ServiceModel;
    using System.CodeDom.Compiler;


    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="OperationService.IOperationService")]
    public interface IOperationService
    {
        [OperationContractAttribute(Action="http://tempuri.org/IOperationService/CheckBalances", ReplyAction="http://tempuri.org/IOperationService/CheckBalancesResponse")]
        BalanceDTO[] CheckBalances(string userId, string password);

        [OperationContractAttribute(Action="http://tempuri.org/IOperationService/CheckOrangeBalances", ReplyAction="http://tempuri.org/IOperationService/CheckOrangeBalancesResponse")]
        string CheckOrangeBalances(string userId, string password);

        [OperationContractAttribute(Action="http://tempuri.org/IOperationService/CheckClaroBalances", ReplyAction="http://tempuri.org/IOperationService/CheckClaroBalancesResponse")]
        string CheckClaroBalances(string userId, string password);

        [OperationContractAttribute(Action="http://tempuri.org/IOperationService/OrangeRechargeSale", ReplyAction="http://tempuri.org/IOperationService/OrangeRechargeSaleResponse")]
        int OrangeRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto);

        [OperationContractAttribute(Action="http://tempuri.org/IOperationService/OrangeRechargeVoid", ReplyAction="http://tempuri.org/IOperationService/OrangeRechargeVoidResponse")]
        int OrangeRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode);

        [OperationContractAttribute(Action="http://tempuri.org/IOperationService/ApplyBalances", ReplyAction="http://tempuri.org/IOperationService/ApplyBalancesResponse")]
        void ApplyBalances(string userId, string password);

        [OperationContractAttribute(Action="http://tempuri.org/IOperationService/ClaroRechargeSale", ReplyAction="http://tempuri.org/IOperationService/ClaroRechargeSaleResponse")]
        int ClaroRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto);

        [OperationContractAttribute(Action="http://tempuri.org/IOperationService/ClaroRechargeVoid", ReplyAction="http://tempuri.org/IOperationService/ClaroRechargeVoidResponse")]
        int ClaroRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode);

        [OperationContractAttribute(Action="http://tempuri.org/IOperationService/VivaRechargeSale", ReplyAction="http://tempuri.org/IOperationService/VivaRechargeSaleResponse")]
        int VivaRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto);

        [OperationContractAttribute(Action="http://tempuri.org/IOperationService/VivaRechargeVoid", ReplyAction="http://tempuri.org/IOperationService/VivaRechargeVoidResponse")]
        int VivaRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode);

        [OperationContractAttribute(Action="http://tempuri.org/IOperationService/TricomRechargeSale", ReplyAction="http://tempuri.org/IOperationService/TricomRechargeSaleResponse")]
        int TricomRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto);

        [OperationContractAttribute(Action="http://tempuri.org/IOperationService/TricomRechargeVoid", ReplyAction="http://tempuri.org/IOperationService/TricomRechargeVoidResponse")]
        int TricomRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode);
    }
}
