/*
 * Contract for the chart queries: each takes a start and end date and returns the rows of one
 * Charting table as IQueryable, matching the tables the chart adapters fill from the database
 * functions of the same name.
 */
using System;
using System.Linq;
using Chart = BrineRia.Model.Charts;
namespace BrineRia.Core.Services.Charting
{
    public interface IChartService
    {
        IQueryable<Chart.Charting.PlayedByBetTypeRow> GetPlayedAmountByBetType(DateTime StartDate, DateTime EndDate);
        IQueryable<Chart.Charting.SportBookIncomesExpensesRow> GetSportBookIncomesExpenses(DateTime StartDate, DateTime EndDate);
        IQueryable<Chart.Charting.LotteryBetSharesRow> GetLotteryBetShares(DateTime StartDate, DateTime EndDate);
        IQueryable<Chart.Charting.GetDailySalesForLotteryRow> GetDailySalesForLottery(DateTime StartDate, DateTime EndDate);
        IQueryable<Chart.Charting.GetDailySalesForSportsRow> GetDailySalesForSports(DateTime StartDate, DateTime EndDate);
        IQueryable<Chart.Charting.SportsBetSharesRow> GetSportsBetShares(DateTime StartDate, DateTime EndDate);
    }
}
