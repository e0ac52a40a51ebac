/*
 * Declares shared value types for the lottery side: status codes stored as 0/1, the result codes
 * of voiding and paying bets, holders that pair a result code with its bet id, a filter bag for
 * bet queries, and plain DTOs for scrutiny progress, commissions, payment values and bet-type
 * limits. None of these types holds behaviour; they only carry values between callers.
 */
using System;
using System.Collections.Generic;

namespace BrineRia.Model
{
    /// <summary>
    /// Byte constants rather than an enum, so they compare directly with byte Status columns
    /// without a cast; 1 is active and 0 deleted, the same numbering as the enums below.
    /// </summary>
    public static class ActiveStatus { public const byte Active = 1; public const byte Deleted = 0; }
    public enum ConfigurationStatus { Deleted = 0, Active = 1 }
    public enum ValuePaymentProfileStatus { Deleted = 0, Active = 1 }
    public enum StoringCenterStatus { Inactive = 0, Active = 1 }

    // Start at 1 so a result never set (an unlisted return code) is not taken for Success.
    public enum VoidBetResult { Success = 1, UnauthorizedVoidError, BetNotFound, WrongBetStatus, VoidNotAllowed, UnknownError }
    /// <summary>
    /// Also starts at 1, so the implicit values follow declaration order up to BetNotWinner = 11;
    /// inserting a member in the middle renumbers every later one.
    /// </summary>
    public enum PayBetResult { Success = 1, UnauthorizedPayError, BetNotFound, TerminalDifferentSportBook, TerminalSameSportBookUnauthorizedPay, UserCantSeeNumbers, UserCantSeeGamblers, UserNoRights, InvalidPayDrawing, BetAlreadyPaid, BetNotWinner }
    /// <summary>
    /// Each holder pairs one bet id with the outcome for that bet, so the outcomes for many bets
    /// can be kept side by side.
    /// </summary>
    public class ComposedVoidBetResult { public int BetId { get; set; } public VoidBetResult Result { get; set; } }
    public class ComposedPayBetResult { public int BetId { get; set; } public PayBetResult Result { get; set; } }

    /// <summary>
    /// The id filters are plain ints, so an unset one reads as 0 rather than null.
    /// </summary>
    public class GetBetsParameters
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int StoringCenterId { get; set; }
        public int SportBookId { get; set; }
        public int BetTypeId { get; set; }
        public string Numbers { get; set; }
        public int LotteryId { get; set; }
    }
}

namespace BrineRia.Model.Lotto
{
    /// <summary>Bet detail statuses: 1 pending, 2 winner, 3 loser.</summary>
    public enum BetDetailStatus { Winner = 2 }

    public class DatePendingToScrutinize
    {
        public DateTime Date { get; set; }
        public int OfflineTicketsToScrute { get; set; }
        public int OnlineTicketsToScrute { get; set; }
        public int ResultsForDay { get; set; }
        public List<Result> Results { get; set; }
        public string MissingLotteries { get; set; }
    }

    public class LotteryCommissionDetailDTO
    {
        public int? LotteryId { get; set; }
        public int BetTypeId { get; set; }
        public decimal UserCommission { get; set; }
        public decimal TerminalCommission { get; set; }
        public decimal SportBookCommission { get; set; }
        public decimal StoringCenterCommission { get; set; }
        public decimal OverUtilityCommission { get; set; }
    }

    public class ValuePaymentProfileDetailDTO
    {
        public int? LotteryId { get; set; }
        public int BetTypeId { get; set; }
        public decimal TWinAmountFirst { get; set; }
        public decimal TWinAmountSecond { get; set; }
        public decimal TWinAmountThird { get; set; }
        public decimal TWinAmount { get; set; }
        public decimal TWinAlterAmount { get; set; }
        public int TWinDirectBets { get; set; }
        public int TWinCombinedBets { get; set; }
    }

    public class LimitBetTypeProfileDetailDTO
    {
        public int BetTypeId { get; set; }
        public string Lottos { get; set; }
    }
}
