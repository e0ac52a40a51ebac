// Stand-in for the remote recharge operator (the operations WCF service): balances per product and
// recharges kept in memory, self-hosted with BasicHttpBinding. Credentials are accepted as passed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using BrineRia.Lotto.Services.OperationService;
namespace OperationServiceStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single)]
    public class OperationService : IOperationService
    {
        public class Balance { public int ProductId; public string ProductName; public decimal Amount, CommissionPercent, Applied; }
        public class Recharge { public int ProductId; public string ReferenceNumber, PhoneNumber; public int Amount; public bool Voided; }
        public readonly Dictionary<int, Balance> Balances = new[] { "Claro", "Orange", "Viva", "Tricom" }
            .Select((n, i) => new Balance { ProductId = i + 1, ProductName = n }).ToDictionary(b => b.ProductId);
        public readonly List<Recharge> Recharges = new List<Recharge>();
        public void Credit(int productId, decimal amount, decimal commissionPercent)
        {
            lock (this) { var b = Balances[productId]; b.Amount += amount; b.CommissionPercent = commissionPercent; }
        }
        int Sale(int productId, string referenceNumber, string phoneNumber, int amount)
        {
            lock (this)
            {
                var b = Balances[productId];
                if (amount <= 0 || b.Amount < amount) return 1;
                b.Amount -= amount;
                Recharges.Add(new Recharge { ProductId = productId, ReferenceNumber = referenceNumber, PhoneNumber = phoneNumber, Amount = amount });
                return 0;
            }
        }
        int Void(int productId, string referenceNumber)
        {
            lock (this)
            {
                var r = Recharges.FirstOrDefault(x => x.ProductId == productId && x.ReferenceNumber == referenceNumber && !x.Voided);
                if (r == null) return 1;
                r.Voided = true;
                Balances[productId].Amount += r.Amount;
                return 0;
            }
        }
        public BalanceDTO[] CheckBalances(string userId, string password)
        {
            lock (this) return Balances.Values.Select(b => new BalanceDTO { ProductId = b.ProductId, ProductName = b.ProductName, Amount = b.Amount, CommissionPercent = b.CommissionPercent }).ToArray();
        }
        public void ApplyBalances(string userId, string password)
        {
            lock (this) foreach (var b in Balances.Values) { b.Applied += b.Amount; b.Amount = 0; }
        }
        public string CheckClaroBalances(string userId, string password) { lock (this) return Balances[1].Amount.ToString(); }
        public string CheckOrangeBalances(string userId, string password) { lock (this) return Balances[2].Amount.ToString(); }
        public int ClaroRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto) => Sale(1, referenceNumber, phoneNumber, monto);
        public int OrangeRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto) => Sale(2, referenceNumber, phoneNumber, monto);
        public int VivaRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto) => Sale(3, referenceNumber, phoneNumber, monto);
        public int TricomRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto) => Sale(4, referenceNumber, phoneNumber, monto);
        public int ClaroRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode) => Void(1, referenceNumber);
        public int OrangeRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode) => Void(2, referenceNumber);
        public int VivaRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode) => Void(3, referenceNumber);
        public int TricomRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode) => Void(4, referenceNumber);
    }
    public sealed class OperationServiceHost : IDisposable
    {
        readonly ServiceHost _host;
        public OperationService Service { get; }
        OperationServiceHost(string url)
        {
            Service = new OperationService();
            _host = new ServiceHost(Service, new Uri(url));
            _host.AddServiceEndpoint(typeof(IOperationService), new BasicHttpBinding(), "");
            _host.Open();
        }
        public static OperationServiceHost Start(string url) => new OperationServiceHost(url);
        public void Dispose() { if (_host.State == CommunicationState.Opened) _host.Close(); else _host.Abort(); }
    }
}
