/*
 * Runs and reports bet scrutiny by drawing date. The constructor creates one LottoEntities context
 * and shares it with the bet, result and bet detail services, so every query here goes through the
 * same context. MakeBetScrutinyByDate hands the actual scrutiny to a stored procedure.
 * GetPendingDaysToScrutinize groups pending bets by drawing date, newest first. For each date it
 * builds a summary of the day's ticket counts, results and the lotteries that had winners.
 */
using System;
using System.Linq;
using System.Data.Entity.Core.Objects;
using System.Collections.Generic;
using System.Linq.Expressions;
using BrineRia.Model;
using BrineRia.Model.Lotto;
using BrineRia.Core.Services.Lotto;
using BrineRia.Services.Lotto;
using CommonServiceLocator;
using BrineRia.Model.Tracking;
using xVal.ServerSide;
using BrineRia.Core;
using AutoMapper;

namespace BrineRia.Lotto.Services.Lotto
{
    /// <summary>
    /// Wrapper for BetScrutiny Service
    /// </summary>
    public class BetScrutinyServiceWrapper : IBetScrutinyService
    {
        private readonly IBetService BetService;
        private readonly IBetDetailService BetDetailService;
        private readonly IResultService ResultService;

        /// <summary>
        /// All three services receive the same context instance, so entities loaded through one are
        /// tracked by the same context as the others.
        /// </summary>
        public BetScrutinyServiceWrapper()
        {
            LottoEntities entities = new LottoEntities();
            BetService = new BetService(entities);
            ResultService = new ResultService(entities);
            BetDetailService = new BetDetailService(entities);
        }

        /// <summary>
        /// Make Bet Scrutiny by Date, using the logic in store procedure
        /// </summary>
        public bool MakeBetScrutinyByDate(DateTime? Date)
        {
            // The scrutiny logic runs in the stored procedure behind this table adapter, with a
            // null Date passed straight through to it.
            BrineRia.Lotto.Services.Lotto.LotteryProceduresTableAdapters.BetScrutinyTableAdapter ScrutinyTableAdapter = new LotteryProceduresTableAdapters.BetScrutinyTableAdapter();
            ScrutinyTableAdapter.BetScrutiny(Date);

            // True is returned whenever the procedure call does not throw.
            return true;
        }

        public bool DateIsPendingToScrutinize(DateTime Date)
        {
            // Count() > 0 is evaluated as a single count query against the pending bets for that
            // date.
            return (BetService.GetPendingBetsByDate(Date).Count() > 0);
        }

        /// <summary>
        /// returns a list with pending days to Scrutinize and a list with not scrutinized bets on those days
        /// </summary>
        public IEnumerable<DatePendingToScrutinize> GetPendingDaysToScrutinize(int Results)
        {
            // Take(Results) limits the number of dates, not bets; with Results = 5, at most the
            // five most recent drawing dates are returned, each with all of its pending bets.
            IQueryable<IGrouping<DateTime, Bet>> PendingDates = BetService.GetPendingBets()
                .GroupBy(PendingBet=>PendingBet.DateDrawing)
                .OrderByDescending(PendingDate => PendingDate.Key)
                .Take(Results);

            List<DatePendingToScrutinize> PendingDatesToScrutinize = new List<DatePendingToScrutinize>();
            foreach (IGrouping<DateTime, Bet> PendingDate in PendingDates)
            {
                IQueryable<Result> ResultsForDay = ResultService.GetResults(PendingDate.Key);

                // The window runs from midnight of the drawing date up to, not including,
                // midnight of the next day.
                var EndDate = PendingDate.Key.AddDays(1);
                // This collects the distinct lottery ids of bet details marked Winner and created
                // inside that day's window.
                var LotteriesWithWinners = BetDetailService.GetBetDetails()
                            .Where(x => x.Status == (int)BetDetailStatus.Winner
                            && x.CreationDate >= PendingDate.Key
                            && x.CreationDate < EndDate)
                            .Select(x => x.LottoId).Distinct();

                // Each id is prefixed with a comma, so ids 3 and 7 give ",3,7", and a day with no
                // winners gives an empty string.
                string MissingLotteries = "";
                if (LotteriesWithWinners != null)
                {
                    foreach (var Lottery in LotteriesWithWinners)
                    {
                        MissingLotteries += "," + Lottery;
                    }
                }
                // Offline and online tickets are counted separately from the IsOffLine flag, and
                // ResultsForDay is queried twice, once for Count() and once for ToList().
                PendingDatesToScrutinize.Add(new DatePendingToScrutinize
                {
                    Date = PendingDate.Key,
                    OfflineTicketsToScrute = PendingDate.Count(PendingBet => PendingBet.IsOffLine == true),
                    OnlineTicketsToScrute = PendingDate.Count(PendingBet => PendingBet.IsOffLine == false),
                    ResultsForDay = ResultsForDay.Count(),
                    Results = ResultsForDay.ToList(),
                    MissingLotteries = MissingLotteries
                });
            }
            return PendingDatesToScrutinize;
        }
    }
}
