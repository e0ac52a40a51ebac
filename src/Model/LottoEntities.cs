/*
 * Declares the Entity Framework entity classes of the LottoModel conceptual model: lotteries, bet
 * types, bets with their detail lines, draw results, commission, payment and bet-limit profiles
 * with their detail rows, restricted numbers, bet compatibility rules and a surplus record. Every
 * scalar property reads and writes through the Get and Set inherited from EntityBase rather than
 * through a backing field. Every navigation property is built by One or Many from a relationship
 * name and role, and these must match its EdmRelationshipNavigationProperty attribute.
 * StoringCenter, SportBook, Terminal, User and Gambler are small key-bearing entities that bets,
 * profiles and restrictions point to. The ITrackable types all carry the same CreatedBy,
 * CreationDate, ModifiedBy and ModifiedDate columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Core.Objects.DataClasses;
using BrineRia.Model.Tracking;

namespace BrineRia.Model
{
    /// <summary>
    /// Maps to the LottoModel entity type StoringCenter. It holds only a key, a second numeric
    /// identifier and a status byte, and it is referenced from Bet, RestrictedNumberEntity and the
    /// three profile types, none of which it navigates back to.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "StoringCenter")]
    public class StoringCenter : EntityBase
    {
        /// <summary>
        /// The entity key. Associations in the model bind to this Id and not to StoringCenterId, so
        /// two rows can share a StoringCenterId without affecting which bets or profiles link to
        /// them.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// A separate non-key column that is independent of Id. Nothing here keeps the two equal or
        /// makes StoringCenterId unique.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public int StoringCenterId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
    }
    /// <summary>
    /// Maps to the LottoModel entity type SportBook, with the same shape as StoringCenter plus a
    /// PartnershipId column. It is reached from Bet, RestrictedNumberEntity and the profile types,
    /// and has no navigation properties of its own.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "SportBook")]
    public class SportBook : EntityBase
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int SportBookId { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// A plain non-nullable int with no relationship declared in this model, so no navigation
        /// property can reach a partnership from here.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public int PartnershipId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
    }
    /// <summary>
    /// Maps to the LottoModel entity type Terminal: a key, a separate TerminalId column and a
    /// status. Terminals are referenced from Bet, RestrictedNumberEntity and the profile types
    /// only.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "Terminal")]
    public class Terminal : EntityBase
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int TerminalId { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
    }
    /// <summary>
    /// Maps to the LottoModel entity type User. Unlike the other small entities, its key is a Guid
    /// and there is no separate numeric id column.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "User")]
    public class User : EntityBase
    {
        /// <summary>
        /// The Guid key. Links from Bet.User and the profile Users collections resolve through this
        /// value.
        /// </summary>
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public Guid UserId { get => Get<Guid>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
    }
    /// <summary>
    /// Maps to the LottoModel entity type Gambler, which carries nothing but its key. Bet can point
    /// to one through GamblerReference.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "Gambler")]
    public class Gambler : EntityBase
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
    }
    /// <summary>
    /// Maps to the LottoModel entity type Lottery. It combines draw configuration (digits per
    /// prize, number of prizes, per-weekday flags and close times) with audit columns. It is the
    /// parent end of results, commission and payment profile details, and its compatible bet types.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "Lottery")]
    public class Lottery : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Required and StringLength(50) are DataAnnotations metadata and take effect only where a
        /// validator runs. IsNullable = false is a separate rule in the model metadata, so a
        /// too-long name can still reach the store if nothing validates it first.
        /// </summary>
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string Name { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// DigitsPerPrize and PrizesNumber are plain non-nullable ints. Nothing in this class
        /// bounds them or relates them to Result.Prizes or BetType.DigitNumbers.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public int DigitsPerPrize { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int PrizesNumber { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// One nullable flag per weekday, Sunday through Saturday. Null is a distinct stored state
        /// from false, so code that reads these must decide what a missing value means, for example
        /// by testing with == true.
        /// </summary>
        [EdmScalarProperty] public bool? Sun { get => Get<bool?>(); set => Set(value); }
        [EdmScalarProperty] public bool? Mon { get => Get<bool?>(); set => Set(value); }
        [EdmScalarProperty] public bool? Tue { get => Get<bool?>(); set => Set(value); }
        [EdmScalarProperty] public bool? Wed { get => Get<bool?>(); set => Set(value); }
        [EdmScalarProperty] public bool? Thu { get => Get<bool?>(); set => Set(value); }
        [EdmScalarProperty] public bool? Fri { get => Get<bool?>(); set => Set(value); }
        [EdmScalarProperty] public bool? Sat { get => Get<bool?>(); set => Set(value); }
        /// <summary>
        /// One nullable close time per weekday, stored independently of the matching day flag.
        /// Nothing here forces a close time to be present when, say, Mon is true, or absent when it
        /// is false.
        /// </summary>
        [EdmScalarProperty] public TimeSpan? CloseTimeSun { get => Get<TimeSpan?>(); set => Set(value); }
        [EdmScalarProperty] public TimeSpan? CloseTimeMon { get => Get<TimeSpan?>(); set => Set(value); }
        [EdmScalarProperty] public TimeSpan? CloseTimeTue { get => Get<TimeSpan?>(); set => Set(value); }
        [EdmScalarProperty] public TimeSpan? CloseTimeWed { get => Get<TimeSpan?>(); set => Set(value); }
        [EdmScalarProperty] public TimeSpan? CloseTimeThu { get => Get<TimeSpan?>(); set => Set(value); }
        [EdmScalarProperty] public TimeSpan? CloseTimeFri { get => Get<TimeSpan?>(); set => Set(value); }
        [EdmScalarProperty] public TimeSpan? CloseTimeSat { get => Get<TimeSpan?>(); set => Set(value); }
        /// <summary>
        /// Marked non-nullable in the model but not Required, so annotation validation lets a null
        /// through. Callers must fill CreatedBy, and CreationDate below, before the entity is
        /// saved.
        /// </summary>
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Nullable, so a row that has never been modified can hold null here while ModifiedBy is
        /// also null.
        /// </summary>
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// The many end of FK_Result_Lottery. Its inverse is Result.Lottery, and both sides pass
        /// the same relationship name with opposite roles ("Result" here, "Lottery" there). The
        /// string given to Many is the attribute's namespace and relationship name joined by a dot.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_Result_Lottery", "Result")] public EntityCollection<Result> Results => Many<Result>("LottoModel.FK_Result_Lottery", "Result");
        /// <summary>
        /// The inverse of CommissionProfileDetail.Lottery over FK_CommissionProfileDetail_Lottery.
        /// It lists every commission detail row tied to this lottery, whatever profile they belong
        /// to.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_CommissionProfileDetail_Lottery", "CommissionProfileDetail")] public EntityCollection<CommissionProfileDetail> CommissionProfileDetails => Many<CommissionProfileDetail>("LottoModel.FK_CommissionProfileDetail_Lottery", "CommissionProfileDetail");
        /// <summary>
        /// The inverse of ValuePaymentProfileDetail.Lottery, across all payment profiles.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_ValuePaymentProfileDetail_Lottery", "ValuePaymentProfileDetail")] public EntityCollection<ValuePaymentProfileDetail> ValuePaymentProfileDetails => Many<ValuePaymentProfileDetail>("LottoModel.FK_ValuePaymentProfileDetail_Lottery", "ValuePaymentProfileDetail");
        /// <summary>
        /// The inverse of LotteryCompatibleBetType.Lottery. Each item pairs this lottery with one
        /// BetType, and the same pair can also be reached from BetType.LotteryCompatibleBetTypes.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_LotteryCompatibleBetType_Lottery", "LotteryCompatibleBetType")] public EntityCollection<LotteryCompatibleBetType> LotteryCompatibleBetTypes => Many<LotteryCompatibleBetType>("LottoModel.FK_LotteryCompatibleBetType_Lottery", "LotteryCompatibleBetType");
    }
    /// <summary>
    /// Maps to the LottoModel entity type BetType. It holds counts and amounts that describe a bet
    /// type, and it is the target of commission, payment and limit profile details, lottery
    /// compatibility rows, bet details, restricted numbers and incompatibility rules.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "BetType")]
    public class BetType : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string Name { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// Lottos and BetNumbers are nullable, but DigitNumbers below is not, so every bet type
        /// must carry a digit count while the other two may be absent.
        /// </summary>
        [EdmScalarProperty] public int? Lottos { get => Get<int?>(); set => Set(value); }
        [EdmScalarProperty] public int? BetNumbers { get => Get<int?>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int DigitNumbers { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// ValidOffLine and MaximumOffLine are independent columns. A bet type can be valid offline
        /// with a null maximum, and nothing here clears the maximum when the flag is false.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public bool ValidOffLine { get => Get<bool>(); set => Set(value); }
        [EdmScalarProperty] public decimal? MaximumOffLine { get => Get<decimal?>(); set => Set(value); }
        [EdmScalarProperty] public decimal? WinnerAmount { get => Get<decimal?>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Collections exist only for the four profile and compatibility relationships. BetDetail,
        /// RestrictedNumber and IncompatibleBet also point to BetType but declare no collection
        /// back here, so those rows are reachable only from their own side.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_CommissionProfileDetail_BetType", "CommissionProfileDetail")] public EntityCollection<CommissionProfileDetail> CommissionProfileDetails => Many<CommissionProfileDetail>("LottoModel.FK_CommissionProfileDetail_BetType", "CommissionProfileDetail");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_ValuePaymentProfileDetail_BetType", "ValuePaymentProfileDetail")] public EntityCollection<ValuePaymentProfileDetail> ValuePaymentProfileDetails => Many<ValuePaymentProfileDetail>("LottoModel.FK_ValuePaymentProfileDetail_BetType", "ValuePaymentProfileDetail");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_LimitBetTypeProfileDetail_BetType", "LimitBetTypeProfileDetail")] public EntityCollection<LimitBetTypeProfileDetail> LimitBetTypeProfileDetails => Many<LimitBetTypeProfileDetail>("LottoModel.FK_LimitBetTypeProfileDetail_BetType", "LimitBetTypeProfileDetail");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_LotteryCompatibleBetType_BetType", "LotteryCompatibleBetType")] public EntityCollection<LotteryCompatibleBetType> LotteryCompatibleBetTypes => Many<LotteryCompatibleBetType>("LottoModel.FK_LotteryCompatibleBetType_BetType", "LotteryCompatibleBetType");
    }
    /// <summary>
    /// Maps to the LottoModel entity type Bet: a ticket header with dates, status, an optional
    /// secret code and an offline flag. It owns its BetDetail lines and points to the sportbook,
    /// terminal, user, storing center and gambler it belongs to.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "Bet")]
    public class Bet : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Date and DateDrawing are separate non-nullable columns. Nothing in this class orders
        /// them or derives one from the other.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public DateTime Date { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime DateDrawing { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        /// <summary>
        /// Optional (no Required, nullable in the model) and capped at 50 characters by annotation
        /// only.
        /// </summary>
        [StringLength(50), EdmScalarProperty] public string SecretCode { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public bool IsOffLine { get => Get<bool>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// The one end of FK_BetDetail_Bet. Its inverse is BetDetail.Bet, so adding a detail here
        /// and setting detail.Bet to this bet describe the same link.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_BetDetail_Bet", "BetDetail")] public EntityCollection<BetDetail> BetDetails => Many<BetDetail>("LottoModel.FK_BetDetail_Bet", "BetDetail");
        /// <summary>
        /// The getter and setter go straight to SportBookReference.Value, so assigning null
        /// detaches the related SportBook from this bet, and reading it returns whatever the
        /// reference currently holds. Terminal, User, StoringCenter and Gambler below follow the
        /// same pattern.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_Bet_SportBook", "SportBook")] public SportBook SportBook { get => SportBookReference.Value; set => SportBookReference.Value = value; }
        /// <summary>
        /// Exposes the EntityReference itself, which offers operations the plain property does not,
        /// such as Load. The relationship name and role must match the attribute on SportBook
        /// above, or the reference cannot be resolved.
        /// </summary>
        public EntityReference<SportBook> SportBookReference => One<SportBook>("LottoModel.FK_Bet_SportBook", "SportBook");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_Bet_Terminal", "Terminal")] public Terminal Terminal { get => TerminalReference.Value; set => TerminalReference.Value = value; }
        public EntityReference<Terminal> TerminalReference => One<Terminal>("LottoModel.FK_Bet_Terminal", "Terminal");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_Bet_User", "User")] public User User { get => UserReference.Value; set => UserReference.Value = value; }
        public EntityReference<User> UserReference => One<User>("LottoModel.FK_Bet_User", "User");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_Bet_StoringCenter", "StoringCenter")] public StoringCenter StoringCenter { get => StoringCenterReference.Value; set => StoringCenterReference.Value = value; }
        public EntityReference<StoringCenter> StoringCenterReference => One<StoringCenter>("LottoModel.FK_Bet_StoringCenter", "StoringCenter");
        /// <summary>
        /// Gambler has no collection back to Bet, so bets can be found from a gambler only by
        /// querying Bet.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_Bet_Gambler", "Gambler")] public Gambler Gambler { get => GamblerReference.Value; set => GamblerReference.Value = value; }
        public EntityReference<Gambler> GamblerReference => One<Gambler>("LottoModel.FK_Bet_Gambler", "Gambler");
    }
    /// <summary>
    /// Maps to the LottoModel entity type BetDetail: one line of a bet, holding the played numbers,
    /// an amount, a status, its parent Bet and the BetType it was played as.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "BetDetail")]
    public class BetDetail : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Numbers is nullable and not Required, unlike RestrictedNumber.Numbers. A detail line can
        /// be stored without numbers.
        /// </summary>
        [StringLength(50), EdmScalarProperty] public string Numbers { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// A nullable string column with no relationship declared, so unlike a navigation it is not
        /// checked against any entity by the model.
        /// </summary>
        [StringLength(50), EdmScalarProperty] public string LottoId { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// A non-nullable decimal. No range or sign check appears here.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public decimal Amount { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// The reference end of FK_BetDetail_Bet, mirrored by Bet.BetDetails. Setting it to another
        /// bet moves the line between the two collections.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_BetDetail_Bet", "Bet")] public Bet Bet { get => BetReference.Value; set => BetReference.Value = value; }
        public EntityReference<Bet> BetReference => One<Bet>("LottoModel.FK_BetDetail_Bet", "Bet");
        /// <summary>
        /// A one-sided link: BetType has no BetDetails collection, so the relationship can be
        /// navigated only from the detail.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_BetDetail_BetType", "BetType")] public BetType BetType { get => BetTypeReference.Value; set => BetTypeReference.Value = value; }
        public EntityReference<BetType> BetTypeReference => One<BetType>("LottoModel.FK_BetDetail_BetType", "BetType");
    }
    /// <summary>
    /// Maps to the LottoModel entity type Result: one draw outcome for a lottery, with its date,
    /// time, prize string and status.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "Result")]
    public class Result : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// The draw date and time are stored as separate columns, a DateTime and a TimeSpan, so any
        /// time part in Date is independent of Time.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public DateTime Date { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public TimeSpan Time { get => Get<TimeSpan>(); set => Set(value); }
        /// <summary>
        /// The only string here capped at 100 rather than 50 characters, and Required. Its format
        /// is not parsed or checked by this class.
        /// </summary>
        [Required, StringLength(100), EdmScalarProperty(IsNullable = false)] public string Prizes { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// The reference end of FK_Result_Lottery, mirrored by Lottery.Results.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_Result_Lottery", "Lottery")] public Lottery Lottery { get => LotteryReference.Value; set => LotteryReference.Value = value; }
        public EntityReference<Lottery> LotteryReference => One<Lottery>("LottoModel.FK_Result_Lottery", "Lottery");
    }
    /// <summary>
    /// Maps to the LottoModel entity type CommissionProfile. A named profile owns
    /// CommissionProfileDetail rows and is linked to the storing centers, users, terminals and
    /// sportbooks it applies to.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "CommissionProfile")]
    public class CommissionProfile : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string Profile { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// The inverse of CommissionProfileDetail.CommissionProfile.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_CommissionProfileDetail_CommissionProfile", "CommissionProfileDetail")] public EntityCollection<CommissionProfileDetail> Details => Many<CommissionProfileDetail>("LottoModel.FK_CommissionProfileDetail_CommissionProfile", "CommissionProfileDetail");
        /// <summary>
        /// These four links use relationship names without the FK_ prefix, and StoringCenter, User,
        /// Terminal and SportBook declare no navigation back. The links can therefore be walked
        /// only from the profile. ValuePaymentProfile and LimitBetTypeProfile repeat this pattern
        /// with their own relationship names.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "CommissionProfileStoringCenter", "StoringCenter")] public EntityCollection<StoringCenter> StoringCenters => Many<StoringCenter>("LottoModel.CommissionProfileStoringCenter", "StoringCenter");
        [EdmRelationshipNavigationProperty("LottoModel", "CommissionProfileUser", "User")] public EntityCollection<User> Users => Many<User>("LottoModel.CommissionProfileUser", "User");
        [EdmRelationshipNavigationProperty("LottoModel", "CommissionProfileTerminal", "Terminal")] public EntityCollection<Terminal> Terminals => Many<Terminal>("LottoModel.CommissionProfileTerminal", "Terminal");
        [EdmRelationshipNavigationProperty("LottoModel", "CommissionProfileSportBook", "SportBook")] public EntityCollection<SportBook> SportBooks => Many<SportBook>("LottoModel.CommissionProfileSportBook", "SportBook");
    }
    /// <summary>
    /// Maps to the LottoModel entity type CommissionProfileDetail: the commission rates of one
    /// profile for one lottery and bet type.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "CommissionProfileDetail")]
    public class CommissionProfileDetail : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Five non-nullable decimals, one per party plus OverUtilityCommission. No bound, sum or
        /// unit is enforced in this class.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public decimal UserCommission { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal TerminalCommission { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal SportBookCommission { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal StoringCenterCommission { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal OverUtilityCommission { get => Get<decimal>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Each detail points to one profile, one lottery and one bet type. Nothing here prevents
        /// two details of the same profile from naming the same lottery and bet type pair.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_CommissionProfileDetail_CommissionProfile", "CommissionProfile")] public CommissionProfile CommissionProfile { get => CommissionProfileReference.Value; set => CommissionProfileReference.Value = value; }
        public EntityReference<CommissionProfile> CommissionProfileReference => One<CommissionProfile>("LottoModel.FK_CommissionProfileDetail_CommissionProfile", "CommissionProfile");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_CommissionProfileDetail_Lottery", "Lottery")] public Lottery Lottery { get => LotteryReference.Value; set => LotteryReference.Value = value; }
        public EntityReference<Lottery> LotteryReference => One<Lottery>("LottoModel.FK_CommissionProfileDetail_Lottery", "Lottery");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_CommissionProfileDetail_BetType", "BetType")] public BetType BetType { get => BetTypeReference.Value; set => BetTypeReference.Value = value; }
        public EntityReference<BetType> BetTypeReference => One<BetType>("LottoModel.FK_CommissionProfileDetail_BetType", "BetType");
    }
    /// <summary>
    /// Maps to the LottoModel entity type ValuePaymentProfile, the payment counterpart of
    /// CommissionProfile. It has the same header columns, its own Details and the same four
    /// one-sided entity links.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "ValuePaymentProfile")]
    public class ValuePaymentProfile : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string Profile { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// The inverse of ValuePaymentProfileDetail.ValuePaymentProfile.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_ValuePaymentProfileDetail_ValuePaymentProfile", "ValuePaymentProfileDetail")] public EntityCollection<ValuePaymentProfileDetail> Details => Many<ValuePaymentProfileDetail>("LottoModel.FK_ValuePaymentProfileDetail_ValuePaymentProfile", "ValuePaymentProfileDetail");
        [EdmRelationshipNavigationProperty("LottoModel", "ValuePaymentProfileStoringCenter", "StoringCenter")] public EntityCollection<StoringCenter> StoringCenters => Many<StoringCenter>("LottoModel.ValuePaymentProfileStoringCenter", "StoringCenter");
        [EdmRelationshipNavigationProperty("LottoModel", "ValuePaymentProfileUser", "User")] public EntityCollection<User> Users => Many<User>("LottoModel.ValuePaymentProfileUser", "User");
        [EdmRelationshipNavigationProperty("LottoModel", "ValuePaymentProfileTerminal", "Terminal")] public EntityCollection<Terminal> Terminals => Many<Terminal>("LottoModel.ValuePaymentProfileTerminal", "Terminal");
        [EdmRelationshipNavigationProperty("LottoModel", "ValuePaymentProfileSportBook", "SportBook")] public EntityCollection<SportBook> SportBooks => Many<SportBook>("LottoModel.ValuePaymentProfileSportBook", "SportBook");
    }
    /// <summary>
    /// Maps to the LottoModel entity type ValuePaymentProfileDetail: the payment amounts and bet
    /// counts of one payment profile for one lottery and bet type.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "ValuePaymentProfileDetail")]
    public class ValuePaymentProfileDetail : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// TWinAmountFirst, Second, Third, TWinAmount and TWinAlterAmount are independent
        /// non-nullable decimals. No relation between them is computed or checked here.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public decimal TWinAmountFirst { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal TWinAmountSecond { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal TWinAmountThird { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal TWinAmount { get => Get<decimal>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public decimal TWinAlterAmount { get => Get<decimal>(); set => Set(value); }
        /// <summary>
        /// TWinDirectBets and TWinCombinedBets are plain ints, not decimals, and are stored as
        /// given.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public int TWinDirectBets { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public int TWinCombinedBets { get => Get<int>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Like CommissionProfileDetail, each row hangs off one profile, one lottery and one bet
        /// type, all of which have inverse collections.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_ValuePaymentProfileDetail_ValuePaymentProfile", "ValuePaymentProfile")] public ValuePaymentProfile ValuePaymentProfile { get => ValuePaymentProfileReference.Value; set => ValuePaymentProfileReference.Value = value; }
        public EntityReference<ValuePaymentProfile> ValuePaymentProfileReference => One<ValuePaymentProfile>("LottoModel.FK_ValuePaymentProfileDetail_ValuePaymentProfile", "ValuePaymentProfile");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_ValuePaymentProfileDetail_Lottery", "Lottery")] public Lottery Lottery { get => LotteryReference.Value; set => LotteryReference.Value = value; }
        public EntityReference<Lottery> LotteryReference => One<Lottery>("LottoModel.FK_ValuePaymentProfileDetail_Lottery", "Lottery");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_ValuePaymentProfileDetail_BetType", "BetType")] public BetType BetType { get => BetTypeReference.Value; set => BetTypeReference.Value = value; }
        public EntityReference<BetType> BetTypeReference => One<BetType>("LottoModel.FK_ValuePaymentProfileDetail_BetType", "BetType");
    }
    /// <summary>
    /// Maps to the LottoModel entity type LimitBetTypeProfile, the third profile kind, with the
    /// same header, Details and one-sided entity links as the commission and payment profiles.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "LimitBetTypeProfile")]
    public class LimitBetTypeProfile : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string Profile { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// The inverse of LimitBetTypeProfileDetail.Profile.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_LimitBetTypeProfileDetail_LimitBetTypeProfile", "LimitBetTypeProfileDetail")] public EntityCollection<LimitBetTypeProfileDetail> Details => Many<LimitBetTypeProfileDetail>("LottoModel.FK_LimitBetTypeProfileDetail_LimitBetTypeProfile", "LimitBetTypeProfileDetail");
        [EdmRelationshipNavigationProperty("LottoModel", "LimitBetTypeProfileStoringCenter", "StoringCenter")] public EntityCollection<StoringCenter> StoringCenters => Many<StoringCenter>("LottoModel.LimitBetTypeProfileStoringCenter", "StoringCenter");
        [EdmRelationshipNavigationProperty("LottoModel", "LimitBetTypeProfileUser", "User")] public EntityCollection<User> Users => Many<User>("LottoModel.LimitBetTypeProfileUser", "User");
        [EdmRelationshipNavigationProperty("LottoModel", "LimitBetTypeProfileTerminal", "Terminal")] public EntityCollection<Terminal> Terminals => Many<Terminal>("LottoModel.LimitBetTypeProfileTerminal", "Terminal");
        [EdmRelationshipNavigationProperty("LottoModel", "LimitBetTypeProfileSportBook", "SportBook")] public EntityCollection<SportBook> SportBooks => Many<SportBook>("LottoModel.LimitBetTypeProfileSportBook", "SportBook");
    }
    /// <summary>
    /// Maps to the LottoModel entity type LimitBetTypeProfileDetail. Unlike the other detail types
    /// it has no Lottery reference and instead stores Lottos as text.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "LimitBetTypeProfileDetail")]
    public class LimitBetTypeProfileDetail : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Required and at most 50 characters. It is a string, while BetType.Lottos is a nullable
        /// int, so the two are not interchangeable without conversion.
        /// </summary>
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string Lottos { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// The property and its reference are named Profile, but the role passed to the attribute
        /// and to One is LimitBetTypeProfile. The role must stay as it is to match the
        /// relationship's other end.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_LimitBetTypeProfileDetail_LimitBetTypeProfile", "LimitBetTypeProfile")] public LimitBetTypeProfile Profile { get => ProfileReference.Value; set => ProfileReference.Value = value; }
        public EntityReference<LimitBetTypeProfile> ProfileReference => One<LimitBetTypeProfile>("LottoModel.FK_LimitBetTypeProfileDetail_LimitBetTypeProfile", "LimitBetTypeProfile");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_LimitBetTypeProfileDetail_BetType", "BetType")] public BetType BetType { get => BetTypeReference.Value; set => BetTypeReference.Value = value; }
        /// <summary>
        /// Mirrored by BetType.LimitBetTypeProfileDetails.
        /// </summary>
        public EntityReference<BetType> BetTypeReference => One<BetType>("LottoModel.FK_LimitBetTypeProfileDetail_BetType", "BetType");
    }
    /// <summary>
    /// Maps to the LottoModel entity type RestrictedNumber: a number string for a bet type, with a
    /// start and final date, that owns the RestrictedNumberEntity rows it applies to.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "RestrictedNumber")]
    public class RestrictedNumber : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// Required here, whereas BetDetail.Numbers is optional.
        /// </summary>
        [Required, StringLength(50), EdmScalarProperty(IsNullable = false)] public string Numbers { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Non-nullable in the model but without Required, so annotation validation alone lets a
        /// null through. Like BetDetail.LottoId it is a plain string, not a relationship.
        /// </summary>
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string LottoId { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Date and FinalDate are both required. Nothing here checks that FinalDate is not before
        /// Date.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public DateTime Date { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime FinalDate { get => Get<DateTime>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// A one-sided link: BetType has no collection of restricted numbers.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_RestrictedNumber_BetType", "BetType")] public BetType BetType { get => BetTypeReference.Value; set => BetTypeReference.Value = value; }
        public EntityReference<BetType> BetTypeReference => One<BetType>("LottoModel.FK_RestrictedNumber_BetType", "BetType");
        /// <summary>
        /// The one end of FK_RestrictedNumberEntity_RestrictedNumber. RestrictedNumberEntity
        /// declares no reference back, so its owning RestrictedNumber can be found only through
        /// this collection or by query.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_RestrictedNumberEntity_RestrictedNumber", "RestrictedNumberEntity")] public EntityCollection<RestrictedNumberEntity> Entities => Many<RestrictedNumberEntity>("LottoModel.FK_RestrictedNumberEntity_RestrictedNumber", "RestrictedNumberEntity");
    }
    /// <summary>
    /// Maps to the LottoModel entity type RestrictedNumberEntity: one row of a RestrictedNumber
    /// that names a storing center, sportbook or terminal.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "RestrictedNumberEntity")]
    public class RestrictedNumberEntity : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Three separate references that each follow the Bet.SportBook pattern. Nothing in this
        /// class requires exactly one of them to be set.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_RestrictedNumberEntity_StoringCenter", "StoringCenter")] public StoringCenter StoringCenter { get => StoringCenterReference.Value; set => StoringCenterReference.Value = value; }
        public EntityReference<StoringCenter> StoringCenterReference => One<StoringCenter>("LottoModel.FK_RestrictedNumberEntity_StoringCenter", "StoringCenter");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_RestrictedNumberEntity_SportBook", "SportBook")] public SportBook SportBook { get => SportBookReference.Value; set => SportBookReference.Value = value; }
        public EntityReference<SportBook> SportBookReference => One<SportBook>("LottoModel.FK_RestrictedNumberEntity_SportBook", "SportBook");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_RestrictedNumberEntity_Terminal", "Terminal")] public Terminal Terminal { get => TerminalReference.Value; set => TerminalReference.Value = value; }
        public EntityReference<Terminal> TerminalReference => One<Terminal>("LottoModel.FK_RestrictedNumberEntity_Terminal", "Terminal");
    }
    /// <summary>
    /// Maps to the LottoModel entity type IncompatibleBet: a pair of bet types with a status.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "IncompatibleBet")]
    public class IncompatibleBet : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Both ends target BetType. The two relationships use distinct names and roles
        /// (BaseBetType and AssociatedBetType), which is what keeps the two links apart. Reusing
        /// one relationship name for both would make them the same association.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_IncompatibleBet_BaseBetType", "BaseBetType")] public BetType BaseBetType { get => BaseBetTypeReference.Value; set => BaseBetTypeReference.Value = value; }
        public EntityReference<BetType> BaseBetTypeReference => One<BetType>("LottoModel.FK_IncompatibleBet_BaseBetType", "BaseBetType");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_IncompatibleBet_AssociatedBetType", "AssociatedBetType")] public BetType AssociatedBetType { get => AssociatedBetTypeReference.Value; set => AssociatedBetTypeReference.Value = value; }
        public EntityReference<BetType> AssociatedBetTypeReference => One<BetType>("LottoModel.FK_IncompatibleBet_AssociatedBetType", "AssociatedBetType");
    }
    /// <summary>
    /// Maps to the LottoModel entity type LotteryCompatibleBetType, a link row between one Lottery
    /// and one BetType with an IsMandatory flag and a status.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "LotteryCompatibleBetType")]
    public class LotteryCompatibleBetType : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        /// <summary>
        /// A non-nullable flag on the pair itself, so the same bet type can be mandatory for one
        /// lottery and optional for another.
        /// </summary>
        [EdmScalarProperty(IsNullable = false)] public bool IsMandatory { get => Get<bool>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Both references have inverse collections, Lottery.LotteryCompatibleBetTypes and
        /// BetType.LotteryCompatibleBetTypes. Nothing here stops the same lottery and bet type from
        /// being paired twice.
        /// </summary>
        [EdmRelationshipNavigationProperty("LottoModel", "FK_LotteryCompatibleBetType_BetType", "BetType")] public BetType BetType { get => BetTypeReference.Value; set => BetTypeReference.Value = value; }
        public EntityReference<BetType> BetTypeReference => One<BetType>("LottoModel.FK_LotteryCompatibleBetType_BetType", "BetType");
        [EdmRelationshipNavigationProperty("LottoModel", "FK_LotteryCompatibleBetType_Lottery", "Lottery")] public Lottery Lottery { get => LotteryReference.Value; set => LotteryReference.Value = value; }
        public EntityReference<Lottery> LotteryReference => One<Lottery>("LottoModel.FK_LotteryCompatibleBetType_Lottery", "Lottery");
    }
    /// <summary>
    /// Maps to the LottoModel entity type Surplus, which carries only a key, a status and the audit
    /// columns, with no relationships.
    /// </summary>
    [EdmEntityType(NamespaceName = "LottoModel", Name = "Surplus")]
    public class Surplus : EntityBase, ITrackable
    {
        [EdmScalarProperty(EntityKeyProperty = true, IsNullable = false)] public int Id { get => Get<int>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public byte Status { get => Get<byte>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty(IsNullable = false)] public string CreatedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty(IsNullable = false)] public DateTime CreationDate { get => Get<DateTime>(); set => Set(value); }
        [StringLength(50), EdmScalarProperty] public string ModifiedBy { get => Get<string>(); set => Set(value); }
        [EdmScalarProperty] public DateTime? ModifiedDate { get => Get<DateTime?>(); set => Set(value); }
    }
}
