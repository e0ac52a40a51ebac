/*
 * Exercises the lotto catalog services against live LottoEntities and GeneralEntities stores. Each
 * test builds its own rows through small helpers (NewLottery, NewType, NewProfiles, Shop) using
 * names from Unique. It then drives one service through add, read, update and delete, and re-reads
 * with a fresh context to see what was actually stored. Rule failures surface as xVal
 * RulesException, whose messages or property names are compared exactly. Several tests also check
 * side effects across services, such as profile details seeded when a lottery or bet type is added
 * and removed again on soft delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrineRia.Lotto.Services.General;
using BrineRia.Model;
using BrineRia.Model.Tracking;
using BrineRia.Services.Lotto;
using xVal.ServerSide;
using Xunit;

namespace BrineRia.Tests
{
    /// <summary>The lotto catalog, results, surpluses, bets and settings.</summary>
    public class LottoCatalogTests : CallerTest
    {
        /// <summary>
        /// Each call returns a new context, so a read after a service call sees stored rows rather
        /// than entities still tracked by an earlier context.
        /// </summary>
        static LottoEntities Db() => new LottoEntities();

        /// <summary>
        /// Runs call and requires it to throw RulesException, then returns the error messages in
        /// their order so a test can compare the exact list; a call that doesn't throw fails the
        /// test.
        /// </summary>
        static string[] Messages(Action call) => Assert.Throws<RulesException>(call).Errors.Select(e => e.ErrorMessage).ToArray();

        /// <summary>
        /// Stores an active lottery with three prizes of the given digit count. The plays argument
        /// sets all seven weekday flags, and close is used as the close time of every day.
        /// </summary>
        static Lottery NewLottery(int digits, bool plays = true, TimeSpan? close = null)
        {
            // With no close given, every day closes at midnight, so a result for any past day is
            // accepted while 23:59:59 leaves today still open.
            var c = close ?? TimeSpan.Zero;
            var lottery = new Lottery { Name = Unique("L"), Status = 1, DigitsPerPrize = digits, PrizesNumber = 3, CreatedBy = "caller", CreationDate = DateTime.Now,
                Sun = plays, Mon = plays, Tue = plays, Wed = plays, Thu = plays, Fri = plays, Sat = plays,
                CloseTimeSun = c, CloseTimeMon = c, CloseTimeTue = c, CloseTimeWed = c, CloseTimeThu = c, CloseTimeFri = c, CloseTimeSat = c };
            // AddLotto fills Id on this same object, which is why the instance is returned and its
            // Id used by callers.
            new LottoService(Db()).AddLotto(lottery);
            return lottery;
        }

        /// <summary>
        /// Stores an active bet type; types spanning more than one lottery get WinnerAmount 50,
        /// because the rules test shows a combined type without a winner amount is refused, and the
        /// add must report true.
        /// </summary>
        static BetType NewType(int lottos, int betNumbers, int digits)
        {
            var type = new BetType { Name = Unique("T"), Status = 1, Lottos = lottos, BetNumbers = betNumbers, DigitNumbers = digits, WinnerAmount = lottos > 1 ? 50 : (decimal?)null };
            Assert.True(new BetTypeService(Db()).AddBetType(type));
            return type;
        }

        /// <summary>One active profile of each kind, as the profile services leave them.</summary>
        static (CommissionProfile, ValuePaymentProfile, LimitBetTypeProfile) NewProfiles()
        {
            // Writes the three profiles through one context rather than a service, with
            // SetTrackingData filling their tracking fields before the save; later lottery and bet
            // type adds are expected to seed details under these active profiles.
            var db = Db();
            var cp = new CommissionProfile { Profile = Unique("C"), Status = 1 };
            var vp = new ValuePaymentProfile { Profile = Unique("V"), Status = 1 };
            var lp = new LimitBetTypeProfile { Profile = Unique("P"), Status = 1 };
            cp.SetTrackingData(); vp.SetTrackingData(); lp.SetTrackingData();
            db.AddToCommissionProfiles(cp); db.AddToValuePaymentProfiles(vp); db.AddToLimitBetTypeProfiles(lp);
            db.SaveChanges();
            return (cp, vp, lp);
        }

        /// <summary>
        /// Formats two lottery ids as "low high", so Pair(9, 4) gives "4 9", matching how a
        /// multi-lottery limit detail stores its Lottos pair whichever lottery was added first.
        /// </summary>
        static string Pair(int a, int b) => Math.Min(a, b) + " " + Math.Max(a, b);

        [Fact]
        public void Lotteries_are_added_with_seeded_details_listed_updated_and_soft_deleted()
        {
            var (cp, vp, lp) = NewProfiles();
            var single = NewType(1, 2, 4);
            var multi = NewType(2, 1, 4);
            // Created before lottery, so lottery's multi-lottery limit detail has this one to pair
            // with.
            var first = NewLottery(4);
            // Built with the parameterless constructor, unlike the Db()-backed instances used
            // elsewhere.
            var service = new LottoService();
            var lottery = new Lottery { Name = Unique("L"), Status = 1, DigitsPerPrize = 4, PrizesNumber = 3, CreatedBy = "creator", CreationDate = DateTime.Now, Sun = true };
            service.AddLotto(lottery);

            Assert.Contains(service.GetLotteries(), l => l.Id == lottery.Id);
            Assert.Equal(lottery.Name, service.GetLotto(lottery.Id).Name);
            var db = Db();
            // Projects only the detail fields needed, limited to this test's commission profile,
            // so rows seeded for other profiles don't count.
            var commissions = db.Lotteries.Where(l => l.Id == lottery.Id).SelectMany(l => l.CommissionProfileDetails).Where(d => d.CommissionProfile.Id == cp.Id).Select(d => new { Type = d.BetType.Id, d.UserCommission, d.OverUtilityCommission }).ToList();
            var commission = Assert.Single(commissions, d => d.Type == single.Id);
            // Both commission fields are seeded at zero, so their sum is zero.
            Assert.Equal(0m, commission.UserCommission + commission.OverUtilityCommission);
            // Multi-lottery types get no per-lottery commission detail.
            Assert.DoesNotContain(commissions, d => d.Type == multi.Id);
            var payouts = db.Lotteries.Where(l => l.Id == lottery.Id).SelectMany(l => l.ValuePaymentProfileDetails).Where(d => d.ValuePaymentProfile.Id == vp.Id && d.BetType.Id == single.Id).ToList();
            Assert.Equal(0m, Assert.Single(payouts).TWinAmount);
            Assert.Empty(db.Lotteries.Where(l => l.Id == lottery.Id).SelectMany(l => l.ValuePaymentProfileDetails).Where(d => d.BetType.Id == multi.Id));
            var limits = db.LimitBetTypeProfileDetails.Where(d => d.Profile.Id == lp.Id).Select(d => new { Type = d.BetType.Id, d.Lottos }).ToList();
            // A single-lottery type is paired with the lottery itself, e.g. Id 12 gives "12 12".
            Assert.Contains(limits, d => d.Type == single.Id && d.Lottos == lottery.Id + " " + lottery.Id);
            // A multi-lottery type is paired with the earlier lottery, low id first.
            Assert.Contains(limits, d => d.Type == multi.Id && d.Lottos == Pair(first.Id, lottery.Id));

            // Carries a different Name, PrizesNumber and CreatedBy, to show which of them the
            // update takes.
            var edit = new Lottery { Id = lottery.Id, Name = "renamed", Status = 1, DigitsPerPrize = 4, PrizesNumber = 5, CreatedBy = "intruder", CreationDate = DateTime.Now };
            Assert.True(new LottoService(Db()).UpdateLotto(edit));
            var stored = Db().Lotteries.Single(l => l.Id == lottery.Id);
            // Name and creator survive the update and only the prize count changes.
            Assert.Equal(new object[] { lottery.Name, "creator", 5 }, new object[] { stored.Name, stored.CreatedBy, stored.PrizesNumber });

            Assert.True(new LottoService(Db()).DeleteLotto(lottery.Id));
            // Removes the helper lottery as well; its result isn't asserted.
            new LottoService(Db()).DeleteLotto(first.Id);
            db = Db();
            // Deletion is soft: the row stays with Status 0 and GetLotteries stops listing it.
            Assert.Equal(0, db.Lotteries.Single(l => l.Id == lottery.Id).Status);
            Assert.DoesNotContain(new LottoService(db).GetLotteries(), l => l.Id == lottery.Id);
            Assert.Empty(db.Lotteries.Where(l => l.Id == lottery.Id).SelectMany(l => l.CommissionProfileDetails));
            Assert.Empty(db.Lotteries.Where(l => l.Id == lottery.Id).SelectMany(l => l.ValuePaymentProfileDetails));
            // Lottos is split on the space so the id is caught in either half of a pair.
            Assert.DoesNotContain(db.LimitBetTypeProfileDetails.Where(d => d.Profile.Id == lp.Id).ToList(), d => d.Lottos.Split(' ').Contains(lottery.Id.ToString()));
        }

        [Fact]
        public void Bet_types_are_added_with_seeded_details_updated_given_lotteries_and_deleted()
        {
            var (cp, vp, lp) = NewProfiles();
            var a = NewLottery(3);
            var b = NewLottery(3);
            var single = NewType(1, 2, 3);
            var multi = NewType(2, 1, 3);
            var db = Db();
            var singleLotteries = db.CommissionProfiles.Where(p => p.Id == cp.Id).SelectMany(p => p.Details).Where(d => d.BetType.Id == single.Id).Select(d => d.Lottery.Id).ToList();
            Assert.Contains(a.Id, singleLotteries);
            Assert.Contains(b.Id, singleLotteries);
            // Payout details for the single type match its commission details one for one.
            Assert.Equal(singleLotteries.Count, db.ValuePaymentProfiles.Where(p => p.Id == vp.Id).SelectMany(p => p.Details).Count(d => d.BetType.Id == single.Id));
            // The only commission detail of the multi type has no lottery, read as a null nullable
            // id.
            Assert.Null(Assert.Single(db.CommissionProfiles.Where(p => p.Id == cp.Id).SelectMany(p => p.Details).Where(d => d.BetType.Id == multi.Id).Select(d => (int?)d.Lottery.Id)));
            Assert.Single(db.ValuePaymentProfiles.Where(p => p.Id == vp.Id).SelectMany(p => p.Details).Where(d => d.BetType.Id == multi.Id));
            var limits = db.LimitBetTypeProfiles.Where(p => p.Id == lp.Id).SelectMany(p => p.Details).Select(d => new { Type = d.BetType.Id, d.Lottos }).ToList();
            Assert.Contains(limits, d => d.Type == single.Id && d.Lottos == a.Id + " " + a.Id);
            // Other lotteries from earlier tests may also be paired, so only inclusion is checked.
            Assert.Contains(limits, d => d.Type == multi.Id && d.Lottos == Pair(a.Id, b.Id));

            var service = new BetTypeService(Db());
            Assert.Contains(service.GetBetTypes(), t => t.Id == single.Id);
            Assert.Equal(single.Name, service.GetBetType(single.Id).Name);
            // The update changes BetNumbers but, as the next asserts show, keeps the stored Name.
            Assert.True(new BetTypeService(Db()).UpdateBetType(new BetType { Id = single.Id, Name = "renamed", Status = 1, Lottos = 1, BetNumbers = 3, DigitNumbers = 3 }));
            var stored = Db().BetTypes.Single(t => t.Id == single.Id);
            Assert.Equal(single.Name, stored.Name);
            Assert.Equal(3, stored.BetNumbers);

            // The first list becomes the compatible lotteries and the second marks which of them
            // are mandatory, so a is optional and b mandatory.
            new BetTypeService(Db()).UpdateLotteryCompatibilities(single.Id, new[] { a.Id, b.Id }, new[] { b.Id });
            var compatible = Db().BetTypes.Where(t => t.Id == single.Id).SelectMany(t => t.LotteryCompatibleBetTypes).Select(c => new { c.Lottery.Id, c.IsMandatory }).OrderBy(c => c.Id).ToList();
            Assert.Equal(new[] { (a.Id, false), (b.Id, true) }, compatible.Select(c => (c.Id, c.IsMandatory)));
            // The call replaces the whole set: a is dropped and, with a null mandatory list, b
            // stays but is no longer mandatory.
            new BetTypeService(Db()).UpdateLotteryCompatibilities(single.Id, new[] { b.Id }, null);
            var left = Assert.Single(Db().BetTypes.Where(t => t.Id == single.Id).SelectMany(t => t.LotteryCompatibleBetTypes).Select(c => new { c.Lottery.Id, c.IsMandatory }));
            Assert.Equal((b.Id, false), (left.Id, left.IsMandatory));

            // Deletion is soft and also clears the type's lottery compatibilities and all of its
            // profile details, summed to zero below.
            Assert.True(new BetTypeService(Db()).DeleteBetType(single.Id));
            db = Db();
            Assert.Equal(0, db.BetTypes.Single(t => t.Id == single.Id).Status);
            Assert.DoesNotContain(new BetTypeService(db).GetBetTypes(), t => t.Id == single.Id);
            var gone = db.BetTypes.Where(t => t.Id == single.Id);
            Assert.Equal(0, gone.SelectMany(t => t.LotteryCompatibleBetTypes).Count() + gone.SelectMany(t => t.CommissionProfileDetails).Count()
                + gone.SelectMany(t => t.ValuePaymentProfileDetails).Count() + gone.SelectMany(t => t.LimitBetTypeProfileDetails).Count());
            // Removes the test lotteries so later tests don't pair with them.
            new LottoService(Db()).DeleteLotto(a.Id);
            new LottoService(Db()).DeleteLotto(b.Id);
        }

        [Fact]
        public void Bet_type_rules_refuse_offline_types_without_maximum_and_combined_types_without_winner_amount()
        {
            var name = Unique("T");
            // An offline-valid type with a zero maximum and two lotteries but no winner amount
            // breaks two rules, reported in the order MaximumOffLine then WinnerAmount.
            var errors = Assert.Throws<RulesException>(() => new BetTypeService(Db()).AddBetType(new BetType { Name = name, Status = 1, Lottos = 2, BetNumbers = 1, DigitNumbers = 9, ValidOffLine = true, MaximumOffLine = 0 })).Errors;
            Assert.Equal(new[] { "MaximumOffLine", "WinnerAmount" }, errors.Select(e => e.PropertyName));
            // Without a name, only the Name rule fails.
            Assert.Equal("Name", Assert.Single(Assert.Throws<RulesException>(() => new BetTypeService(Db()).AddBetType(new BetType { Status = 1, Lottos = 1, BetNumbers = 1, DigitNumbers = 9 })).Errors).PropertyName);
            Assert.False(Db().BetTypes.Any(t => t.Name == name));

            var offline = new BetType { Name = name, Status = 1, Lottos = 2, BetNumbers = 1, DigitNumbers = 9, ValidOffLine = true, MaximumOffLine = 100, WinnerAmount = 10 };
            Assert.True(new BetTypeService(Db()).AddBetType(offline));
            // The edit leaves MaximumOffLine unset while ValidOffLine stays true, so the update is
            // refused and the stored 100 is kept.
            var edit = new BetType { Id = offline.Id, Status = 1, Lottos = 2, BetNumbers = 1, DigitNumbers = 9, ValidOffLine = true, WinnerAmount = 10 };
            Assert.Equal("MaximumOffLine", Assert.Single(Assert.Throws<RulesException>(() => new BetTypeService(Db()).UpdateBetType(edit)).Errors).PropertyName);
            Assert.Equal(100m, Db().BetTypes.Single(t => t.Id == offline.Id).MaximumOffLine);
        }

        [Fact]
        public void Incompatible_bet_types_are_added_verified_listed_replaced_and_deleted()
        {
            var a = NewType(2, 1, 8);
            var b = NewType(2, 1, 8);
            var c = NewType(2, 1, 8);
            Assert.True(new IncompatibleBetService().AddIncompatibleBetType(a.Id, b.Id));
            var service = new IncompatibleBetService();
            // Only the argument order (b, a) verifies the pair added as (a, b).
            Assert.True(service.VerifyIncompatibleBetType(b.Id, a.Id));
            Assert.False(service.VerifyIncompatibleBetType(a.Id, b.Id));
            var pair = Assert.Single(service.GetIncompatibleBetTypes(b.Id).ToList());
            // The first argument to AddIncompatibleBetType becomes AssociatedBetType and the
            // second BaseBetType.
            Assert.Equal((a.Id, b.Id), (pair.AssociatedBetType.Id, pair.BaseBetType.Id));
            Assert.Contains(service.GetIncompatibleBetTypes(), p => p.Id == pair.Id);
            Assert.Equal(a.Name, service.GetIncompatibleBetType(pair.Id).AssociatedBetType.Name);

            // Replaces every pair of a with one pair against c; the old pair is gone by id
            // afterwards.
            Assert.True(new IncompatibleBetService().UpdateBetCompatibilities(a.Id, new List<int> { c.Id }));
            var replaced = Assert.Single(new IncompatibleBetService().GetIncompatibleBetTypes(a.Id).ToList());
            // Listing by a finds this pair through its associated side, while the lookup by b
            // above found a pair through its base side.
            Assert.Equal((a.Id, c.Id), (replaced.AssociatedBetType.Id, replaced.BaseBetType.Id));
            Assert.Null(new IncompatibleBetService().GetIncompatibleBetType(pair.Id));

            // Gives a a second pair, so deleting the replaced one by id leaves exactly one.
            Assert.True(new IncompatibleBetService().AddIncompatibleBetType(b.Id, a.Id));
            Assert.True(new IncompatibleBetService().DeleteIncompatibleBetType(replaced.Id));
            Assert.Single(new IncompatibleBetService().GetIncompatibleBetTypes(a.Id).ToList());
            // Removes every remaining pair involving a.
            Assert.True(new IncompatibleBetService().DeleteIncompatibleBets(a.Id));
            Assert.Empty(new IncompatibleBetService().GetIncompatibleBetTypes(a.Id));
        }

        /// <summary>
        /// The lottery is given only as a stub holding its Id, so the service has to resolve the
        /// stored lottery itself.
        /// </summary>
        static Result NewResult(Lottery lottery, DateTime date, string prizes) => new Result { Lottery = new Lottery { Id = lottery.Id }, Date = date, Prizes = prizes, Status = 1 };

        [Fact]
        public void Results_are_added_found_updated_and_deleted()
        {
            var lottery = NewLottery(2);
            // Yesterday is a played day whose midnight close has already passed.
            var day = DateTime.Today.AddDays(-1);
            var result = NewResult(lottery, day, "12 34 56");
            Assert.True(new ResultService().AddResult(result));

            var service = new ResultService();
            Assert.Equal("12 34 56", service.GetResult(result.Id).Prizes);
            Assert.Equal(result.Id, service.GetResult(lottery.Id, day).Id);
            Assert.Equal(result.Id, Assert.Single(service.GetResults(lottery.Id).ToList()).Id);
            // A 15:00 time on the same day still finds the result, so matching by day ignores the
            // time.
            Assert.Contains(service.GetResults(day.AddHours(15)), r => r.Id == result.Id);
            // The full list carries the lottery's name along with each result.
            Assert.Contains(service.GetResults(), r => r.Id == result.Id && r.Lottery.Name == lottery.Name);

            var edit = NewResult(lottery, day, "65 43 21");
            edit.Id = result.Id;
            Assert.True(new ResultService().UpdateResult(edit));
            var stored = new ResultService().GetResult(result.Id);
            Assert.Equal("65 43 21", stored.Prizes);
            // CreationDate is kept from the add, compared within a millisecond for stored
            // precision.
            Assert.Equal(result.CreationDate, stored.CreationDate, TimeSpan.FromMilliseconds(1));

            Assert.True(new ResultService().DeleteResult(result.Id));
            // After deletion, lookup by id still returns the row with Status 0, while lookups by
            // lottery or by day skip it.
            Assert.Equal(0, new ResultService().GetResult(result.Id).Status);
            Assert.Empty(new ResultService().GetResults(lottery.Id));
            Assert.Null(new ResultService().GetResult(lottery.Id, day));
        }

        [Fact]
        public void Results_with_wrong_prizes_are_refused()
        {
            var lottery = NewLottery(2);
            var day = DateTime.Today.AddDays(-1);
            Assert.Equal(new[] { "Debe ingresar los 3 premios." }, Messages(() => new ResultService().AddResult(NewResult(lottery, day, "12 34"))));
            Assert.Equal(new[] { "Los premios deben tener 2 digitos de longitud." }, Messages(() => new ResultService().AddResult(NewResult(lottery, day, "123 45 67"))));
            Assert.Equal(new[] { "Los siguientes valores no son números: ab" }, Messages(() => new ResultService().AddResult(NewResult(lottery, day, "12 ab 56"))));
            // None of the refused results was stored.
            Assert.Empty(new ResultService().GetResults(lottery.Id));
        }

        [Fact]
        public void Results_are_refused_for_a_taken_future_unplayed_or_unclosed_date()
        {
            var lottery = NewLottery(2);
            var day = DateTime.Today.AddDays(-2);
            Assert.True(new ResultService().AddResult(NewResult(lottery, day, "11 22 33")));
            Assert.Equal(new[] { "Ya existe un premio para esta fecha por la lotería seleccionada." }, Messages(() => new ResultService().AddResult(NewResult(lottery, day, "44 55 66"))));
            var other = NewResult(lottery, day.AddDays(1), "44 55 66");
            Assert.True(new ResultService().AddResult(other));
            var move = NewResult(lottery, day, "44 55 66");
            move.Id = other.Id;
            // Moving another result onto a taken day is refused too; other messages may come with
            // it, so only inclusion is checked.
            Assert.Contains("Ya existe un premio para esta fecha por la lotería seleccionada.", Messages(() => new ResultService().UpdateResult(move)));
            Assert.Contains("No es posible crear resultados para fechas futuras.", Messages(() => new ResultService().AddResult(NewResult(lottery, DateTime.Today.AddDays(1), "44 55 66"))));

            // All weekday flags are false, so no day is played.
            var idle = NewLottery(2, plays: false);
            Assert.Equal(new[] { "La loteria no juega en esta fecha" }, Messages(() => new ResultService().AddResult(NewResult(idle, day, "11 22 33"))));
            // Today doesn't close until 23:59:59, so today's result comes before the close.
            var late = NewLottery(2, close: new TimeSpan(23, 59, 59));
            Assert.Equal(new[] { "La loteria no ha cerrado" }, Messages(() => new ResultService().AddResult(NewResult(late, DateTime.Today, "11 22 33"))));
            // The first result is unchanged after all the refused attempts.
            Assert.Single(new ResultService().GetResults(lottery.Id), r => r.Date == day && r.Prizes == "11 22 33");
        }

        [Fact]
        public void Surpluses_are_added_found_updated_and_deleted()
        {
            var surplus = new Surplus { Status = 1 };
            Assert.True(new SurplusService().AddSurplus(surplus));
            Assert.Contains(new SurplusService().GetSurpluses(), s => s.Id == surplus.Id);
            var stored = new SurplusService().GetSurplus(surplus.Id);
            Assert.Equal(surplus.CreatedBy, stored.CreatedBy);
            Assert.True(new SurplusService().UpdateSurplus(new Surplus { Id = surplus.Id, Status = 1, CreatedBy = "intruder" }));
            stored = new SurplusService().GetSurplus(surplus.Id);
            Assert.Equal(surplus.CreatedBy, stored.CreatedBy);
            Assert.NotNull(stored.ModifiedDate);
            Assert.True(new SurplusService().DeleteSurplus(surplus.Id));
            Assert.Equal(0, new SurplusService().GetSurplus(surplus.Id).Status);
            Assert.DoesNotContain(new SurplusService().GetSurpluses(), s => s.Id == surplus.Id);
        }

        /// <summary>The places a bet is made at, as the betting terminals leave them.</summary>
        class Shop
        {
            /// <summary>
            /// One shared generator, so the ids of each Shop's center, book and terminal are drawn
            /// at random instead of taken from the store.
            /// </summary>
            static readonly Random Ids = new Random();
            /// <summary>
            /// Tests filter by StoringCenterId in one place and by Id in another, so both refer to
            /// this same center.
            /// </summary>
            public readonly StoringCenter Center = new StoringCenter { StoringCenterId = Ids.Next(1, int.MaxValue), Status = 1 };
            public readonly SportBook Book = new SportBook { SportBookId = Ids.Next(1, int.MaxValue), PartnershipId = 1, Status = 1 };
            public readonly Terminal Terminal = new Terminal { TerminalId = Ids.Next(1, int.MaxValue), Status = 1 };
            public readonly User User = new User { UserId = Guid.NewGuid(), Status = 1 };
            public readonly Gambler Gambler = new Gambler();

            /// <summary>
            /// Builds an unsaved bet with the given dates and status and one detail per lottoIds
            /// entry, each with the same numbers and an amount of 5; the caller saves. The bet is
            /// added to db before its links are set, so the shop entities and details linked
            /// afterwards go into the same context.
            /// </summary>
            public Bet Bet(LottoEntities db, BetType type, DateTime date, DateTime drawing, byte status, string numbers, params string[] lottoIds)
            {
                var bet = new Bet { Date = date, DateDrawing = drawing, Status = status, SecretCode = "secret" };
                bet.SetTrackingData();
                db.Bets.AddObject(bet);
                bet.StoringCenter = Center; bet.SportBook = Book; bet.Terminal = Terminal; bet.User = User; bet.Gambler = Gambler;
                foreach (var lottoId in lottoIds)
                {
                    var detail = new BetDetail { Numbers = numbers, LottoId = lottoId, Amount = 5, Status = 1 };
                    detail.SetTrackingData();
                    bet.BetDetails.Add(detail);
                    detail.BetType = type;
                }
                return bet;
            }
        }

        /// <summary>
        /// Sorted ascending so id lists compare regardless of query order.
        /// </summary>
        static int[] Ids(params Bet[] bets) => bets.Select(b => b.Id).OrderBy(i => i).ToArray();

        [Fact]
        public void Bets_are_listed_by_date_center_status_time_span_and_range_and_updated()
        {
            var typeId = NewType(1, 1, 2).Id;
            var db = Db();
            var type = db.BetTypes.Single(t => t.Id == typeId);
            var here = new Shop();
            var there = new Shop();
            var now = DateTime.Now;
            var today = DateTime.Today;
            // Status 1 with two details on lotteries "1" and "2"; winner has status 2, voided 0,
            // and old is ten days back at the other shop.
            var pending = here.Bet(db, type, now.AddHours(-1), today, 1, "12", "1", "2");
            var winner = here.Bet(db, type, now.AddHours(-1), today, 2, "34", "1");
            var voided = here.Bet(db, type, now.AddHours(-1), today, 0, "56", "1");
            var old = there.Bet(db, type, now.AddDays(-10), today.AddDays(-10), 1, "78", "1");
            db.SaveChanges();
            var all = Ids(pending, winner, voided, old);
            // Keeps only this test's four bets, since the store holds rows from other tests.
            Func<IQueryable<Bet>, int[]> mine = q => q.ToList().Select(b => b.Id).Intersect(all).OrderBy(i => i).ToArray();
            // Turns the details of this test's type into distinct bet ids.
            Func<IQueryable<BetDetail>, int[]> bets = q => q.ToList().Where(d => d.BetType.Name == type.Name).Select(d => d.Bet.Id).Distinct().OrderBy(i => i).ToArray();

            var service = new BetService();
            Assert.Equal(all, mine(service.GetBets()));
            // The day query leaves out both the ten-day-old bet and the status 0 one.
            Assert.Equal(Ids(pending, winner), mine(service.GetBets(today)));
            // Filtering by storing center keeps the status 0 bet.
            Assert.Equal(Ids(pending, winner, voided), mine(service.GetBets(here.Center.StoringCenterId)));
            // Pending means status 1 on any date.
            Assert.Equal(Ids(pending, old), mine(service.GetPendingBets()));
            Assert.Equal(Ids(pending), mine(service.GetPendingBetsByDate(today)));
            var bet = service.GetBet(pending.Id);
            Assert.Equal(2, bet.BetDetails.Count);
            Assert.Equal(here.Book.SportBookId, bet.SportBook.SportBookId);
            // The time span query keeps the recent non-voided bets and, like the winner variant,
            // leaves out the old one.
            Assert.Equal(Ids(pending, winner), mine(service.GetBetsByTimeSpan(1)));
            Assert.Equal(Ids(winner), mine(service.GetWinnerBetsByTimeSpan(1)));
            Assert.Equal(Ids(pending, winner), mine(service.GetBetsByDateRange(now.AddDays(-2), now)));
            Assert.Equal(Ids(winner), mine(service.GetWinnerBetsByDateRange(today.AddDays(-1), today)));
            Assert.Equal(Ids(pending, winner), bets(service.GetBetTypesByTimeSpan(1)));
            // Only a range around ten days back finds the old bet's details.
            Assert.Equal(Ids(old), bets(new BetService().GetBetTypesByDateRange(now.AddDays(-11), now.AddDays(-9))));

            var edit = new Bet { Id = pending.Id, Date = pending.Date, DateDrawing = today.AddDays(1), Status = 1, SecretCode = "changed", IsOffLine = true };
            Assert.True(new BetService().UpdateBet(edit));
            var stored = new BetService().GetBet(pending.Id);
            // SecretCode, DateDrawing and IsOffLine are taken while both stored details remain.
            Assert.Equal(new object[] { "changed", today.AddDays(1), true, 2 }, new object[] { stored.SecretCode, stored.DateDrawing, stored.IsOffLine, stored.BetDetails.Count });
        }

        [Fact]
        public void Bet_details_are_searched_by_page_and_lottery_listed_and_moved()
        {
            var typeId = NewType(2, 1, 6).Id;
            var db = Db();
            var type = db.BetTypes.Single(t => t.Id == typeId);
            var here = new Shop();
            var there = new Shop();
            // A random six-digit number keeps the search from matching other tests' details.
            var numbers = new Random().Next(100000, 999999).ToString();
            var now = DateTime.Now;
            // LottoId lists lottery ids separated by spaces.
            var first = here.Bet(db, type, now.AddHours(-3), DateTime.Today, 1, numbers, "3 17", "13 7");
            var second = here.Bet(db, type, now.AddHours(-2), DateTime.Today, 1, numbers, "7");
            var elsewhere = there.Bet(db, type, now.AddHours(-1), DateTime.Today, 1, numbers, "7 9");
            db.SaveChanges();
            // LottoId values are distinct within this fresh type, so each resolves to one detail.
            Func<string, int> id = lottoId => db.BetDetails.Single(d => d.BetType.Id == type.Id && d.LottoId == lottoId).Id;
            var search = new GetBetsParameters { StartDate = now.AddDays(-1), EndDate = now, BetTypeId = type.Id, Numbers = numbers };
            int found;

            // Page 1 of size 2 with the total in found: four matches, so the page holds the third
            // and fourth ids, making the page index zero-based.
            var page = new BetService().GetBets(1, 2, "Id", "asc", search, out found);
            Assert.Equal(4, found);
            Assert.Equal(new[] { id("3 17"), id("13 7"), id("7"), id("7 9") }.OrderBy(i => i).Skip(2), page.Select(d => d.Id));
            // Lottery 7 matches "13 7", "7" and "7 9" but not "3 17", so ids are matched whole
            // rather than as substrings.
            search.LotteryId = 7;
            // Direction is accepted in upper case, and newest bet first puts elsewhere's detail
            // ahead.
            Assert.Equal(new[] { id("7 9"), id("7"), id("13 7") }, new BetService().GetBets(0, 10, "Bet.Date", "DESC", search, out found).Select(d => d.Id));
            Assert.Equal(3, found);
            // Narrows to the first shop, leaving its two lottery-7 details.
            search.StoringCenterId = here.Center.Id;
            page = new BetService().GetBets(0, 10, "Bet.Date", "desc", search, out found);
            Assert.Equal(new[] { id("7"), id("13 7") }, page.Select(d => d.Id));
            // The detail's Bet and that bet's Terminal come loaded with the page.
            Assert.Equal(here.Terminal.TerminalId, page.First().Bet.Terminal.TerminalId);
            search.LotteryId = 1;
            Assert.Empty(new BetService().GetBets(0, 10, "Id", "asc", search, out found));
            Assert.Equal(0, found);
            // A sort expression that isn't a plain property path is refused with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => new BetService().GetBets(0, 10, "Id; DELETE", "asc", search, out found));

            var service = new BetDetailService();
            Assert.Equal(new[] { id("3 17"), id("13 7") }.OrderBy(i => i), service.GetBetDetails(first.Id).Select(d => d.Id).ToList().OrderBy(i => i));
            Assert.Contains(service.GetBetDetails(), d => d.Id == id("7"));
            Assert.Equal(2, service.GetBetDetail(id("3 17")).Bet.BetDetails.Count);
            // Moves the detail to the second bet with new lottery ids and amount; no bet type is
            // given.
            var move = new BetDetail { Id = id("13 7"), Numbers = numbers, LottoId = "7 13", Amount = 8, Status = 1, Bet = new Bet { Id = second.Id } };
            Assert.True(new BetDetailService().UpdateBet(move));
            var moved = new BetDetailService().GetBetDetail(move.Id);
            // The bet type survives the move unchanged.
            Assert.Equal(new object[] { second.Id, "7 13", 8m, type.Id }, new object[] { moved.Bet.Id, moved.LottoId, moved.Amount, moved.BetType.Id });
        }

        [Fact]
        public void Settings_keep_the_stored_transaction_server_and_refuse_an_invalid_row()
        {
            var shipped = new SettingsService().GetCurrentSettings();
            // Expects the server address and port stored in the settings table, with direct
            // authorization off.
            Assert.Equal(new object[] { "127.0.0.1", 9000, false }, new object[] { shipped.TransactionServerIP, shipped.TransactionServerPort, shipped.DirectAuthorizationEnabled });
            var db = new GeneralEntities();
            foreach (var row in db.SettingsSet.ToList()) db.DeleteObject(row);
            db.SaveChanges();
            // With no settings row, GetCurrentSettings throws NullReferenceException.
            Assert.Throws<NullReferenceException>(() => new SettingsService().GetCurrentSettings());

            var stored = new Settings { TransactionServerIP = "127.0.0.1", TransactionServerPort = 9000, CreatedBy = "setup", CreationDate = DateTime.Now.AddDays(-1) };
            db.AddToSettingsSet(stored);
            db.SaveChanges();
            // Offers another server, port and creator along with the flag.
            new SettingsService().SaveApplicationSettings(new Settings { Id = stored.Id, TransactionServerIP = "127.0.0.2", TransactionServerPort = 1, DirectAuthorizationEnabled = true, CreatedBy = "intruder" });
            var saved = new SettingsService().GetCurrentSettings();
            // Only the flag changed; address, port and creator come from the stored row.
            Assert.Equal(new object[] { "127.0.0.1", 9000, true, "setup" }, new object[] { saved.TransactionServerIP, saved.TransactionServerPort, saved.DirectAuthorizationEnabled, saved.CreatedBy });
            Assert.NotNull(saved.ModifiedDate);

            // Invalidates the stored row directly, without the service.
            stored.TransactionServerPort = 0;
            db.SaveChanges();
            // The offered port is valid, so the refusal on TransactionServerPort comes from the
            // stored row.
            var errors = Assert.Throws<RulesException>(() => new SettingsService().SaveApplicationSettings(new Settings { Id = stored.Id, TransactionServerIP = "127.0.0.1", TransactionServerPort = 9000 })).Errors;
            Assert.Equal("TransactionServerPort", Assert.Single(errors).PropertyName);
            // The refused save left the flag as it was.
            Assert.True(new SettingsService().GetCurrentSettings().DirectAuthorizationEnabled);
            // Restores a valid port so later reads of the settings row pass validation.
            stored.TransactionServerPort = 9000;
            db.SaveChanges();
        }
    }
}
