/*
 * Maps the accounting tables to Entity Framework ObjectContext entities. The assembly-level
 * EdmRelationship attributes declare seven one-to-many links: aggregates own their expense, income
 * and payment details; codes own expense and income details; machine types own machines; and
 * machines own machine details. AccountingEntities exposes one ObjectSet and one AddTo method per
 * entity. Each entity class stores its properties through Get and Set of EntityBase and reaches
 * related entities by relationship and role name, which must match those attributes. Every entity
 * carries a byte Status and the ITrackable creation and modification fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using BrineRia.Model;
using BrineRia.Model.Tracking;

[assembly: EdmRelationship("AccountingModel", "FK_ExpenseDetail_AggregateExpense", "AggregateExpense", RelationshipMultiplicity.One, typeof(AggregateExpense), "ExpenseDetail", RelationshipMultiplicity.Many, typeof(ExpenseDetail))]
[assembly: EdmRelationship("AccountingModel", "FK_ExpenseDetail_ExpenseCode", "ExpenseCode", RelationshipMultiplicity.One, typeof(ExpenseCode), "ExpenseDetail", RelationshipMultiplicity.Many, typeof(ExpenseDetail))]
[assembly: EdmRelationship("AccountingModel", "FK_IncomeDetail_AggregateIncome", "AggregateIncome", RelationshipMultiplicity.One, typeof(AggregateIncome), "IncomeDetail", RelationshipMultiplicity.Many, typeof(IncomeDetail))]
[assembly: EdmRelationship("AccountingModel", "FK_IncomeDetail_IncomeCode", "IncomeCode", RelationshipMultiplicity.One, typeof(IncomeCode), "IncomeDetail", RelationshipMultiplicity.Many, typeof(IncomeDetail))]
[assembly: EdmRelationship("AccountingModel", "FK_PaymentDetail_AggregatePayment", "AggregatePayment", RelationshipMultiplicity.One, typeof(AggregatePayment), "PaymentDetail", RelationshipMultiplicity.Many, typeof(PaymentDetail))]
[assembly: EdmRelationship("AccountingModel", "FK_Machine_MachineType", "MachineType", RelationshipMultiplicity.One, typeof(MachineType), "Machine", RelationshipMultiplicity.Many, typeof(Machine))]
[assembly: EdmRelationship("AccountingModel", "FK_MachineDetail_Machine", "Machine", RelationshipMultiplicity.One, typeof(Machine), "MachineDetail", RelationshipMultiplicity.Many, typeof(MachineDetail))]

namespace BrineRia.Model
{
    /// <summary>
    /// Byte constants to compare with the byte Status of these entities: 1 is active, 0 deleted.
    /// </summary>
    public static class DbStatus { public const byte Active = 1; public const byte Deleted = 0; }

    /// <summary>
    /// Entities read through one instance are tracked by that instance, and the sets created here
    /// are reused for its lifetime.
    /// </summary>
    public class AccountingEntities : ObjectContext
    {
        /// <summary>
        /// The "name=" form reads the AccountingEntities connection string from configuration; the
        /// second argument is the default container name that qualifies the entity sets.
        /// </summary>
        public AccountingEntities() : base("name=AccountingEntities", "AccountingEntities") { }

        /// <summary>
        /// Each set is created on first access and kept in the backing field declared beside it, so
        /// later reads reuse the same ObjectSet instead of creating another.
        /// </summary>
        public ObjectSet<AggregateExpense> AggregateExpenses => _AggregateExpenses ?? (_AggregateExpenses = CreateObjectSet<AggregateExpense>("AggregateExpenses")); ObjectSet<AggregateExpense> _AggregateExpenses;
        /// <summary>
        /// AddObject takes the entity set name as text, and it must equal the name given to
        /// CreateObjectSet for that type.
        /// </summary>
        public void AddToAggregateExpenses(AggregateExpense aggregateExpense) => AddObject("AggregateExpenses", aggregateExpense);
        /// <summary>
        /// Income aggregates use the same lazy creation, with AggregateIncomes as the set name in
        /// both places.
        /// </summary>
        public ObjectSet<AggregateIncome> AggregateIncomes => _AggregateIncomes ?? (_AggregateIncomes = CreateObjectSet<AggregateIncome>("AggregateIncomes")); ObjectSet<AggregateIncome> _AggregateIncomes;
        public void AddToAggregateIncomes(AggregateIncome aggregateIncome) => AddObject("AggregateIncomes", aggregateIncome);
        public ObjectSet<AggregatePayment> AggregatePayments => _AggregatePayments ?? (_AggregatePayments = CreateObjectSet<AggregatePayment>("AggregatePayments")); ObjectSet<AggregatePayment> _AggregatePayments;
        public void AddToAggregatePayments(AggregatePayment aggregatePayment) => AddObject("AggregatePayments", aggregatePayment);
        public ObjectSet<ExpenseCode> ExpenseCodes => _ExpenseCodes ?? (_ExpenseCodes = CreateObjectSet<ExpenseCode>("ExpenseCodes")); ObjectSet<ExpenseCode> _ExpenseCodes;
        public void AddToExpenseCodes(ExpenseCode expenseCode) => AddObject("ExpenseCodes", expenseCode);
        public ObjectSet<ExpenseDetail> ExpenseDetails => _ExpenseDetails ?? (_ExpenseDetails = CreateObjectSet<ExpenseDetail>("ExpenseDetails")); ObjectSet<ExpenseDetail> _ExpenseDetails;
        public void AddToExpenseDetails(ExpenseDetail expenseDetail) => AddObject("ExpenseDetails", expenseDetail);
        public ObjectSet<IncomeCode> IncomeCodes => _IncomeCodes ?? (_IncomeCodes = CreateObjectSet<IncomeCode>("IncomeCodes")); ObjectSet<IncomeCode> _IncomeCodes;
        public void AddToIncomeCodes(IncomeCode incomeCode) => AddObject("IncomeCodes", incomeCode);
        public ObjectSet<IncomeDetail> IncomeDetails => _IncomeDetails ?? (_IncomeDetails = CreateObjectSet<IncomeDetail>("IncomeDetails")); ObjectSet<IncomeDetail> _IncomeDetails;
        public void AddToIncomeDetails(IncomeDetail incomeDetail) => AddObject("IncomeDetails", incomeDetail);
        public ObjectSet<Machine> Machines => _Machines ?? (_Machines = CreateObjectSet<Machine>("Machines")); ObjectSet<Machine> _Machines;
        public void AddToMachines(Machine machine) => AddObject("Machines", machine);
        public ObjectSet<MachineDetail> MachineDetails => _MachineDetails ?? (_MachineDetails = CreateObjectSet<MachineDetail>("MachineDetails")); ObjectSet<MachineDetail> _MachineDetails;
        public void AddToMachineDetails(MachineDetail machineDetail) => AddObject("MachineDetails", machineDetail);
        public ObjectSet<MachineType> MachineTypes => _MachineTypes ?? (_MachineTypes = CreateObjectSet<MachineType>("MachineTypes")); ObjectSet<MachineType> _MachineTypes;
        public void AddToMachineTypes(MachineType machineType) => AddObject("MachineTypes", machineType);
        public ObjectSet<PaymentDetail> PaymentDetails => _PaymentDetails ?? (_PaymentDetails = CreateObjectSet<PaymentDetail>("PaymentDetails")); ObjectSet<PaymentDetail> _PaymentDetails;
        /// <summary>
        /// PaymentDetails closes the list; every entity class below has exactly one set here.
        /// </summary>
        public void AddToPaymentDetails(PaymentDetail paymentDetail) => AddObject("PaymentDetails", paymentDetail);
    }

    /// <summary>
    /// The aggregate under which ExpenseDetail rows are grouped; the service looks these up by Date
    /// and SportBookId as a pair.
    /// </summary>
    [EdmEntityType(NamespaceName = "AccountingModel", Name = "AggregateExpense")]
    public class AggregateExpense : EntityBase, ITrackable
    {
        /// <summary>
        /// Entity key: EntityKeyProperty makes it the identity the context tracks the object by.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime Date { get => Get<DateTime>(); set => Set(value); }
        /// <summary>
        /// Range(1, int.MaxValue) makes 0 fail validation, so a new AggregateExpense whose
        /// SportBookId was never set is rejected.
        /// </summary>
        [Range(1, int.MaxValue), EdmScalarProperty(IsNullable = false)] public int SportBookId { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Amount has no range here, unlike the details' minimum of 0.01, so an aggregate may hold
        /// zero.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public decimal Amount { get => Get<decimal>(); set => Set(value); }
        /// <summary>
        /// Stored as a byte and compared with DbStatus.Active and DbStatus.Deleted.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// Read-only collection over the FK_ExpenseDetail_AggregateExpense link. The string passes
        /// the relationship qualified by AccountingModel and the ExpenseDetail role, exactly as the
        /// assembly attribute names them.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_ExpenseDetail_AggregateExpense", "ExpenseDetail")] public EntityCollection<ExpenseDetail> ExpenseDetails => Many<ExpenseDetail>("AccountingModel.FK_ExpenseDetail_AggregateExpense", "ExpenseDetail");
        /// <summary>
        /// CreatedBy and CreationDate are required, while ModifiedBy and ModifiedDate are nullable,
        /// so a record that was never edited can leave them empty.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Nullable, so the absence of an edit is stored as null rather than as a default date.
        /// </summary>
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }

    /// <summary>
    /// Same shape as AggregateExpense, grouping IncomeDetail rows instead.
    /// </summary>
    [EdmEntityType(NamespaceName = "AccountingModel", Name = "AggregateIncome")]
    public class AggregateIncome : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime Date { get => Get<DateTime>(); set => Set(value); }
        /// <summary>
        /// As for expenses, a SportBookId of 0 fails the Range check.
        /// </summary>
        [Range(1, int.MaxValue), EdmScalarProperty(IsNullable = false)] public int SportBookId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal Amount { get => Get<decimal>(); set => Set(value); }
        /// <summary>
        /// Same byte status convention, 1 for active and 0 for deleted, as in DbStatus.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// Collection side of FK_IncomeDetail_AggregateIncome.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_IncomeDetail_AggregateIncome", "IncomeDetail")] public EntityCollection<IncomeDetail> IncomeDetails => Many<IncomeDetail>("AccountingModel.FK_IncomeDetail_AggregateIncome", "IncomeDetail");
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }

    /// <summary>
    /// Same shape again, for PaymentDetail rows; payments have no code entity.
    /// </summary>
    [EdmEntityType(NamespaceName = "AccountingModel", Name = "AggregatePayment")]
    public class AggregatePayment : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Date and SportBookId identify the day's payment aggregate, the pair
        /// GetAggregatePayment(date, sportBookId) takes.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public DateTime Date { get => Get<DateTime>(); set => Set(value); }
        /// <summary>
        /// Range(1, int.MaxValue) again, so a SportBookId of 0 fails.
        /// </summary>
        [Range(1, int.MaxValue), EdmScalarProperty(IsNullable = false)] public int SportBookId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal Amount { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// Collection side of FK_PaymentDetail_AggregatePayment; the role string PaymentDetail
        /// matches the attribute's many end.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_PaymentDetail_AggregatePayment", "PaymentDetail")] public EntityCollection<PaymentDetail> PaymentDetails => Many<PaymentDetail>("AccountingModel.FK_PaymentDetail_AggregatePayment", "PaymentDetail");
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }

    /// <summary>
    /// A catalogue entry that expense details point to, with a required Code and Description capped
    /// at 10 and 100 characters.
    /// </summary>
    [EdmEntityType(NamespaceName = "AccountingModel", Name = "ExpenseCode")]
    public class ExpenseCode : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Required makes null or empty fail validation, and StringLength(10) rejects an
        /// 11-character code.
        /// </summary>
        [Required, StringLength(10), EdmScalarProperty(IsNullable = false)] public string Code { get => Get<string>(); set => Set(value); }
        [Required, StringLength(100), EdmScalarProperty(IsNullable = false)] public string Description { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// One code can be referenced by many expense details.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_ExpenseDetail_ExpenseCode", "ExpenseDetail")] public EntityCollection<ExpenseDetail> ExpenseDetails => Many<ExpenseDetail>("AccountingModel.FK_ExpenseDetail_ExpenseCode", "ExpenseDetail");
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }

    /// <summary>
    /// A single expense line: an amount under one AggregateExpense and one ExpenseCode.
    /// </summary>
    [EdmEntityType(NamespaceName = "AccountingModel", Name = "ExpenseDetail")]
    public class ExpenseDetail : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Range(0.01, double.MaxValue) makes 0 and negative amounts fail validation, so 0.005
        /// fails while 0.01 and 10 pass.
        /// </summary>
        [Range(0.01, double.MaxValue), EdmScalarProperty(IsNullable = false)] public decimal Amount { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// Reads and writes through AggregateExpenseReference.Value; assigning null clears the link
        /// rather than deleting the aggregate.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_ExpenseDetail_AggregateExpense", "AggregateExpense")] public AggregateExpense AggregateExpense { get => AggregateExpenseReference.Value; set => AggregateExpenseReference.Value = value; }
        /// <summary>
        /// Exposes the reference itself, so callers can Load it or set its EntityKey without
        /// fetching the aggregate.
        /// </summary>
        public EntityReference<AggregateExpense> AggregateExpenseReference => One<AggregateExpense>("AccountingModel.FK_ExpenseDetail_AggregateExpense", "AggregateExpense");
        /// <summary>
        /// The code end is declared One, so each detail belongs to exactly one code as well as to
        /// one aggregate.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_ExpenseDetail_ExpenseCode", "ExpenseCode")] public ExpenseCode ExpenseCode { get => ExpenseCodeReference.Value; set => ExpenseCodeReference.Value = value; }
        public EntityReference<ExpenseCode> ExpenseCodeReference => One<ExpenseCode>("AccountingModel.FK_ExpenseDetail_ExpenseCode", "ExpenseCode");
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }

    /// <summary>
    /// Income counterpart of ExpenseCode, with the same 10- and 100-character limits.
    /// </summary>
    [EdmEntityType(NamespaceName = "AccountingModel", Name = "IncomeCode")]
    public class IncomeCode : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [Required, StringLength(10), EdmScalarProperty(IsNullable = false)] public string Code { get => Get<string>(); set => Set(value); }
        [Required, StringLength(100), EdmScalarProperty(IsNullable = false)] public string Description { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_IncomeDetail_IncomeCode", "IncomeDetail")] public EntityCollection<IncomeDetail> IncomeDetails => Many<IncomeDetail>("AccountingModel.FK_IncomeDetail_IncomeCode", "IncomeDetail");
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }

    /// <summary>
    /// Income counterpart of ExpenseDetail: one amount under one AggregateIncome and one
    /// IncomeCode.
    /// </summary>
    [EdmEntityType(NamespaceName = "AccountingModel", Name = "IncomeDetail")]
    public class IncomeDetail : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Same 0.01 minimum as expense details.
        /// </summary>
        [Range(0.01, double.MaxValue), EdmScalarProperty(IsNullable = false)] public decimal Amount { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// As with the expense links, setting null clears the relationship.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_IncomeDetail_AggregateIncome", "AggregateIncome")] public AggregateIncome AggregateIncome { get => AggregateIncomeReference.Value; set => AggregateIncomeReference.Value = value; }
        public EntityReference<AggregateIncome> AggregateIncomeReference => One<AggregateIncome>("AccountingModel.FK_IncomeDetail_AggregateIncome", "AggregateIncome");
        /// <summary>
        /// Links to the IncomeCode; the relationship name passed to One is the full
        /// AccountingModel.FK_IncomeDetail_IncomeCode.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_IncomeDetail_IncomeCode", "IncomeCode")] public IncomeCode IncomeCode { get => IncomeCodeReference.Value; set => IncomeCodeReference.Value = value; }
        public EntityReference<IncomeCode> IncomeCodeReference => One<IncomeCode>("AccountingModel.FK_IncomeDetail_IncomeCode", "IncomeCode");
        /// <summary>
        /// The creation fields are required, as on every tracked entity here.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }

    /// <summary>
    /// A machine with a code of at most 20 characters, belonging to one MachineType and owning
    /// MachineDetail rows.
    /// </summary>
    [EdmEntityType(NamespaceName = "AccountingModel", Name = "Machine")]
    public class Machine : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// IMachineService can look machines up by this code as well as by Id.
        /// </summary>
        [Required, StringLength(20), EdmScalarProperty(IsNullable = false)] public string MachineCode { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// The MachineType end is declared One, so every machine has exactly one type, reached
        /// through MachineTypeReference.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_Machine_MachineType", "MachineType")] public MachineType MachineType { get => MachineTypeReference.Value; set => MachineTypeReference.Value = value; }
        public EntityReference<MachineType> MachineTypeReference => One<MachineType>("AccountingModel.FK_Machine_MachineType", "MachineType");
        /// <summary>
        /// Collection side of FK_MachineDetail_Machine.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_MachineDetail_Machine", "MachineDetail")] public EntityCollection<MachineDetail> MachineDetails => Many<MachineDetail>("AccountingModel.FK_MachineDetail_Machine", "MachineDetail");
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }

    /// <summary>
    /// A described entry under one Machine; Description is required and capped at 100 characters.
    /// </summary>
    [EdmEntityType(NamespaceName = "AccountingModel", Name = "MachineDetail")]
    public class MachineDetail : EntityBase, ITrackable
    {
        /// <summary>
        /// Key of the detail; the owning machine comes only through the relationship, since there
        /// is no scalar machine id column.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [Required, StringLength(100), EdmScalarProperty(IsNullable = false)] public string Description { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// Navigates to the owning machine through MachineReference.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_MachineDetail_Machine", "Machine")] public Machine Machine { get => MachineReference.Value; set => MachineReference.Value = value; }
        public EntityReference<Machine> MachineReference => One<Machine>("AccountingModel.FK_MachineDetail_Machine", "Machine");
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }

    /// <summary>
    /// A named machine category, whose machines hang off the Machines collection.
    /// </summary>
    [EdmEntityType(NamespaceName = "AccountingModel", Name = "MachineType")]
    public class MachineType : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Required with a 50-character cap, so a 51-character name fails validation.
        /// </summary>
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string Name { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// Collection side of FK_Machine_MachineType.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_Machine_MachineType", "Machine")] public EntityCollection<Machine> Machines => Many<Machine>("AccountingModel.FK_Machine_MachineType", "Machine");
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }

    /// <summary>
    /// A paid amount under one AggregatePayment, carrying a bet id and a security code as plain
    /// integers.
    /// </summary>
    [EdmEntityType(NamespaceName = "AccountingModel", Name = "PaymentDetail")]
    public class PaymentDetail : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// BetsId and SecurityCode have no navigation property, since no bet entity is mapped in
        /// this model.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public int BetsId { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// SecurityCode is an int, so a code with leading zeros cannot keep them: "0123" is stored
        /// as 123.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public int SecurityCode { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// The 0.01 minimum applies to payments too.
        /// </summary>
        [Range(0.01, double.MaxValue), EdmScalarProperty(IsNullable = false)] public decimal Amount { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// The only relationship of a payment detail; the aggregate end is declared One.
        /// </summary>
        [EdmRelationshipNavigationProperty("AccountingModel", "FK_PaymentDetail_AggregatePayment", "AggregatePayment")] public AggregatePayment AggregatePayment { get => AggregatePaymentReference.Value; set => AggregatePaymentReference.Value = value; }
        public EntityReference<AggregatePayment> AggregatePaymentReference => One<AggregatePayment>("AccountingModel.FK_PaymentDetail_AggregatePayment", "AggregatePayment");
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }
}
