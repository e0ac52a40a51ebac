/*
 * Serves lottery bets from an Entity Framework context: filtered Bet and BetDetail queries,
 * voiding and paying a bet through stored procedures, saving edits, and a paged detail search.
 * Most read methods return deferred IQueryable results over the held LottoEntities, so their SQL
 * runs only when the caller enumerates, and the context must still be alive then. VoidBet and
 * PayBet follow the same order: an optional OTP check, loading the bet together with Terminal,
 * User, Gambler and SportBook (whose ids become procedure arguments), then turning the procedure's
 * integer return value into a result enum.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Text.RegularExpressions;
using BrineRia.Core.Services.Lotto;
using BrineRia.Lotto.Services.Lotto;
using BrineRia.Lotto.Services.Lotto.LotteryProceduresTableAdapters;
using BrineRia.Model;
using BrineRia.Model.Tracking;
using System.Data.Entity.Core.Objects.DataClasses;

namespace BrineRia.Services.Lotto
{
    public class BetService : IBetService
    {
        /// <summary>
        /// Separates lottery ids inside BetDetail.LottoId, which the paged GetBets splits to match
        /// a single lottery.
        /// </summary>
        public static readonly char LottoIdSeparator=' ';
        /// <summary>
        /// One context is shared by every call on this instance, so the queries returned here
        /// depend on its lifetime.
        /// </summary>
        private readonly LottoEntities DB;

        /// <summary>
        /// The compiled queries are static and take the context as an argument, so every BetService
        /// instance reuses them.
        /// </summary>
        static readonly Func<LottoEntities, int, Bet> GetBetById = CompiledQuery.Compile<LottoEntities, int, Bet>(
            (Context,Id) => Context.Bets.Include("BetDetails").Include("SportBook").FirstOrDefault(P => P.Id == Id));

        static readonly Func<LottoEntities, IQueryable<Bet>> GetAllBets = CompiledQuery.Compile<LottoEntities, IQueryable<Bet>>(
            (Context) => Context.Bets.Include("BetDetails").Include("Terminal").Include("SportBook").Include("User").Include("StoringCenter").AsQueryable());

        static readonly Func<LottoEntities, int, IQueryable<Bet>> GetBetsByStoringCenter = CompiledQuery.Compile<LottoEntities, int, IQueryable<Bet>>(
            (Context,StoringCenterId) => Context.Bets.Include("BetDetails").Include("Terminal").Include("SportBook").Include("User").Include("StoringCenter").Where(x => x.StoringCenter.StoringCenterId == StoringCenterId).AsQueryable());

        /// <summary>
        /// Matches DateDrawing by exact equality, so a time part on Date must match the stored
        /// value, and it drops status 0 bets.
        /// </summary>
        static readonly Func<LottoEntities, DateTime, IQueryable<Bet>> GetBetsByDate = CompiledQuery.Compile<LottoEntities, DateTime, IQueryable<Bet>>(
            (Context,Date) => Context.Bets.Include("BetDetails").Include("SportBook").Where(Bet=> Bet.DateDrawing == Date && Bet.Status != 0).AsQueryable());

        /// <summary>
        /// Creates and owns its own context; the other constructor takes a context supplied by the
        /// caller.
        /// </summary>
        public BetService()
            : this(new LottoEntities())
        {
            
        }

        public BetService(LottoEntities DB)
        {
            this.DB = DB;
        }

        #region IBetService Members

        public IQueryable<Bet> GetBets()
        {
            return GetAllBets(DB);
        }

        public IQueryable<Bet> GetBets(DateTime Date)
        {
            return GetBetsByDate(DB,Date);
        }

        public IQueryable<Bet> GetBets(int BanStoringCenterId)
        {
            return GetBetsByStoringCenter(DB,BanStoringCenterId);
        }

        /// <summary>
        /// Pending here means Status == 1, the same status VoidBet requires before it will void.
        /// </summary>
        public IQueryable<Bet> GetPendingBets()
        {
            return GetAllBets(DB).Where(Bet => Bet.Status == 1);
        }

        public IQueryable<Bet> GetPendingBetsByDate(DateTime Date)
        {
            return GetAllBets(DB).Where(Bet => Bet.Status == 1 && Bet.DateDrawing == Date);
        }

        public Bet GetBet(int Id)
        {
            return GetBetById(DB, Id);
        }

        /// <summary>
        /// An OTP failure, a missing bet or a wrong status each returns early, before the void
        /// procedure runs.
        /// </summary>
        public ComposedVoidBetResult VoidBet(int BetId, string CurrentUserName, Guid AdminUserId, string AuthPassword, bool DirectAuthorizationEnabled)
        {
            spFacadeLotVoidBetsTableAdapter VoidTableAdapter = new spFacadeLotVoidBetsTableAdapter();
            BrineRia.Lotto.Services.Lotto.LotteryProceduresTableAdapters.spOTPVerifyOTPTableAdapter OTPTableAdapter = new spOTPVerifyOTPTableAdapter();
            ComposedVoidBetResult Result = new ComposedVoidBetResult { BetId = BetId };

            if (!DirectAuthorizationEnabled)
            {
                // The procedure signals a valid password with return value 1; any other value is
                // treated as unauthorized.
                OTPTableAdapter.VerifyOTP(new LotteryProcedures.spOTPVerifyOTPDataTable(), AdminUserId.ToString(), AuthPassword);
                if ((Int32)OTPTableAdapter.GetReturnValue() != 1)
                {
                    Result.Result = VoidBetResult.UnauthorizedVoidError;
                    return Result;
                }
            }

            // The related entities are loaded eagerly because VoidTicket needs their ids; a bet
            // without them would fail when they are dereferenced.
            Bet Bet = DB.Bets.Include("User").Include("Gambler").Include("Terminal").Include("SportBook").FirstOrDefault(x => x.Id == BetId);
            if (Bet == null)
            {
                Result.Result = VoidBetResult.BetNotFound;
                return Result;
            }

            // Only status 1 bets may be voided; every other status returns WrongBetStatus without
            // calling the procedure.
            if (Bet.Status != 1)
            {
                Result.Result = VoidBetResult.WrongBetStatus;
                return Result;
            }

            VoidTableAdapter.VoidTicket(new LotteryProcedures.spFacadeLotVoidBetsDataTable(),
                                        Bet.Terminal.TerminalId,
                                        Bet.User.UserId,
                                        Bet.Gambler.Id,
                                        Bet.SportBook.SportBookId,
                                        Bet.SportBook.PartnershipId,
                                        CurrentUserName,
                                        Bet.SecretCode,
                                        Bet.Id,
                                        TransactionRequired: false,
                                        RequiresPayout: true,
                                        PinCheckMode: 1);
            // Return 0 is success and 96 is VoidNotAllowed; every other code becomes UnknownError.
            switch ((Int32)VoidTableAdapter.GetReturnValue())
            {
                case 0:
                    Result.Result = VoidBetResult.Success;
                    break;
                case 96:
                    Result.Result = VoidBetResult.VoidNotAllowed;
                    break;
                default: Result.Result = VoidBetResult.UnknownError;
                    break;
            }

            return Result;
        }

        /// <summary>
        /// Unlike VoidBet there is no status check here; the pay procedure's return code decides
        /// the outcome.
        /// </summary>
        public ComposedPayBetResult PayBet(int BetId, string CurrentUserName, Guid AdminUserId, string AuthPassword, bool DirectAuthorizationEnabled)
        {
            spFacadeLotPayBetsTableAdapter PayTableAdapter = new spFacadeLotPayBetsTableAdapter();
            BrineRia.Lotto.Services.Lotto.LotteryProceduresTableAdapters.spOTPVerifyOTPTableAdapter OTPTableAdapter = new spOTPVerifyOTPTableAdapter();
            ComposedPayBetResult Result = new ComposedPayBetResult { BetId = BetId };

            if (!DirectAuthorizationEnabled)
            {
                OTPTableAdapter.VerifyOTP(new LotteryProcedures.spOTPVerifyOTPDataTable(), AdminUserId.ToString(), AuthPassword);
                if ((Int32)OTPTableAdapter.GetReturnValue() != 1)
                {
                    Result.Result = PayBetResult.UnauthorizedPayError;
                    return Result;
                }
            }

            Bet SelBet=DB.Bets.Include("User").Include("Gambler").Include("Terminal").Include("SportBook").FirstOrDefault(Bet => Bet.Id == BetId);

            if (SelBet == null)
            {
                Result.Result = PayBetResult.BetNotFound;
                return Result;
            }

            PayTableAdapter.PayTicket(new LotteryProcedures.spFacadeLotPayBetsDataTable(),
                                      SelBet.Terminal.TerminalId,
                                      SelBet.User.UserId,
                                      SelBet.Gambler.Id,
                                      SelBet.SportBook.SportBookId,
                                      SelBet.SportBook.PartnershipId,
                                      CurrentUserName,
                                      SelBet.SecretCode,
                                      SelBet.Id,
                                      PinCheckMode: 1);

            // Codes not listed, such as 2, leave Result.Result at the enum's default value, since
            // there is no default branch.
            switch ((Int32)PayTableAdapter.GetReturnValue())
            {
                case 0: Result.Result = PayBetResult.Success;
                    break;
                case 1: Result.Result = PayBetResult.TerminalDifferentSportBook;
                    break;
                case 4: Result.Result = PayBetResult.TerminalSameSportBookUnauthorizedPay;
                    break;
                case 8: Result.Result = PayBetResult.UserCantSeeNumbers;
                    break;
                case 12: Result.Result = PayBetResult.UserCantSeeGamblers;
                    break;
                case 16: Result.Result = PayBetResult.UserNoRights;
                    break;
                case 87: Result.Result = PayBetResult.InvalidPayDrawing;
                    break;
                case 91: Result.Result = PayBetResult.BetAlreadyPaid;
                    break;
                case 99: Result.Result = PayBetResult.BetNotWinner;
                    break;
            }

            return Result;
        }

        /// <summary>
        /// The bet with BetToUpdate.Id must exist; otherwise GetBet returns null and reading
        /// EntityKey throws.
        /// </summary>
        public bool UpdateBet(Bet BetToUpdate)
        {
            // Loading the stored bet attaches it to the context, which ApplyPropertyChanges needs
            // as the target for the detached values.
            Bet ActualBet = GetBet(BetToUpdate.Id);
            // Tracking data is set on the incoming bet before its properties are copied, so it is
            // saved too.
            BetToUpdate.SetTrackingData();
            DB.ApplyPropertyChanges(ActualBet.EntityKey.EntitySetName, BetToUpdate);
            // True only when SaveChanges wrote at least one entry; an update that changes nothing
            // returns false.
            return DB.SaveChanges() > 0;
        }

        public IQueryable<Bet> GetBetsByTimeSpan(int NumberOfDays)
        {
            // The anchor is computed outside the lambda so it reaches SQL as a fixed parameter;
            // with NumberOfDays 7, bets placed later than now minus 7 days are returned.
            DateTime AnchorDate = DateTime.Now.AddDays(-(NumberOfDays));
            return DB.Bets.Where(Bet => Bet.Date > AnchorDate && Bet.Status != 0);
        }

        /// <summary>
        /// Filters on DateDrawing rather than Date and keeps only statuses 2 and 4.
        /// </summary>
        public IQueryable<Bet> GetWinnerBetsByTimeSpan(int NumberOfDays)
        {
            DateTime AnchorDate = DateTime.Now.AddDays(-(NumberOfDays));
            return DB.Bets.Where(Bet => Bet.DateDrawing > AnchorDate && (Bet.Status == 2 || Bet.Status==4));
        }

        /// <summary>
        /// Both bounds are inclusive; an EndDate at midnight leaves out later bets of that day.
        /// </summary>
        public IQueryable<Bet> GetBetsByDateRange(DateTime StartDate, DateTime EndDate)
        {
            return DB.Bets.Where(Bet => Bet.Date>=StartDate && Bet.Date<=EndDate && Bet.Status!=0);
        }

        public IQueryable<Bet> GetWinnerBetsByDateRange(DateTime StartDate, DateTime EndDate)
        {
            return DB.Bets.Where(Bet => Bet.DateDrawing >= StartDate && Bet.DateDrawing <= EndDate && (Bet.Status == 2 || Bet.Status == 4));
        }

        public IQueryable<BetDetail> GetBetTypesByTimeSpan(int NumberOfDays)
        {
            DateTime AnchorDate = DateTime.Now.AddDays(-(NumberOfDays));
            // ToList runs the query, then SelectMany flattens the details in memory; AsQueryable
            // wraps that list, so later operators run as LINQ to Objects.
            return DB.Bets.Include("BetDetails").Include("BetDetails.BetType").Where(Bet => Bet.Date > AnchorDate && Bet.Status != 0).ToList().SelectMany(Bet =>Bet.BetDetails).AsQueryable();
        }

        public IQueryable<BetDetail> GetBetTypesByDateRange(DateTime StartDate, DateTime EndDate)
        {
            return DB.Bets.Include("BetDetails.BetType").Where(Bet => Bet.Date >= StartDate && Bet.Date <= EndDate && Bet.Status != 0).ToList().SelectMany(Bet => Bet.BetDetails).AsQueryable();
        }

        /// <summary>
        /// PageIndex is zero-based: PageIndex 2 with PageSize 10 skips 20 details and takes 10,
        /// while RecordsFound reports the total before paging.
        /// </summary>
        public IEnumerable<BetDetail> GetBets(Int32 PageIndex, Int32 PageSize, string SortColumnName, string SortColumnOrder, GetBetsParameters Parameters, out int RecordsFound)
        {
            // Entity SQL filter: a StoringCenterId or SportBookId of 0 turns that condition off,
            // but BetTypeId and Numbers must always match exactly.
            string Command=" it.Bet.Status > 0 And it.Bet.Date >= @StartDate And it.Bet.Date <= @EndDate And ( @StoringCenterId == 0 Or it.Bet.StoringCenter.Id == @StoringCenterId ) And ( @SportBookId == 0 Or it.Bet.SportBook.Id == @SportBookId ) And it.BetType.Id == @BetTypeId And it.Numbers == @Numbers";

            // The sort column is concatenated into the ORDER BY text, so it is checked against
            // identifier and dotted-path syntax before use.
            if (SortColumnName == null || !Regex.IsMatch(SortColumnName, @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)*$"))
                throw new ArgumentException("Invalid sort column.", "SortColumnName");
            // Anything other than a case-insensitive DESC, including null, becomes ASC.
            SortColumnOrder = string.Equals((SortColumnOrder ?? string.Empty).Trim(), "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";

            ObjectParameter[] QueryParameters = new ObjectParameter[]
            {
                new ObjectParameter("StartDate", Parameters.StartDate),
                new ObjectParameter("EndDate", Parameters.EndDate),
                new ObjectParameter("StoringCenterId", Parameters.StoringCenterId),
                new ObjectParameter("SportBookId", Parameters.SportBookId),
                new ObjectParameter("BetTypeId", Parameters.BetTypeId),
                new ObjectParameter("Numbers", Parameters.Numbers)
            };

            // The lottery filter runs in memory after ToList because LottoId holds several ids;
            // for LottoId "3 12", LotteryId 12 matches but 1 does not, since whole tokens are
            // compared.
            IEnumerable<BetDetail> Details = DB.BetDetails.Include("Bet.StoringCenter").Include("Bet.SportBook").Include("Bet.Terminal").Where(Command, QueryParameters)
                                                          .OrderBy("it." + SortColumnName + " " + SortColumnOrder).ToList()
                                                          .Where(Detail=> Parameters.LotteryId==0 || Detail.LottoId.Split(LottoIdSeparator).Contains(Parameters.LotteryId.ToString()));


            // Details is a deferred Where over the loaded list, so Count and the Skip/Take below
            // each repeat the in-memory filter, but not the database query.
            RecordsFound = Details.Count();
            return Details.Skip(PageIndex * PageSize).Take(PageSize).ToList();
        }

        #endregion
    }
}
