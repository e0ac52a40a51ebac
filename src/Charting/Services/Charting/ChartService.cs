/*
 * Serves chart data for date ranges: each public method sends its start and end dates to its own
 * table adapter's GetData and returns the typed rows as an IQueryable. The methods share no state
 * beyond the adapters and can be called in any order.
 */
using System;
using System.Linq;

using BrineRia.Core.Services.Charting;
using BrineRia.Model.Charts;

using Chart = BrineRia.Model.Charts;

namespace BrineRia.Charting.Services.Charting
{
    public class ChartService : IChartService
    {
        /// <summary>
        /// The adapters are created once for each service instance and reused on every call, one
        /// adapter per chart query.
        /// </summary>
        readonly ChartingTableAdapters.PlayedByBetTypeTableAdapter _taPlayedBetType = new ChartingTableAdapters.PlayedByBetTypeTableAdapter();
        readonly ChartingTableAdapters.SportBookIncomesExpensesTableAdapter _taSportBookIncomesExpenses = new ChartingTableAdapters.SportBookIncomesExpensesTableAdapter();
        readonly ChartingTableAdapters.LotteryBetSharesTableAdapter _taLotteryBetShares = new ChartingTableAdapters.LotteryBetSharesTableAdapter();
        readonly ChartingTableAdapters.GetDailySalesForLotteryTableAdapter _taDailySalesForLottery = new ChartingTableAdapters.GetDailySalesForLotteryTableAdapter();
        readonly ChartingTableAdapters.GetDailySalesForSportsTableAdapter _taDailySalesForSports = new ChartingTableAdapters.GetDailySalesForSportsTableAdapter();
        readonly ChartingTableAdapters.SportsBetSharesTableAdapter _taSportsBetShares = new ChartingTableAdapters.SportsBetSharesTableAdapter();

        /// <summary>
        /// Returns the rows from the adapter's GetData call wrapped with AsQueryable, so any LINQ
        /// applied by the caller filters those rows in memory rather than re-querying the source.
        /// </summary>
        public IQueryable<Chart.Charting.PlayedByBetTypeRow> GetPlayedAmountByBetType(DateTime StartDate, DateTime EndDate)
        {
            return _taPlayedBetType.GetData(StartDate, EndDate).AsQueryable();
        }

        /// <summary>
        /// Uses the same pattern as the other methods: the dates pass straight through to GetData,
        /// with no checks on their order or range.
        /// </summary>
        public IQueryable<Chart.Charting.SportBookIncomesExpensesRow> GetSportBookIncomesExpenses(DateTime StartDate, DateTime EndDate)
        {
            return _taSportBookIncomesExpenses.GetData(StartDate, EndDate).AsQueryable();
        }

        public IQueryable<Chart.Charting.LotteryBetSharesRow> GetLotteryBetShares(DateTime StartDate, DateTime EndDate)
        {
            return _taLotteryBetShares.GetData(StartDate, EndDate).AsQueryable();
        }

        public IQueryable<Chart.Charting.GetDailySalesForLotteryRow> GetDailySalesForLottery(DateTime StartDate, DateTime EndDate)
        {
            return _taDailySalesForLottery.GetData(StartDate, EndDate).AsQueryable();
        }

        public IQueryable<Chart.Charting.GetDailySalesForSportsRow> GetDailySalesForSports(DateTime StartDate, DateTime EndDate)
        {
            return _taDailySalesForSports.GetData(StartDate, EndDate).AsQueryable();
        }

        public IQueryable<Chart.Charting.SportsBetSharesRow> GetSportsBetShares(DateTime StartDate, DateTime EndDate)
        {
            return _taSportsBetShares.GetData(StartDate, EndDate).AsQueryable();
        }
    }
}
