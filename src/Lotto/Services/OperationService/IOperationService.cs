namespace BrineRia.Lotto.Services.OperationService
{

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BalanceDTO", Namespace="http://schemas.datacontract.org/2004/07/RecargasWeb.Models")]
    [System.SerializableAttribute()]
    public partial class BalanceDTO : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged
    {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal AmountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private decimal CommissionPercentField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ProductIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProductNameField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Amount
        {
            get
            {
                return this.AmountField;
            }
            set
            {
                if ((this.AmountField.Equals(value) != true))
                {
                    this.AmountField = value;
                    this.RaisePropertyChanged("Amount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal CommissionPercent
        {
            get
            {
                return this.CommissionPercentField;
            }
            set
            {
                if ((this.CommissionPercentField.Equals(value) != true))
                {
                    this.CommissionPercentField = value;
                    this.RaisePropertyChanged("CommissionPercent");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ProductId
        {
            get
            {
                return this.ProductIdField;
            }
            set
            {
                if ((this.ProductIdField.Equals(value) != true))
                {
                    this.ProductIdField = value;
                    this.RaisePropertyChanged("ProductId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProductName
        {
            get
            {
                return this.ProductNameField;
            }
            set
            {
                if ((object.ReferenceEquals(this.ProductNameField, value) != true))
                {
                    this.ProductNameField = value;
                    this.RaisePropertyChanged("ProductName");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="OperationService.IOperationService")]
    public interface IOperationService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOperationService/CheckBalances", ReplyAction="http://tempuri.org/IOperationService/CheckBalancesResponse")]
        BrineRia.Lotto.Services.OperationService.BalanceDTO[] CheckBalances(string userId, string password);   
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOperationService/CheckOrangeBalances", ReplyAction="http://tempuri.org/IOperationService/CheckOrangeBalancesResponse")]
        string CheckOrangeBalances(string userId, string password);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOperationService/CheckClaroBalances", ReplyAction="http://tempuri.org/IOperationService/CheckClaroBalancesResponse")]
        string CheckClaroBalances(string userId, string password);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOperationService/OrangeRechargeSale", ReplyAction="http://tempuri.org/IOperationService/OrangeRechargeSaleResponse")]
        int OrangeRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOperationService/OrangeRechargeVoid", ReplyAction="http://tempuri.org/IOperationService/OrangeRechargeVoidResponse")]
        int OrangeRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOperationService/ApplyBalances", ReplyAction="http://tempuri.org/IOperationService/ApplyBalancesResponse")]
        void ApplyBalances(string userId, string password);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOperationService/ClaroRechargeSale", ReplyAction="http://tempuri.org/IOperationService/ClaroRechargeSaleResponse")]
        int ClaroRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOperationService/ClaroRechargeVoid", ReplyAction="http://tempuri.org/IOperationService/ClaroRechargeVoidResponse")]
        int ClaroRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOperationService/VivaRechargeSale", ReplyAction="http://tempuri.org/IOperationService/VivaRechargeSaleResponse")]
        int VivaRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOperationService/VivaRechargeVoid", ReplyAction="http://tempuri.org/IOperationService/VivaRechargeVoidResponse")]
        int VivaRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOperationService/TricomRechargeSale", ReplyAction="http://tempuri.org/IOperationService/TricomRechargeSaleResponse")]
        int TricomRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto);
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOperationService/TricomRechargeVoid", ReplyAction="http://tempuri.org/IOperationService/TricomRechargeVoidResponse")]
        int TricomRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode);
    }
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class OperationServiceClient : System.ServiceModel.ClientBase<IOperationService>, IOperationService
    {
        
        public OperationServiceClient()
        {
        }
        
        public OperationServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        public OperationServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public OperationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        public OperationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        public BrineRia.Lotto.Services.OperationService.BalanceDTO[] CheckBalances(string userId, string password)
        {
            return base.Channel.CheckBalances(userId, password);
        }
        
        public string CheckOrangeBalances(string userId, string password)
        {
            return base.Channel.CheckOrangeBalances(userId, password);
        }
        
        public string CheckClaroBalances(string userId, string password)
        {
            return base.Channel.CheckClaroBalances(userId, password);
        }
        
        public int OrangeRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto)
        {
            return base.Channel.OrangeRechargeSale(userId, password, entidad_venta, referenceNumber, phoneNumber, monto);
        }
        
        public int OrangeRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode)
        {
            return base.Channel.OrangeRechargeVoid(userId, password, branch, referenceNumber, errorCode);
        }
        
        public void ApplyBalances(string userId, string password)
        {
            base.Channel.ApplyBalances(userId, password);
        }
        
        public int ClaroRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto)
        {
            return base.Channel.ClaroRechargeSale(userId, password, entidad_venta, referenceNumber, phoneNumber, monto);
        }
        
        public int ClaroRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode)
        {
            return base.Channel.ClaroRechargeVoid(userId, password, branch, referenceNumber, errorCode);
        }
        
        public int VivaRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto)
        {
            return base.Channel.VivaRechargeSale(userId, password, entidad_venta, referenceNumber, phoneNumber, monto);
        }
        
        public int VivaRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode)
        {
            return base.Channel.VivaRechargeVoid(userId, password, branch, referenceNumber, errorCode);
        }
        
        public int TricomRechargeSale(string userId, string password, string entidad_venta, string referenceNumber, string phoneNumber, int monto)
        {
            return base.Channel.TricomRechargeSale(userId, password, entidad_venta, referenceNumber, phoneNumber, monto);
        }
        
        public int TricomRechargeVoid(string userId, string password, string branch, string referenceNumber, string errorCode)
        {
            return base.Channel.TricomRechargeVoid(userId, password, branch, referenceNumber, errorCode);
        }
    }
}
