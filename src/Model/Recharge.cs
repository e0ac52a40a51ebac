/*
 * Maps the recharge database onto Entity Framework's ObjectContext model. RechargeEntities opens
 * the connection and hands out one lazily created ObjectSet per entity set, and the EdmEntityType
 * and EdmScalarProperty attributes tie each entity class to the conceptual model. The
 * assembly-level EdmRelationship attributes declare every one-to-many association, and the
 * navigation properties name those same associations to reach related rows. Products link to
 * accounts, commission details and recharges; a commission profile owns its details and its user,
 * terminal, sportsbook and storing-center links; ban groups own their sportsbook details. Only the
 * ban-group association is flagged as exposing its foreign key as a scalar.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using BrineRia.Model;
using BrineRia.Model.Tracking;

[assembly: EdmRelationship("RechargeModel", "FK_RechargeAccount_RechargeProduct", "RechargeProduct", RelationshipMultiplicity.One, typeof(RechargeProduct), "RechargeAccount", RelationshipMultiplicity.Many, typeof(RechargeAccount))]
[assembly: EdmRelationship("RechargeModel", "FK_RechargeBanSportBookGroupDetail_RechargeBanSportBookGroup", "RechargeBanSportBookGroup", RelationshipMultiplicity.One, typeof(RechargeBanSportBookGroup), "RechargeBanSportBookGroupDetail", RelationshipMultiplicity.Many, typeof(RechargeBanSportBookGroupDetail), true)]
[assembly: EdmRelationship("RechargeModel", "FK_RechargeCommissionProfileDetail_RechargeCommissionProfile", "RechargeCommissionProfile", RelationshipMultiplicity.One, typeof(RechargeCommissionProfile), "RechargeCommissionProfileDetail", RelationshipMultiplicity.Many, typeof(RechargeCommissionProfileDetail))]
[assembly: EdmRelationship("RechargeModel", "FK_RechargeCommissionProfileDetail_RechargeProduct", "RechargeProduct", RelationshipMultiplicity.One, typeof(RechargeProduct), "RechargeCommissionProfileDetail", RelationshipMultiplicity.Many, typeof(RechargeCommissionProfileDetail))]
[assembly: EdmRelationship("RechargeModel", "FK_RechargeBanUserCommissionProfile_RechargeCommissionProfile", "RechargeCommissionProfile", RelationshipMultiplicity.One, typeof(RechargeCommissionProfile), "RechargeBanUserCommissionProfile", RelationshipMultiplicity.Many, typeof(RechargeBanUserCommissionProfile))]
[assembly: EdmRelationship("RechargeModel", "FK_RechargeBanTerminalCommissionProfile_RechargeCommissionProfile", "RechargeCommissionProfile", RelationshipMultiplicity.One, typeof(RechargeCommissionProfile), "RechargeBanTerminalCommissionProfile", RelationshipMultiplicity.Many, typeof(RechargeBanTerminalCommissionProfile))]
[assembly: EdmRelationship("RechargeModel", "FK_RechargeBanSportBookCommissionProfile_RechargeCommissionProfile", "RechargeCommissionProfile", RelationshipMultiplicity.One, typeof(RechargeCommissionProfile), "RechargeBanSportBookCommissionProfile", RelationshipMultiplicity.Many, typeof(RechargeBanSportBookCommissionProfile))]
[assembly: EdmRelationship("RechargeModel", "FK_RechargeBanStoringCenterCommissionProfile_RechargeCommissionProfile", "RechargeCommissionProfile", RelationshipMultiplicity.One, typeof(RechargeCommissionProfile), "RechargeBanStoringCenterCommissionProfile", RelationshipMultiplicity.Many, typeof(RechargeBanStoringCenterCommissionProfile))]
[assembly: EdmRelationship("RechargeModel", "FK_Recharge_RechargeProduct", "RechargeProduct", RelationshipMultiplicity.One, typeof(RechargeProduct), "Recharge", RelationshipMultiplicity.Many, typeof(Recharge))]
[assembly: EdmRelationship("RechargeModel", "FK_Recharge_RechargeAccount", "RechargeAccount", RelationshipMultiplicity.One, typeof(RechargeAccount), "Recharge", RelationshipMultiplicity.Many, typeof(Recharge))]

namespace BrineRia.Model
{
    /// <summary>
    /// Unit of work for the recharge model: entities loaded or added through one instance are
    /// tracked by it until ObjectContext's SaveChanges writes them back. Each instance keeps its
    /// own set cache, so different instances do not share tracked objects.
    /// </summary>
    public class RechargeEntities : ObjectContext
    {
        /// <summary>
        /// The first argument names a connection string in the application configuration; the
        /// second is the default container, so the entity set names passed to CreateObjectSet and
        /// AddObject need no container prefix.
        /// </summary>
        public RechargeEntities() : base("name=RechargeEntities", "RechargeEntities") { }

        /// <summary>
        /// Each set is created on first read and cached in the backing field declared after it, so
        /// later reads return the same ObjectSet. The string must match an entity set name in the
        /// model, or creation throws.
        /// </summary>
        public ObjectSet<RechargeAccount> RechargeAccounts => _RechargeAccounts ?? (_RechargeAccounts = CreateObjectSet<RechargeAccount>("RechargeAccounts")); ObjectSet<RechargeAccount> _RechargeAccounts;
        /// <summary>
        /// The view type is keyed on RechargeAccountId alone, so rows sharing an account id would
        /// resolve to a single tracked object.
        /// </summary>
        public ObjectSet<RechargeAccountWithStoringCenter> RechargeAccountWithStoringCenters => _RechargeAccountWithStoringCenters ?? (_RechargeAccountWithStoringCenters = CreateObjectSet<RechargeAccountWithStoringCenter>("RechargeAccountWithStoringCenters")); ObjectSet<RechargeAccountWithStoringCenter> _RechargeAccountWithStoringCenters;
        public ObjectSet<RechargeBanSportBookGroup> RechargeBanSportBookGroups => _RechargeBanSportBookGroups ?? (_RechargeBanSportBookGroups = CreateObjectSet<RechargeBanSportBookGroup>("RechargeBanSportBookGroups")); ObjectSet<RechargeBanSportBookGroup> _RechargeBanSportBookGroups;
        /// <summary>
        /// Keyed on the detail Id, so each active sportsbook membership comes back as its own row.
        /// </summary>
        public ObjectSet<RechargeBanSportBookGroupItem> RechargeBanSportBookGroupItems => _RechargeBanSportBookGroupItems ?? (_RechargeBanSportBookGroupItems = CreateObjectSet<RechargeBanSportBookGroupItem>("RechargeBanSportBookGroupItems")); ObjectSet<RechargeBanSportBookGroupItem> _RechargeBanSportBookGroupItems;
        public ObjectSet<RechargeCommissionProfile> RechargeCommissionProfiles => _RechargeCommissionProfiles ?? (_RechargeCommissionProfiles = CreateObjectSet<RechargeCommissionProfile>("RechargeCommissionProfiles")); ObjectSet<RechargeCommissionProfile> _RechargeCommissionProfiles;
        public ObjectSet<RechargeProduct> RechargeProducts => _RechargeProducts ?? (_RechargeProducts = CreateObjectSet<RechargeProduct>("RechargeProducts")); ObjectSet<RechargeProduct> _RechargeProducts;
        public ObjectSet<RechargeBanUserCommissionProfile> RechargeBanUserCommissionProfiles => _RechargeBanUserCommissionProfiles ?? (_RechargeBanUserCommissionProfiles = CreateObjectSet<RechargeBanUserCommissionProfile>("RechargeBanUserCommissionProfiles")); ObjectSet<RechargeBanUserCommissionProfile> _RechargeBanUserCommissionProfiles;
        public ObjectSet<RechargeBanTerminalCommissionProfile> RechargeBanTerminalCommissionProfiles => _RechargeBanTerminalCommissionProfiles ?? (_RechargeBanTerminalCommissionProfiles = CreateObjectSet<RechargeBanTerminalCommissionProfile>("RechargeBanTerminalCommissionProfiles")); ObjectSet<RechargeBanTerminalCommissionProfile> _RechargeBanTerminalCommissionProfiles;
        public ObjectSet<RechargeBanSportBookCommissionProfile> RechargeBanSportBookCommissionProfiles => _RechargeBanSportBookCommissionProfiles ?? (_RechargeBanSportBookCommissionProfiles = CreateObjectSet<RechargeBanSportBookCommissionProfile>("RechargeBanSportBookCommissionProfiles")); ObjectSet<RechargeBanSportBookCommissionProfile> _RechargeBanSportBookCommissionProfiles;
        public ObjectSet<RechargeBanStoringCenterCommissionProfile> RechargeBanStoringCenterCommissionProfiles => _RechargeBanStoringCenterCommissionProfiles ?? (_RechargeBanStoringCenterCommissionProfiles = CreateObjectSet<RechargeBanStoringCenterCommissionProfile>("RechargeBanStoringCenterCommissionProfiles")); ObjectSet<RechargeBanStoringCenterCommissionProfile> _RechargeBanStoringCenterCommissionProfiles;
        /// <summary>
        /// Keyed on the detail Id, so each row stands for exactly one detail of a profile.
        /// </summary>
        public ObjectSet<RechargeCommissionProfileDetailValue> RechargeCommissionProfileDetailValues => _RechargeCommissionProfileDetailValues ?? (_RechargeCommissionProfileDetailValues = CreateObjectSet<RechargeCommissionProfileDetailValue>("RechargeCommissionProfileDetailValues")); ObjectSet<RechargeCommissionProfileDetailValue> _RechargeCommissionProfileDetailValues;
        public ObjectSet<Recharge> Recharges => _Recharges ?? (_Recharges = CreateObjectSet<Recharge>("Recharges")); ObjectSet<Recharge> _Recharges;
        /// <summary>
        /// Only ban groups and commission profiles get typed add helpers; other entities are added
        /// through their ObjectSet or by adding them to a tracked parent's collection. AddObject
        /// only marks the object as Added, and nothing is written until the context saves.
        /// </summary>
        public void AddToRechargeBanSportBookGroups(RechargeBanSportBookGroup group) => AddObject("RechargeBanSportBookGroups", group);
        public void AddToRechargeCommissionProfiles(RechargeCommissionProfile profile) => AddObject("RechargeCommissionProfiles", profile);
    }

    /// <summary>
    /// Uses Enable for 1 where the other status types say Active; the 0/1 values fit the byte
    /// Status columns of the entities below.
    /// </summary>
    public enum ProfileStatus { Deleted = 0, Enable = 1 }
    /// <summary>
    /// Only the value 2 is named; any other Recharge.Status value has no member here.
    /// </summary>
    public enum RechargeStatus { Voided = 2 }
    /// <summary>
    /// Values are fixed explicitly at 1 to 4, so reordering the members keeps their numbers; an int
    /// outside that range still casts but matches no member.
    /// </summary>
    public enum RechargeProducts { Claro = 1, Orange = 2, Viva = 3, Tricom = 4 }

    /// <summary>
    /// Plain value holder that the context does not map: it has no EdmEntityType attribute, so it
    /// is never tracked or saved. Product is the enum above, not a RechargeProduct reference.
    /// </summary>
    public class RechargeBalance
    {
        public RechargeProducts Product { get; set; }
        public decimal Amount { get; set; }
        public decimal CommissionPercent { get; set; }
    }

    /// <summary>
    /// Principal end of three associations (accounts, commission details, recharges), yet it
    /// exposes no navigation collections, so related rows are reached only from the child side.
    /// </summary>
    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeProduct")]
    public class RechargeProduct : EntityBase
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int ProductId { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Required and StringLength(50) take effect only where data annotations are validated; the
        /// mapping's IsNullable = false separately forbids a null.
        /// </summary>
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string Name { get => Get<string>(); set => Set(value); }
    }

    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeAccount")]
    public class RechargeAccount : EntityBase
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int RechargeAccountId { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Limited to a single character. AccountId below is a plain int with no declared
        /// association, so the model does not check that it refers to an existing row.
        /// </summary>
        [Required, StringLength(1), EdmScalarProperty(IsNullable = false)] public string AccountType { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int AccountId { get => Get<int>(); set => Set(value); }
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string AccountName { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// A decimal, so amounts keep exact decimal fractions without binary rounding.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public decimal Balance { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// The getter returns whatever RechargeProductReference currently holds, which is null when
        /// the product has not been loaded. The setter replaces the relationship itself, because
        /// the account has no ProductId scalar to set instead.
        /// </summary>
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_RechargeAccount_RechargeProduct", "RechargeProduct")] public RechargeProduct RechargeProduct { get => RechargeProductReference.Value; set => RechargeProductReference.Value = value; }
        /// <summary>
        /// The qualified association name and the target role must match the assembly-level
        /// EdmRelationship declaration exactly, or the reference cannot be resolved.
        /// </summary>
        public EntityReference<RechargeProduct> RechargeProductReference => One<RechargeProduct>("RechargeModel.FK_RechargeAccount_RechargeProduct", "RechargeProduct");
    }

    /// <summary>An active account with the storing center it belongs to (a view).</summary>
    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeAccountWithStoringCenter")]
    public class RechargeAccountWithStoringCenter : EntityBase
    {
        /// <summary>
        /// Mirrors RechargeAccount's columns and adds ProductId and StoringCenterId as plain ints.
        /// Nothing here is navigable, so any join to products or storing centers must be made by
        /// id.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int RechargeAccountId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public string AccountType { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int AccountId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public string AccountName { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int ProductId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal Balance { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int StoringCenterId { get => Get<int>(); set => Set(value); }
    }

    /// <summary>
    /// Named group of sportsbooks under one storing center, with the member sportsbooks held as
    /// detail rows. Status is a raw byte, not an enum.
    /// </summary>
    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeBanSportBookGroup")]
    public class RechargeBanSportBookGroup : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string Name { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// A plain int, not an association, so this model neither loads nor checks the storing
        /// center.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public int StoringCenterId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// CreatedBy and CreationDate are non-nullable while ModifiedBy and ModifiedDate may be
        /// null, which fits a row that has never been edited.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Adding a detail to this collection while the group is tracked also adds the detail to
        /// the context. Because this association exposes its key, the detail's
        /// RechargeBanSportBookGroupId is filled from the group's key when changes are detected or
        /// saved.
        /// </summary>
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_RechargeBanSportBookGroupDetail_RechargeBanSportBookGroup", "RechargeBanSportBookGroupDetail")] public EntityCollection<RechargeBanSportBookGroupDetail> RechargeBanSportBookGroupDetails => Many<RechargeBanSportBookGroupDetail>("RechargeModel.FK_RechargeBanSportBookGroupDetail_RechargeBanSportBookGroup", "RechargeBanSportBookGroupDetail");
    }

    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeBanSportBookGroupDetail")]
    public class RechargeBanSportBookGroupDetail : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// The exposed foreign key of the one association declared with the foreign-key flag;
        /// setting it directly moves the detail to another group without loading either group.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public int RechargeBanSportBookGroupId { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// A plain int; the model does not check it against any sportsbook.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public int BanSportBookId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }

    /// <summary>An active sportsbook of an active ban group, with the group's storing center (a view).</summary>
    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeBanSportBookGroupItem")]
    public class RechargeBanSportBookGroupItem : EntityBase
    {
        /// <summary>
        /// RechargeBanSportBookGroupId, BanSportBookId and StoringCenterId arrive flattened in one
        /// row, so a single query by storing center yields the sportsbook ids without loading the
        /// group.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int RechargeBanSportBookGroupId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int BanSportBookId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int StoringCenterId { get => Get<int>(); set => Set(value); }
    }

    /// <summary>
    /// Owns per-product rates as detail rows and is tied to users, terminals, sportsbooks and
    /// storing centers through four separate link entities.
    /// </summary>
    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeCommissionProfile")]
    public class RechargeCommissionProfile : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string Profile { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// The detail has no profile id property, so a detail joins a profile only through this
        /// association, by adding it to this collection or by setting the relationship.
        /// </summary>
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_RechargeCommissionProfileDetail_RechargeCommissionProfile", "RechargeCommissionProfileDetail")] public EntityCollection<RechargeCommissionProfileDetail> RechargeCommissionProfileDetails => Many<RechargeCommissionProfileDetail>("RechargeModel.FK_RechargeCommissionProfileDetail_RechargeCommissionProfile", "RechargeCommissionProfileDetail");
        /// <summary>
        /// Each of these four collections links the profile to one kind of assignee; a link row
        /// holds only its own Id and the assignee id, and it reaches the profile through its
        /// reference.
        /// </summary>
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_RechargeBanUserCommissionProfile_RechargeCommissionProfile", "RechargeBanUserCommissionProfile")] public EntityCollection<RechargeBanUserCommissionProfile> RechargeBanUserCommissionProfiles => Many<RechargeBanUserCommissionProfile>("RechargeModel.FK_RechargeBanUserCommissionProfile_RechargeCommissionProfile", "RechargeBanUserCommissionProfile");
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_RechargeBanTerminalCommissionProfile_RechargeCommissionProfile", "RechargeBanTerminalCommissionProfile")] public EntityCollection<RechargeBanTerminalCommissionProfile> RechargeBanTerminalCommissionProfiles => Many<RechargeBanTerminalCommissionProfile>("RechargeModel.FK_RechargeBanTerminalCommissionProfile_RechargeCommissionProfile", "RechargeBanTerminalCommissionProfile");
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_RechargeBanSportBookCommissionProfile_RechargeCommissionProfile", "RechargeBanSportBookCommissionProfile")] public EntityCollection<RechargeBanSportBookCommissionProfile> RechargeBanSportBookCommissionProfiles => Many<RechargeBanSportBookCommissionProfile>("RechargeModel.FK_RechargeBanSportBookCommissionProfile_RechargeCommissionProfile", "RechargeBanSportBookCommissionProfile");
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_RechargeBanStoringCenterCommissionProfile_RechargeCommissionProfile", "RechargeBanStoringCenterCommissionProfile")] public EntityCollection<RechargeBanStoringCenterCommissionProfile> RechargeBanStoringCenterCommissionProfiles => Many<RechargeBanStoringCenterCommissionProfile>("RechargeModel.FK_RechargeBanStoringCenterCommissionProfile_RechargeCommissionProfile", "RechargeBanStoringCenterCommissionProfile");
    }

    /// <summary>
    /// Rates of one profile for one product. The five Commis columns are decimals with no range
    /// enforced by the model, so any value is stored as given.
    /// </summary>
    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeCommissionProfileDetail")]
    public class RechargeCommissionProfileDetail : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal CommisUser { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal CommisTerminal { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal CommisSportBook { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal CommisStoringCenter { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal CommisUserOverUtility { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// The product end has multiplicity One and no scalar key on the detail, so the product
        /// must be set through this property or RechargeProductReference before saving, or the
        /// association is left unsatisfied.
        /// </summary>
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_RechargeCommissionProfileDetail_RechargeProduct", "RechargeProduct")] public RechargeProduct RechargeProduct { get => RechargeProductReference.Value; set => RechargeProductReference.Value = value; }
        public EntityReference<RechargeProduct> RechargeProductReference => One<RechargeProduct>("RechargeModel.FK_RechargeCommissionProfileDetail_RechargeProduct", "RechargeProduct");
    }

    /// <summary>
    /// Links one user id to a commission profile; BanUserId is a plain int.
    /// </summary>
    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeBanUserCommissionProfile")]
    public class RechargeBanUserCommissionProfile : EntityBase
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int BanUserId { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// The profile end has multiplicity One, so a link saved without a profile leaves the
        /// association unsatisfied.
        /// </summary>
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_RechargeBanUserCommissionProfile_RechargeCommissionProfile", "RechargeCommissionProfile")] public RechargeCommissionProfile RechargeCommissionProfile { get => RechargeCommissionProfileReference.Value; set => RechargeCommissionProfileReference.Value = value; }
        public EntityReference<RechargeCommissionProfile> RechargeCommissionProfileReference => One<RechargeCommissionProfile>("RechargeModel.FK_RechargeBanUserCommissionProfile_RechargeCommissionProfile", "RechargeCommissionProfile");
    }

    /// <summary>
    /// Same shape as the user link, for terminal ids.
    /// </summary>
    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeBanTerminalCommissionProfile")]
    public class RechargeBanTerminalCommissionProfile : EntityBase
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int BanTerminalId { get => Get<int>(); set => Set(value); }
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_RechargeBanTerminalCommissionProfile_RechargeCommissionProfile", "RechargeCommissionProfile")] public RechargeCommissionProfile RechargeCommissionProfile { get => RechargeCommissionProfileReference.Value; set => RechargeCommissionProfileReference.Value = value; }
        public EntityReference<RechargeCommissionProfile> RechargeCommissionProfileReference => One<RechargeCommissionProfile>("RechargeModel.FK_RechargeBanTerminalCommissionProfile_RechargeCommissionProfile", "RechargeCommissionProfile");
    }

    /// <summary>
    /// Same shape as the user link, for sportsbook ids.
    /// </summary>
    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeBanSportBookCommissionProfile")]
    public class RechargeBanSportBookCommissionProfile : EntityBase
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int BanSportBookId { get => Get<int>(); set => Set(value); }
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_RechargeBanSportBookCommissionProfile_RechargeCommissionProfile", "RechargeCommissionProfile")] public RechargeCommissionProfile RechargeCommissionProfile { get => RechargeCommissionProfileReference.Value; set => RechargeCommissionProfileReference.Value = value; }
        public EntityReference<RechargeCommissionProfile> RechargeCommissionProfileReference => One<RechargeCommissionProfile>("RechargeModel.FK_RechargeBanSportBookCommissionProfile_RechargeCommissionProfile", "RechargeCommissionProfile");
    }

    /// <summary>
    /// Same shape as the user link, for storing centers. BanStoringCenterId carries no navigation,
    /// so lookups by it must go through the entity set.
    /// </summary>
    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeBanStoringCenterCommissionProfile")]
    public class RechargeBanStoringCenterCommissionProfile : EntityBase
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int BanStoringCenterId { get => Get<int>(); set => Set(value); }
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_RechargeBanStoringCenterCommissionProfile_RechargeCommissionProfile", "RechargeCommissionProfile")] public RechargeCommissionProfile RechargeCommissionProfile { get => RechargeCommissionProfileReference.Value; set => RechargeCommissionProfileReference.Value = value; }
        public EntityReference<RechargeCommissionProfile> RechargeCommissionProfileReference => One<RechargeCommissionProfile>("RechargeModel.FK_RechargeBanStoringCenterCommissionProfile_RechargeCommissionProfile", "RechargeCommissionProfile");
    }

    /// <summary>A detail of an enabled commission profile, flattened with its profile and product (a view).</summary>
    [EdmEntityType(NamespaceName = "RechargeModel", Name = "RechargeCommissionProfileDetailValue")]
    public class RechargeCommissionProfileDetailValue : EntityBase
    {
        /// <summary>
        /// RechargeCommissionProfileId, Profile and ProductId sit beside the rates in each row, so
        /// one row gives the rates for a profile and product without loading either entity.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int RechargeCommissionProfileId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public string Profile { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int ProductId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal CommisUser { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal CommisTerminal { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal CommisSportBook { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal CommisStoringCenter { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal CommisUserOverUtility { get => Get<decimal>(); set => Set(value); }
    }

    /// <summary>
    /// One recharge to a phone number, linked to the product and the account it used. Status is a
    /// raw byte; RechargeStatus names only 2 as voided. Date and CreationDate are separate columns,
    /// so the recharge date need not equal the moment the row was created.
    /// </summary>
    [EdmEntityType(NamespaceName = "RechargeModel", Name = "Recharge")]
    public class Recharge : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// The 20-character cap comes from the annotation only; the mapping just forbids null, so
        /// the limit holds only where annotations are validated.
        /// </summary>
        [Required, StringLength(20), EdmScalarProperty(IsNullable = false)] public string PhoneNumber { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime Date { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Both parent ends have multiplicity One and no scalar key here, so a recharge must be
        /// given a product and an account through these properties or their references before it is
        /// saved.
        /// </summary>
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_Recharge_RechargeProduct", "RechargeProduct")] public RechargeProduct RechargeProduct { get => RechargeProductReference.Value; set => RechargeProductReference.Value = value; }
        public EntityReference<RechargeProduct> RechargeProductReference => One<RechargeProduct>("RechargeModel.FK_Recharge_RechargeProduct", "RechargeProduct");
        /// <summary>
        /// RechargeAccount has a product link of its own; nothing in the model checks that it
        /// equals this recharge's product.
        /// </summary>
        [EdmRelationshipNavigationProperty("RechargeModel", "FK_Recharge_RechargeAccount", "RechargeAccount")] public RechargeAccount RechargeAccount { get => RechargeAccountReference.Value; set => RechargeAccountReference.Value = value; }
        public EntityReference<RechargeAccount> RechargeAccountReference => One<RechargeAccount>("RechargeModel.FK_Recharge_RechargeAccount", "RechargeAccount");
    }
}
