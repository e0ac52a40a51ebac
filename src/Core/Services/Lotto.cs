/*
 * Declares the lottery service contracts. They cover results, bet types and their
 * incompatibilities, lotteries, bets and bet details, surpluses, restricted numbers and scrutiny,
 * plus the value-payment, commission and limit profiles. Most lookups return IQueryable for
 * further composition. The profile listings and the paged bet listing return IEnumerable with a
 * total count through an out parameter. Profile details are replaced in bulk from DTO sequences,
 * and the example configures AutoMapper maps for those DTO types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrineRia.Model;
using BrineRia.Model.Lotto;
namespace BrineRia.Core.Services.Lotto
{
    public interface IResultService
    {
        IQueryable<Result> GetResults();
        IQueryable<Result> GetResults(int LottoId);
        IQueryable<Result> GetResults(DateTime Date);
        /// <summary>
        /// A result is addressed either by key or by its lottery id and drawing date.
        /// </summary>
        Result GetResult(int LottoId, DateTime Date);
        Result GetResult(int Id);
        bool AddResult(Result ResultToAdd);
        bool UpdateResult(Result ResultToEdit);
        bool DeleteResult(int id);
    }
    public interface IIncompatibleBetService
    {
        IQueryable<IncompatibleBet> GetIncompatibleBetTypes();
        IncompatibleBet GetIncompatibleBetType(int betTypeId);
        IQueryable<IncompatibleBet> GetIncompatibleBetTypes(int betTypeId);
        /// <summary>
        /// The argument order here is associated then base, while VerifyIncompatibleBetType takes
        /// base then associate, so callers must order each call accordingly.
        /// </summary>
        bool AddIncompatibleBetType(int associatedBetTypeId, int baseBetTypeId);
        bool VerifyIncompatibleBetType(int baseBetTypeId, int associateBetTypeId);
        bool DeleteIncompatibleBetType(int id);
        /// <summary>
        /// Receives the whole list of incompatible bet type ids for one bet type in a single call.
        /// </summary>
        bool UpdateBetCompatibilities(int betTypeId, List<int> incompatibleBetTypesIds);
        bool DeleteIncompatibleBets(int id);
    }
    public interface IBetTypeService
    {
        IQueryable<BetType> GetBetTypes();
        BetType GetBetType(int id);
        /// <summary>
        /// Receives the complete compatible and mandatory lottery id sets of one bet type in a
        /// single call.
        /// </summary>
        void UpdateLotteryCompatibilities(int BetTypeId, IEnumerable<int> CompatibleLotteries, IEnumerable<int> MandatoryLotteries);
        bool AddBetType(BetType BetTypeToAdd);
        bool UpdateBetType(BetType betTypeToEdit);
        bool DeleteBetType(int id);
    }
    public interface ISurplusService
    {
        IQueryable<Surplus> GetSurpluses();
        Surplus GetSurplus(int id);
        bool AddSurplus(Surplus surplusToAdd);
        bool UpdateSurplus(Surplus surplusToEdit);
        bool DeleteSurplus(int id);
    }
    public interface ILottoService
    {
        IQueryable<Lottery> GetLotteries();
        Lottery GetLotto(int id);
        /// <summary>
        /// Returns void, unlike the other Add methods, so no success flag comes back.
        /// </summary>
        void AddLotto(Lottery Lottery);
        bool UpdateLotto(Lottery lottoToEdit);
        bool DeleteLotto(int id);
    }
    public interface IBetDetailService
    {
        IQueryable<BetDetail> GetBetDetails();
        IQueryable<BetDetail> GetBetDetails(int betId);
        BetDetail GetBetDetail(int id);
        bool AddBetDetail(BetDetail betDetail);
        /// <summary>
        /// UpdateBet and DeleteBet on this contract take a BetDetail and a detail id.
        /// </summary>
        bool UpdateBet(BetDetail betDetailToUpdate);
        void DeleteBet(int id);
    }
    public interface IBetService
    {
        IQueryable<Bet> GetBets();
        IQueryable<Bet> GetBets(DateTime Date);
        IQueryable<Bet> GetBets(int BanStoringCenterId);
        IQueryable<Bet> GetPendingBets();
        IQueryable<Bet> GetPendingBetsByDate(DateTime Date);
        Bet GetBet(int Id);
        /// <summary>
        /// Voiding and paying need the current user, an admin id with its password, and
        /// DirectAuthorizationEnabled. Both answer with a composed result rather than a bool.
        /// </summary>
        ComposedVoidBetResult VoidBet(int BetId, string CurrentUserName, Guid AdminUserId, string AuthPassword, bool DirectAuthorizationEnabled);
        ComposedPayBetResult PayBet(int BetId, string CurrentUserName, Guid AdminUserId, string AuthPassword, bool DirectAuthorizationEnabled);
        bool UpdateBet(Bet BetToUpdate);
        /// <summary>
        /// The TimeSpan overloads take a count of days, while the DateRange overloads take explicit
        /// bounds.
        /// </summary>
        IQueryable<Bet> GetBetsByTimeSpan(int NumberOfDays);
        IQueryable<Bet> GetWinnerBetsByTimeSpan(int NumberOfDays);
        IQueryable<Bet> GetBetsByDateRange(DateTime StartDate, DateTime EndDate);
        IQueryable<Bet> GetWinnerBetsByDateRange(DateTime StartDate, DateTime EndDate);
        IQueryable<BetDetail> GetBetTypesByTimeSpan(int NumberOfDays);
        IQueryable<BetDetail> GetBetTypesByDateRange(DateTime StartDate, DateTime EndDate);
        /// <summary>
        /// Paged listing: PageIndex and PageSize choose the page, and the sort column and order are
        /// passed as text. RecordsFound returns the count matched by Parameters.
        /// </summary>
        IEnumerable<BetDetail> GetBets(int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, GetBetsParameters Parameters, out int RecordsFound);
    }
    public interface IValuePaymentService
    {
        ValuePaymentProfile GetValuePaymentProfile(int Id);
        IEnumerable<ValuePaymentProfile> GetValuePaymentProfiles(int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, string SearchText, out int RecordsFound);
        void AddValuePaymentProfile(ValuePaymentProfile ValuePaymentProfileToAdd);
        void UpdateProfileDetails(int ValuePaymentProfileId, IEnumerable<ValuePaymentProfileDetailDTO> Details);
        bool DeleteValuePaymentProfile(int Id);
    }
    public interface IRestrictedNumberService
    {
        IQueryable<RestrictedNumber> GetRestrictedNumbers();
        RestrictedNumber GetRestrictedNumber(int Id);
        bool AddRestrictedNumber(RestrictedNumber RestrictedNumberToAdd, string[] EntityAssociations);
        bool UpdateRestrictedNumber(RestrictedNumber RestrictedNumberToEdit, string[] EntityAssociations);
        bool DeleteRestrictedNumber(int Id);
    }
    public interface ICommissionService
    {
        CommissionProfile GetCommissionProfile(int Id);
        IEnumerable<CommissionProfile> GetCommissionProfiles(int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, string SearchText, out int RecordsFound);
        void AddCommissionProfile(CommissionProfile CommisionProfileToAdd);
        void UpdateProfileDetails(int CommissionProfileId, IEnumerable<LotteryCommissionDetailDTO> Details);
        bool DeleteCommissionProfile(int Id);
    }
    public interface IBetScrutinyService
    {
        /// <summary>
        /// The example calls DateIsPendingToScrutinize before MakeBetScrutinyByDate for the same
        /// day.
        /// </summary>
        bool MakeBetScrutinyByDate(DateTime? Date);
        bool DateIsPendingToScrutinize(DateTime Date);
        IEnumerable<DatePendingToScrutinize> GetPendingDaysToScrutinize(int Results);
    }
    public interface ILimitBetTypeService
    {
        LimitBetTypeProfile GetLimitBetTypeProfile(int Id);
        IEnumerable<LimitBetTypeProfile> GetLimitBetTypeProfiles(int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, string SearchText, out int RecordsFound);
        void AddLimitBetTypeProfile(LimitBetTypeProfile LimitBetTypeProfileToAdd);
        void UpdateProfileDetails(int LimitBetTypeProfileId, IEnumerable<LimitBetTypeProfileDetailDTO> Details);
        bool DeleteLimitBetTypeProfile(int Id);
    }
}
