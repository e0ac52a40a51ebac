/*
 * Maps the lottery model for Entity Framework: the assembly attributes declare its relationships
 * and LottoEntities exposes its entity sets. Each bet may link to at most one storing center,
 * sport book, terminal, user and gambler, and bet details need both a bet and a bet type. Profile
 * details need a bet type, and commission and value payment details may also name a lottery. All
 * three profile kinds relate many-to-many to storing centers, users, terminals and sport books.
 * Sets are created on first use and cached, and the add methods insert by set name.
 */
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using BrineRia.Model;

[assembly: EdmRelationship("LottoModel", "FK_BetDetail_Bet", "Bet", RelationshipMultiplicity.One, typeof(Bet), "BetDetail", RelationshipMultiplicity.Many, typeof(BetDetail))]
[assembly: EdmRelationship("LottoModel", "FK_BetDetail_BetType", "BetType", RelationshipMultiplicity.One, typeof(BetType), "BetDetail", RelationshipMultiplicity.Many, typeof(BetDetail))]
[assembly: EdmRelationship("LottoModel", "FK_Bet_SportBook", "SportBook", RelationshipMultiplicity.ZeroOrOne, typeof(SportBook), "Bet", RelationshipMultiplicity.Many, typeof(Bet))]
[assembly: EdmRelationship("LottoModel", "FK_Bet_Terminal", "Terminal", RelationshipMultiplicity.ZeroOrOne, typeof(Terminal), "Bet", RelationshipMultiplicity.Many, typeof(Bet))]
[assembly: EdmRelationship("LottoModel", "FK_Bet_User", "User", RelationshipMultiplicity.ZeroOrOne, typeof(User), "Bet", RelationshipMultiplicity.Many, typeof(Bet))]
[assembly: EdmRelationship("LottoModel", "FK_Bet_StoringCenter", "StoringCenter", RelationshipMultiplicity.ZeroOrOne, typeof(StoringCenter), "Bet", RelationshipMultiplicity.Many, typeof(Bet))]
[assembly: EdmRelationship("LottoModel", "FK_Bet_Gambler", "Gambler", RelationshipMultiplicity.ZeroOrOne, typeof(Gambler), "Bet", RelationshipMultiplicity.Many, typeof(Bet))]
[assembly: EdmRelationship("LottoModel", "FK_Result_Lottery", "Lottery", RelationshipMultiplicity.One, typeof(Lottery), "Result", RelationshipMultiplicity.Many, typeof(Result))]
[assembly: EdmRelationship("LottoModel", "FK_CommissionProfileDetail_CommissionProfile", "CommissionProfile", RelationshipMultiplicity.One, typeof(CommissionProfile), "CommissionProfileDetail", RelationshipMultiplicity.Many, typeof(CommissionProfileDetail))]
[assembly: EdmRelationship("LottoModel", "FK_CommissionProfileDetail_Lottery", "Lottery", RelationshipMultiplicity.ZeroOrOne, typeof(Lottery), "CommissionProfileDetail", RelationshipMultiplicity.Many, typeof(CommissionProfileDetail))]
[assembly: EdmRelationship("LottoModel", "FK_CommissionProfileDetail_BetType", "BetType", RelationshipMultiplicity.One, typeof(BetType), "CommissionProfileDetail", RelationshipMultiplicity.Many, typeof(CommissionProfileDetail))]
[assembly: EdmRelationship("LottoModel", "FK_ValuePaymentProfileDetail_ValuePaymentProfile", "ValuePaymentProfile", RelationshipMultiplicity.One, typeof(ValuePaymentProfile), "ValuePaymentProfileDetail", RelationshipMultiplicity.Many, typeof(ValuePaymentProfileDetail))]
[assembly: EdmRelationship("LottoModel", "FK_ValuePaymentProfileDetail_Lottery", "Lottery", RelationshipMultiplicity.ZeroOrOne, typeof(Lottery), "ValuePaymentProfileDetail", RelationshipMultiplicity.Many, typeof(ValuePaymentProfileDetail))]
[assembly: EdmRelationship("LottoModel", "FK_ValuePaymentProfileDetail_BetType", "BetType", RelationshipMultiplicity.One, typeof(BetType), "ValuePaymentProfileDetail", RelationshipMultiplicity.Many, typeof(ValuePaymentProfileDetail))]
[assembly: EdmRelationship("LottoModel", "FK_LimitBetTypeProfileDetail_LimitBetTypeProfile", "LimitBetTypeProfile", RelationshipMultiplicity.One, typeof(LimitBetTypeProfile), "LimitBetTypeProfileDetail", RelationshipMultiplicity.Many, typeof(LimitBetTypeProfileDetail))]
[assembly: EdmRelationship("LottoModel", "FK_LimitBetTypeProfileDetail_BetType", "BetType", RelationshipMultiplicity.One, typeof(BetType), "LimitBetTypeProfileDetail", RelationshipMultiplicity.Many, typeof(LimitBetTypeProfileDetail))]
[assembly: EdmRelationship("LottoModel", "FK_RestrictedNumber_BetType", "BetType", RelationshipMultiplicity.One, typeof(BetType), "RestrictedNumber", RelationshipMultiplicity.Many, typeof(RestrictedNumber))]
[assembly: EdmRelationship("LottoModel", "FK_RestrictedNumberEntity_RestrictedNumber", "RestrictedNumber", RelationshipMultiplicity.One, typeof(RestrictedNumber), "RestrictedNumberEntity", RelationshipMultiplicity.Many, typeof(RestrictedNumberEntity))]
[assembly: EdmRelationship("LottoModel", "FK_RestrictedNumberEntity_StoringCenter", "StoringCenter", RelationshipMultiplicity.ZeroOrOne, typeof(StoringCenter), "RestrictedNumberEntity", RelationshipMultiplicity.Many, typeof(RestrictedNumberEntity))]
[assembly: EdmRelationship("LottoModel", "FK_RestrictedNumberEntity_SportBook", "SportBook", RelationshipMultiplicity.ZeroOrOne, typeof(SportBook), "RestrictedNumberEntity", RelationshipMultiplicity.Many, typeof(RestrictedNumberEntity))]
[assembly: EdmRelationship("LottoModel", "FK_RestrictedNumberEntity_Terminal", "Terminal", RelationshipMultiplicity.ZeroOrOne, typeof(Terminal), "RestrictedNumberEntity", RelationshipMultiplicity.Many, typeof(RestrictedNumberEntity))]
[assembly: EdmRelationship("LottoModel", "FK_IncompatibleBet_BaseBetType", "BaseBetType", RelationshipMultiplicity.One, typeof(BetType), "IncompatibleBet", RelationshipMultiplicity.Many, typeof(IncompatibleBet))]
[assembly: EdmRelationship("LottoModel", "FK_IncompatibleBet_AssociatedBetType", "AssociatedBetType", RelationshipMultiplicity.One, typeof(BetType), "IncompatibleBet", RelationshipMultiplicity.Many, typeof(IncompatibleBet))]
[assembly: EdmRelationship("LottoModel", "FK_LotteryCompatibleBetType_BetType", "BetType", RelationshipMultiplicity.One, typeof(BetType), "LotteryCompatibleBetType", RelationshipMultiplicity.Many, typeof(LotteryCompatibleBetType))]
[assembly: EdmRelationship("LottoModel", "FK_LotteryCompatibleBetType_Lottery", "Lottery", RelationshipMultiplicity.One, typeof(Lottery), "LotteryCompatibleBetType", RelationshipMultiplicity.Many, typeof(LotteryCompatibleBetType))]
[assembly: EdmRelationship("LottoModel", "CommissionProfileStoringCenter", "CommissionProfile", RelationshipMultiplicity.Many, typeof(CommissionProfile), "StoringCenter", RelationshipMultiplicity.Many, typeof(StoringCenter))]
[assembly: EdmRelationship("LottoModel", "CommissionProfileUser", "CommissionProfile", RelationshipMultiplicity.Many, typeof(CommissionProfile), "User", RelationshipMultiplicity.Many, typeof(User))]
[assembly: EdmRelationship("LottoModel", "CommissionProfileTerminal", "CommissionProfile", RelationshipMultiplicity.Many, typeof(CommissionProfile), "Terminal", RelationshipMultiplicity.Many, typeof(Terminal))]
[assembly: EdmRelationship("LottoModel", "CommissionProfileSportBook", "CommissionProfile", RelationshipMultiplicity.Many, typeof(CommissionProfile), "SportBook", RelationshipMultiplicity.Many, typeof(SportBook))]
[assembly: EdmRelationship("LottoModel", "ValuePaymentProfileStoringCenter", "ValuePaymentProfile", RelationshipMultiplicity.Many, typeof(ValuePaymentProfile), "StoringCenter", RelationshipMultiplicity.Many, typeof(StoringCenter))]
[assembly: EdmRelationship("LottoModel", "ValuePaymentProfileUser", "ValuePaymentProfile", RelationshipMultiplicity.Many, typeof(ValuePaymentProfile), "User", RelationshipMultiplicity.Many, typeof(User))]
[assembly: EdmRelationship("LottoModel", "ValuePaymentProfileTerminal", "ValuePaymentProfile", RelationshipMultiplicity.Many, typeof(ValuePaymentProfile), "Terminal", RelationshipMultiplicity.Many, typeof(Terminal))]
[assembly: EdmRelationship("LottoModel", "ValuePaymentProfileSportBook", "ValuePaymentProfile", RelationshipMultiplicity.Many, typeof(ValuePaymentProfile), "SportBook", RelationshipMultiplicity.Many, typeof(SportBook))]
[assembly: EdmRelationship("LottoModel", "LimitBetTypeProfileStoringCenter", "LimitBetTypeProfile", RelationshipMultiplicity.Many, typeof(LimitBetTypeProfile), "StoringCenter", RelationshipMultiplicity.Many, typeof(StoringCenter))]
[assembly: EdmRelationship("LottoModel", "LimitBetTypeProfileUser", "LimitBetTypeProfile", RelationshipMultiplicity.Many, typeof(LimitBetTypeProfile), "User", RelationshipMultiplicity.Many, typeof(User))]
[assembly: EdmRelationship("LottoModel", "LimitBetTypeProfileTerminal", "LimitBetTypeProfile", RelationshipMultiplicity.Many, typeof(LimitBetTypeProfile), "Terminal", RelationshipMultiplicity.Many, typeof(Terminal))]
[assembly: EdmRelationship("LottoModel", "LimitBetTypeProfileSportBook", "LimitBetTypeProfile", RelationshipMultiplicity.Many, typeof(LimitBetTypeProfile), "SportBook", RelationshipMultiplicity.Many, typeof(SportBook))]

namespace BrineRia.Model
{
    /// <summary>
    /// Holds one unit of work over the lottery model; entities read or added through it are tracked
    /// until the inherited SaveChanges writes them.
    /// </summary>
    public class LottoEntities : ObjectContext
    {
        /// <summary>
        /// Reads the LottoEntities connection string from configuration and uses that name as the
        /// default container. Lazy loading lets navigation properties fetch related rows, such as a
        /// bet's details, when first read, which needs this context still open.
        /// </summary>
        public LottoEntities() : base("name=LottoEntities", "LottoEntities") { ContextOptions.LazyLoadingEnabled = true; }

        /// <summary>
        /// Created once on first access and cached in the field beside it; every set property below
        /// follows this pattern, so repeated reads share one set.
        /// </summary>
        public ObjectSet<StoringCenter> StoringCenterSet => _StoringCenterSet ?? (_StoringCenterSet = CreateObjectSet<StoringCenter>("StoringCenterSet")); ObjectSet<StoringCenter> _StoringCenterSet;
        /// <summary>
        /// Sport books, like storing centers and terminals, can be optional owners of bets and of
        /// restricted number entries.
        /// </summary>
        public ObjectSet<SportBook> SportBookSet => _SportBookSet ?? (_SportBookSet = CreateObjectSet<SportBook>("SportBookSet")); ObjectSet<SportBook> _SportBookSet;
        /// <summary>
        /// A terminal can own many bets and can share each commission, value payment and limit
        /// profile with other terminals.
        /// </summary>
        public ObjectSet<Terminal> TerminalSet => _TerminalSet ?? (_TerminalSet = CreateObjectSet<Terminal>("TerminalSet")); ObjectSet<Terminal> _TerminalSet;
        /// <summary>
        /// Each lottery owns many results and compatible bet type rows, while profile details may
        /// point to a lottery or leave it empty.
        /// </summary>
        public ObjectSet<Lottery> Lotteries => _Lotteries ?? (_Lotteries = CreateObjectSet<Lottery>("Lotteries")); ObjectSet<Lottery> _Lotteries;
        /// <summary>
        /// The set name string must match the container's entity set name; the lottery is inserted
        /// on the next save.
        /// </summary>
        public void AddToLotteries(Lottery lottery) => AddObject("Lotteries", lottery);
        /// <summary>
        /// Bet types sit under bet details, profile details, restricted numbers and lottery
        /// compatibility rows, and appear twice in each incompatible bet pair.
        /// </summary>
        public ObjectSet<BetType> BetTypes => _BetTypes ?? (_BetTypes = CreateObjectSet<BetType>("BetTypes")); ObjectSet<BetType> _BetTypes;
        /// <summary>
        /// Adds in the Added state, and related objects attached to the bet type are added with it.
        /// </summary>
        public void AddToBetTypes(BetType betType) => AddObject("BetTypes", betType);
        /// <summary>
        /// Queries on this set return tracked bets, and their details load lazily through the bet's
        /// navigation while the context is open.
        /// </summary>
        public ObjectSet<Bet> Bets => _Bets ?? (_Bets = CreateObjectSet<Bet>("Bets")); ObjectSet<Bet> _Bets;
        /// <summary>
        /// Each detail belongs to exactly one bet and one bet type, so both links must be set
        /// before saving.
        /// </summary>
        public ObjectSet<BetDetail> BetDetails => _BetDetails ?? (_BetDetails = CreateObjectSet<BetDetail>("BetDetails")); ObjectSet<BetDetail> _BetDetails;
        /// <summary>
        /// Each result belongs to exactly one lottery.
        /// </summary>
        public ObjectSet<Result> Results => _Results ?? (_Results = CreateObjectSet<Result>("Results")); ObjectSet<Result> _Results;
        /// <summary>
        /// A new result needs its lottery link set, since the relationship requires one lottery per
        /// result.
        /// </summary>
        public void AddToResults(Result result) => AddObject("Results", result);
        /// <summary>
        /// Commission profiles share storing centers, users, terminals and sport books
        /// many-to-many, so one profile can cover several of each and one owner can have several
        /// profiles.
        /// </summary>
        public ObjectSet<CommissionProfile> CommissionProfiles => _CommissionProfiles ?? (_CommissionProfiles = CreateObjectSet<CommissionProfile>("CommissionProfiles")); ObjectSet<CommissionProfile> _CommissionProfiles;
        /// <summary>
        /// Adding a profile also adds new related objects reachable from it, such as its details.
        /// </summary>
        public void AddToCommissionProfiles(CommissionProfile commissionProfile) => AddObject("CommissionProfiles", commissionProfile);
        /// <summary>
        /// Value payment profiles follow the commission profile layout: details per bet type with
        /// an optional lottery, plus many-to-many links to the same four owners.
        /// </summary>
        public ObjectSet<ValuePaymentProfile> ValuePaymentProfiles => _ValuePaymentProfiles ?? (_ValuePaymentProfiles = CreateObjectSet<ValuePaymentProfile>("ValuePaymentProfiles")); ObjectSet<ValuePaymentProfile> _ValuePaymentProfiles;
        /// <summary>
        /// Adds the profile under the ValuePaymentProfiles set name; the string must match the
        /// model.
        /// </summary>
        public void AddToValuePaymentProfiles(ValuePaymentProfile valuePaymentProfile) => AddObject("ValuePaymentProfiles", valuePaymentProfile);
        /// <summary>
        /// Limit profiles relate to the same four owners, but their details name a bet type and no
        /// lottery.
        /// </summary>
        public ObjectSet<LimitBetTypeProfile> LimitBetTypeProfiles => _LimitBetTypeProfiles ?? (_LimitBetTypeProfiles = CreateObjectSet<LimitBetTypeProfile>("LimitBetTypeProfiles")); ObjectSet<LimitBetTypeProfile> _LimitBetTypeProfiles;
        /// <summary>
        /// Inserts on the next save, together with any new details attached to the profile.
        /// </summary>
        public void AddToLimitBetTypeProfiles(LimitBetTypeProfile limitBetTypeProfile) => AddObject("LimitBetTypeProfiles", limitBetTypeProfile);
        /// <summary>
        /// Unlike the other profile details, limit details have their own set here, so they can be
        /// queried directly without going through a profile.
        /// </summary>
        public ObjectSet<LimitBetTypeProfileDetail> LimitBetTypeProfileDetails => _LimitBetTypeProfileDetails ?? (_LimitBetTypeProfileDetails = CreateObjectSet<LimitBetTypeProfileDetail>("LimitBetTypeProfileDetails")); ObjectSet<LimitBetTypeProfileDetail> _LimitBetTypeProfileDetails;
        /// <summary>
        /// A restricted number needs one bet type and can own many restricted number entities.
        /// </summary>
        public ObjectSet<RestrictedNumber> RestrictedNumbers => _RestrictedNumbers ?? (_RestrictedNumbers = CreateObjectSet<RestrictedNumber>("RestrictedNumbers")); ObjectSet<RestrictedNumber> _RestrictedNumbers;
        /// <summary>
        /// The restricted number's bet type must be set before saving, as the relationship requires
        /// exactly one.
        /// </summary>
        public void AddToRestrictedNumbers(RestrictedNumber restrictedNumber) => AddObject("RestrictedNumbers", restrictedNumber);
        /// <summary>
        /// Each incompatible bet pairs a base bet type with an associated one, and both are
        /// required, through two relationships to the same type.
        /// </summary>
        public ObjectSet<IncompatibleBet> IncompatibleBets => _IncompatibleBets ?? (_IncompatibleBets = CreateObjectSet<IncompatibleBet>("IncompatibleBets")); ObjectSet<IncompatibleBet> _IncompatibleBets;
        /// <summary>
        /// Both the base and the associated bet types must be set before saving, since each end
        /// requires one.
        /// </summary>
        public void AddToIncompatibleBets(IncompatibleBet incompatibleBet) => AddObject("IncompatibleBets", incompatibleBet);
        /// <summary>
        /// Adds through the LotteryCompatibleBetTypeSet name, and each row needs one lottery and
        /// one bet type.
        /// </summary>
        public void AddToLotteryCompatibleBetTypeSet(LotteryCompatibleBetType lotteryCompatibleBetType) => AddObject("LotteryCompatibleBetTypeSet", lotteryCompatibleBetType);
        /// <summary>
        /// No relationship attribute above mentions surpluses, so these rows stand alone in the
        /// model shown.
        /// </summary>
        public ObjectSet<Surplus> Surpluses => _Surpluses ?? (_Surpluses = CreateObjectSet<Surplus>("Surpluses")); ObjectSet<Surplus> _Surpluses;
        /// <summary>
        /// Adds in the Added state, and the row is written on the next save.
        /// </summary>
        public void AddToSurpluses(Surplus surplus) => AddObject("Surpluses", surplus);
    }
}
