/*
 * Exercises the stored procedures behind the bet, scrutiny and chart services against a live
 * database. Helpers insert lotteries, bet types, bets with their details, and one-time password
 * rows, saving each one at once so the services see the rows before they are called. Each test
 * then calls a service and reads statuses back through the same LottoEntities context. Bets,
 * results and chart rows are placed on random days so each run's rows stay apart. Chart tests
 * subtract totals read before inserting, so only this test's contribution is asserted.
 */
using System;
using System.Linq;
using BrineRia.Charting.Services.Charting;
using BrineRia.Lotto.Services.Lotto;
using BrineRia.Model;
using BrineRia.Model.Lotto;
using BrineRia.Services.Lotto;
using Xunit;

namespace BrineRia.Tests
{
    /// <summary>The procedures behind the typed table adapters: void and pay, scrutiny, charts.</summary>
    public class ProceduresTests : CallerTest
    {
        /// <summary>
        /// Shared by all tests; supplies random days and sport book ids so repeated runs rarely
        /// land on the same rows.
        /// </summary>
        static readonly Random Rng = new Random();
        /// <summary>
        /// xUnit builds a new instance of the test class per test, so each test gets its own
        /// context.
        /// </summary>
        readonly LottoEntities _db = new LottoEntities();

        Lottery NewLottery()
        {
            // Two digits per prize and three prizes match the "12 34 56" result the scrutiny test
            // records for this lottery.
            var lottery = new Lottery { Name = Unique("L"), Status = 1, DigitsPerPrize = 2, PrizesNumber = 3, CreatedBy = "test", CreationDate = DateTime.Now };
            _db.AddToLotteries(lottery);
            _db.SaveChanges();
            return lottery;
        }

        /// <summary>
        /// Not saved here; the bet type is inserted with the first bet detail that references it
        /// when that bet is saved.
        /// </summary>
        BetType NewBetType() => new BetType { Name = Unique("T"), Status = 1, Lottos = 1, BetNumbers = 1, DigitNumbers = 2, CreatedBy = "test", CreationDate = DateTime.Now };

        /// <summary>
        /// LottoId joins the lottery ids with spaces, so lotteries 7 and 9 give "7 9". CreationDate
        /// is the detail's own time and may differ from the bet's Date.
        /// </summary>
        BetDetail Detail(string numbers, decimal amount, BetType type, DateTime created, params Lottery[] lotteries) =>
            new BetDetail { Numbers = numbers, LottoId = string.Join(" ", lotteries.Select(l => l.Id)), Amount = amount, Status = 1, BetType = type, CreatedBy = "test", CreationDate = created };

        /// <summary>
        /// Every bet gets fresh sport book, terminal, user and gambler rows, so no shared fixture
        /// is needed. Adding it to the "Bets" set inserts its details and their bet types in the
        /// same save.
        /// </summary>
        Bet AddBet(byte status, DateTime date, DateTime drawing, bool offLine, params BetDetail[] details)
        {
            var bet = new Bet
            {
                Date = date, DateDrawing = drawing, Status = status, IsOffLine = offLine, SecretCode = Unique("S"), CreatedBy = "test", CreationDate = date,
                SportBook = new SportBook { SportBookId = Rng.Next(1, 100000), PartnershipId = 3, Status = 1 },
                Terminal = new Terminal { TerminalId = 5, Status = 1 }, User = new User { UserId = Guid.NewGuid(), Status = 1 }, Gambler = new Gambler()
            };
            foreach (var detail in details) bet.BetDetails.Add(detail);
            _db.AddObject("Bets", bet);
            _db.SaveChanges();
            return bet;
        }

        /// <summary>
        /// A today bet with today's drawing, so void and pay are not refused for a drawing day that
        /// has passed.
        /// </summary>
        Bet TodayBet(byte status) => AddBet(status, DateTime.Now, DateTime.Today, false);

        /// <summary>
        /// Writes the OneTimePassword row straight to the store, with both values passed as
        /// parameters. Returns the new user id that must be sent together with this password.
        /// </summary>
        Guid AdminWithPassword(string password)
        {
            var admin = Guid.NewGuid();
            _db.ExecuteStoreCommand("INSERT INTO dbo.\"OneTimePassword\" (\"UserId\", \"Password\") VALUES ({0}, {1})", admin, password);
            return admin;
        }

        byte StatusOf(int betId) => _db.Bets.Where(b => b.Id == betId).Select(b => b.Status).First();

        /// <summary>
        /// Comes back in no fixed order, so callers sort the statuses before comparing.
        /// </summary>
        byte[] DetailStatusesOf(int betId) => _db.BetDetails.Where(d => d.Bet.Id == betId).Select(d => d.Status).ToArray();

        [Fact]
        public void Void_bet_with_a_one_time_password_voids_the_pending_bet_and_spends_the_password()
        {
            var service = new BetService();
            var bet = TodayBet(1);
            var admin = AdminWithPassword("pw-void");

            // The last argument false makes the service check the admin id and password rather
            // than authorize directly.
            var result = service.VoidBet(bet.Id, "clerk", admin, "pw-void", false);

            Assert.Equal(VoidBetResult.Success, result.Result);
            Assert.Equal(bet.Id, result.BetId);
            // A successful void turns the bet's status from 1 into 0.
            Assert.Equal(0, StatusOf(bet.Id));
            // The same password is refused for a second bet, which stays at 1, so the first void
            // used up the password.
            var other = TodayBet(1);
            Assert.Equal(VoidBetResult.UnauthorizedVoidError, service.VoidBet(other.Id, "clerk", admin, "pw-void", false).Result);
            Assert.Equal(1, StatusOf(other.Id));
        }

        [Fact]
        public void Void_bet_with_direct_authorization_reports_missing_bets_wrong_statuses_and_refusals()
        {
            var service = new BetService();
            // int.MaxValue serves as an id no bet has. Direct authorization (true) lets these
            // calls pass an empty admin id and no password.
            Assert.Equal(VoidBetResult.BetNotFound, service.VoidBet(int.MaxValue, "clerk", Guid.Empty, null, true).Result);
            // A bet at status 2 cannot be voided.
            Assert.Equal(VoidBetResult.WrongBetStatus, service.VoidBet(TodayBet(2).Id, "clerk", Guid.Empty, null, true).Result);
            // The procedure refuses (96) a pending bet whose drawing day has passed.
            var late = AddBet(1, DateTime.Today.AddDays(-2), DateTime.Today.AddDays(-1), false);
            Assert.Equal(VoidBetResult.VoidNotAllowed, service.VoidBet(late.Id, "clerk", Guid.Empty, null, true).Result);
            // The refused bet keeps status 1.
            Assert.Equal(1, StatusOf(late.Id));
        }

        [Fact]
        public void Pay_bet_with_a_one_time_password_pays_a_winner_once()
        {
            var service = new BetService();
            // Status 2 is the winning state that can be paid; a successful payment moves it to 4.
            var bet = TodayBet(2);
            var admin = AdminWithPassword("pw-pay");

            var result = service.PayBet(bet.Id, "cashier", admin, "pw-pay", false);

            Assert.Equal(PayBetResult.Success, result.Result);
            Assert.Equal(bet.Id, result.BetId);
            Assert.Equal(4, StatusOf(bet.Id));
            // A second payment reports that the bet is already paid, even under direct
            // authorization.
            Assert.Equal(PayBetResult.BetAlreadyPaid, service.PayBet(bet.Id, "cashier", Guid.Empty, null, true).Result);
        }

        [Fact]
        public void Pay_bet_refuses_other_users_passwords_missing_bets_and_bets_that_did_not_win()
        {
            var service = new BetService();
            var winner = TodayBet(2);
            AdminWithPassword("pw-other");
            // The password row belongs to another admin id, so a new Guid sent with that password
            // is refused and the bet stays at 2.
            Assert.Equal(PayBetResult.UnauthorizedPayError, service.PayBet(winner.Id, "cashier", Guid.NewGuid(), "pw-other", false).Result);
            Assert.Equal(2, StatusOf(winner.Id));
            Assert.Equal(PayBetResult.BetNotFound, service.PayBet(int.MaxValue, "cashier", Guid.Empty, null, true).Result);
            var pending = TodayBet(1);
            // A pending bet (status 1) is reported as not a winner and is left unchanged.
            Assert.Equal(PayBetResult.BetNotWinner, service.PayBet(pending.Id, "cashier", Guid.Empty, null, true).Result);
            Assert.Equal(1, StatusOf(pending.Id));
        }

        [Fact]
        public void Bet_scrutiny_marks_the_days_winners_and_losers_and_lists_the_pending_days()
        {
            // A random day in a span of 21900 days keeps this day's pending counts down to this
            // test's own rows.
            var day = new DateTime(1900, 1, 1).AddDays(Rng.Next(21900));
            var lottery = NewLottery();
            var type = NewBetType();
            _db.AddToResults(new Result { Date = day, Time = new TimeSpan(12, 0, 0), Prizes = "12 34 56", Status = 1, Lottery = lottery, CreatedBy = "test", CreationDate = DateTime.Now });
            // The online bet holds a detail "34 12" built from the result's prizes and a detail
            // "77" that matches none. The offline bet holds only "12 99".
            var winner = AddBet(1, day, day, false, Detail("34 12", 1m, type, day.AddHours(9), lottery), Detail("77", 1m, type, day.AddHours(9), lottery));
            var loser = AddBet(1, day, day, true, Detail("12 99", 1m, type, day.AddHours(9), lottery));
            var wrapper = new BetScrutinyServiceWrapper();

            Assert.True(wrapper.DateIsPendingToScrutinize(day));
            var before = wrapper.GetPendingDaysToScrutinize(100000).Single(p => p.Date == day);
            // Before scrutiny the day shows one offline ticket, one online ticket and one result,
            // and no lottery is listed as missing.
            Assert.Equal(new[] { 1, 1, 1 }, new[] { before.OfflineTicketsToScrute, before.OnlineTicketsToScrute, before.ResultsForDay });
            Assert.Equal(lottery.Id, before.Results.Single().Lottery.Id);
            Assert.Equal("", before.MissingLotteries);
            // A null date still reports success but leaves this day's bets pending.
            Assert.True(wrapper.MakeBetScrutinyByDate(null));
            Assert.Equal(1, StatusOf(winner.Id));

            Assert.True(wrapper.MakeBetScrutinyByDate(day));

            Assert.False(wrapper.DateIsPendingToScrutinize(day));
            // The bet with one winning and one losing detail becomes 2, and its details become 2
            // and 3.
            Assert.Equal(2, StatusOf(winner.Id));
            Assert.Equal(new byte[] { 2, 3 }, DetailStatusesOf(winner.Id).OrderBy(s => s));
            // The offline bet and its only detail both become 3.
            Assert.Equal(3, StatusOf(loser.Id));
            Assert.Equal(new byte[] { 3 }, DetailStatusesOf(loser.Id));
            // A bet taken after the scrutiny makes the day pending again, now with a lottery that has winners.
            AddBet(1, day, day, false, Detail("56", 1m, type, day.AddHours(10), lottery));
            var after = new BetScrutinyServiceWrapper().GetPendingDaysToScrutinize(100000).Single(p => p.Date == day);
            // Only the new online bet is counted. MissingLotteries now lists the lottery behind a
            // leading comma.
            Assert.Equal(new[] { 0, 1 }, new[] { after.OfflineTicketsToScrute, after.OnlineTicketsToScrute });
            Assert.Equal("," + lottery.Id, after.MissingLotteries);
        }

        [Fact]
        public void Chart_service_sums_the_lottery_bets_placed_in_the_range_only()
        {
            var start = new DateTime(1970, 1, 1).AddDays(Rng.Next(3650));
            // The window covers two whole days and ends one second before the third midnight.
            var end = start.AddDays(2).AddSeconds(-1);
            var charts = new ChartService();
            // Sums every row for the day, since other data may share the window; subtracting the
            // earlier totals isolates this test's bets.
            decimal Daily(DateTime day) => charts.GetDailySalesForLottery(start, end).Where(r => r.Date == day).Sum(r => r.Amount);
            var before = new[] { Daily(start), Daily(start.AddDays(1)) };
            var lottery = NewLottery();
            var second = NewLottery();
            var type = NewBetType();

            // Counted: 5 and 2.5 at start, and 4 at end on a status 3 bet. Not counted: a status 0
            // bet, a bet one second before start, and a bet one second after end.
            AddBet(1, start, start, false, Detail("12", 5m, type, start, lottery), Detail("34 56", 2.5m, type, start, lottery, second));
            AddBet(3, end, end, false, Detail("12", 4m, type, end, lottery));
            AddBet(0, start.AddHours(1), start, false, Detail("12", 100m, type, start, lottery));
            AddBet(1, start.AddSeconds(-1), start, false, Detail("12", 100m, type, start, lottery));
            AddBet(1, end.AddSeconds(1), end, false, Detail("12", 100m, type, start, lottery));

            // 5 + 2.5 + 4 = 11.5 for the bet type.
            Assert.Equal(11.5m, charts.GetPlayedAmountByBetType(start, end).Single(r => r.BetTypeName == type.Name).Amount);
            var shares = charts.GetLotteryBetShares(start, end).ToList();
            // The 2.5 detail counts in full for each lottery it lists, so the first lottery gets 5
            // + 2.5 + 4 = 11.5 and the second gets 2.5.
            Assert.Equal(11.5m, shares.Single(r => r.LotteryName == lottery.Name).Amount);
            Assert.Equal(2.5m, shares.Single(r => r.LotteryName == second.Name).Amount);
            // The start day gets 5 + 2.5 = 7.5 and the next day gets 4. The bet one second after
            // end has a detail created at start, yet it is excluded, so the range is not taken
            // from the detail's creation time alone.
            Assert.Equal(new[] { 7.5m, 4m }, new[] { Daily(start) - before[0], Daily(start.AddDays(1)) - before[1] });
        }

        [Fact]
        public void Chart_service_sums_sportbook_aggregates_and_sports_bets_in_the_range_only()
        {
            var start = new DateTime(1970, 1, 1).AddDays(Rng.Next(3650));
            var end = start.AddDays(2).AddSeconds(-1);
            var charts = new ChartService();
            decimal Daily(DateTime day) => charts.GetDailySalesForSports(start, end).Where(r => r.Date == day).Sum(r => r.Amount);
            var before = new[] { Daily(start), Daily(start.AddDays(1)) };
            // Drawn above the range AddBet uses, so this sport book's row holds only the
            // aggregates added here.
            int sportBook = Rng.Next(100000, int.MaxValue);
            string sport = Unique("sport");
            var accounting = new AccountingEntities();
            // Incomes: 10 and 5 fall in the window. The status 0 row and the row at start plus two
            // days (one second after end) do not, giving 15.
            foreach (var (date, amount, status) in new[] { (start, 10m, 1), (start.AddDays(1), 5m, 1), (start, 100m, 0), (start.AddDays(2), 100m, 1) })
                accounting.AddToAggregateIncomes(new AggregateIncome { Date = date, SportBookId = sportBook, Amount = amount, Status = (byte)status, CreatedBy = "test", CreationDate = DateTime.Now });
            // Of the two expenses, only the 3 at start counts; the one a day before start is
            // outside the window.
            foreach (var (date, amount) in new[] { (start, 3m), (start.AddDays(-1), 100m) })
                accounting.AddToAggregateExpenses(new AggregateExpense { Date = date, SportBookId = sportBook, Amount = amount, Status = 1, CreatedBy = "test", CreationDate = DateTime.Now });
            accounting.SaveChanges();
            // Raw SportBet rows: 6 and 4 fall inside the window and the row one second after end
            // does not, so the sport's share is 10.
            foreach (var (date, amount) in new[] { (start.AddHours(1), 6m), (end, 4m), (end.AddSeconds(1), 100m) })
                _db.ExecuteStoreCommand("INSERT INTO dbo.\"SportBet\" (\"Sport\", \"Date\", \"Amount\") VALUES ({0}, {1}, {2})", sport, date, amount);

            var sportBookRow = charts.GetSportBookIncomesExpenses(start, end).Single(r => r.SportBookId == sportBook);
            Assert.Equal(new[] { 15m, 3m }, new[] { sportBookRow.Incomes, sportBookRow.Expenses });
            Assert.Equal(10m, charts.GetSportsBetShares(start, end).Single(r => r.Sport == sport).Amount);
            // The start day gains 6 and the next day gains 4, from the bets at start plus one hour
            // and at end.
            Assert.Equal(new[] { 6m, 4m }, new[] { Daily(start) - before[0], Daily(start.AddDays(1)) - before[1] });
        }
    }
}
