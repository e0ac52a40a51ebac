/*
 * Checks the commission, value payment, limit and restricted-number services end to end against
 * the database. ProfileTest creates lotteries and bet types through their own services, because
 * adding a profile builds its detail rows from the lotteries and bet types already present. Link
 * and Read open short-lived contexts to attach assignees or read state back outside the services.
 * Most tests add a profile, read it through a new service, replace its details with DTOs and
 * delete it. They check that deleting only changes the status and detaches assignees, and that it
 * is refused while an active holder remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrineRia.Lotto.Services.Lotto;
using BrineRia.Model;
using BrineRia.Model.Lotto;
using BrineRia.Model.Tracking;
using BrineRia.Services.Lotto;
using xVal.ServerSide;
using Xunit;

namespace BrineRia.Tests
{
    /// <summary>
    /// Holds the shared setup used by every profile test class below.
    /// </summary>
    public abstract class ProfileTest : CallerTest
    {
        /// <summary>
        /// Stores the lottery through LottoService after setting its tracking data. Profiles added
        /// afterwards pick it up in their generated details.
        /// </summary>
        protected static Lottery NewLottery(int digits)
        {
            var lottery = new Lottery { Name = Unique("L"), Status = 1, DigitsPerPrize = digits, PrizesNumber = 3 };
            lottery.SetTrackingData();
            new LottoService().AddLotto(lottery);
            return lottery;
        }

        /// <summary>
        /// Goes through BetTypeService so the type exists before any profile is added. Lottos,
        /// BetNumbers and DigitNumbers decide which lotteries the generated details combine.
        /// </summary>
        protected static BetType NewBetType(int lottos, int numbers, int digits)
        {
            var betType = new BetType { Name = Unique("B"), Status = 1, Lottos = lottos, BetNumbers = numbers, DigitNumbers = digits, WinnerAmount = 10m };
            new BetTypeService().AddBetType(betType);
            return betType;
        }

        /// <summary>
        /// Loads an entity in a fresh context, lets the caller attach related rows, then saves and
        /// disposes. The assignees attached this way are the ones the delete checks look at.
        /// </summary>
        protected static void Link<T>(Func<LottoEntities, T> profile, Action<T> link)
        {
            using (var db = new LottoEntities()) { link(profile(db)); db.SaveChanges(); }
        }

        /// <summary>
        /// The context is disposed when this returns, so the query must be materialized (for
        /// example with ToList) inside the lambda.
        /// </summary>
        protected static T Read<T>(Func<LottoEntities, T> read)
        {
            using (var db = new LottoEntities())
                return read(db);
        }
    }

    public class CommissionProfileTests : ProfileTest
    {
        [Fact]
        public void Add_get_update_and_delete_a_commission_profile()
        {
            var lottery = NewLottery(2);
            var single = NewBetType(1, 1, 2);
            // The single type fits two-digit lotteries; the multi type has two lottos and nine
            // digits.
            var multi = NewBetType(2, 1, 9);
            var profile = new CommissionProfile { Profile = Unique("Com") };
            new CommissionService().AddCommissionProfile(profile);
            NextRequest();
            var service = new CommissionService();
            var stored = service.GetCommissionProfile(profile.Id);
            Assert.Equal(ActiveStatus.Active, stored.Status);
            // Adding the profile generated exactly one detail with no lottery for the two-lotto
            // type.
            Assert.Null(Assert.Single(stored.Details, d => d.BetType.Id == multi.Id).Lottery);
            var singles = stored.Details.Where(d => d.BetType.Id == single.Id).ToList();
            // The single type gets one detail per lottery with no lottery repeated, and the new
            // lottery is among them.
            Assert.Equal(singles.Count, singles.Select(d => d.Lottery.Id).Distinct().Count());
            Assert.Contains(singles, d => d.Lottery.Id == lottery.Id);
            // Replaces all details with these two. A DTO without LotteryId produces a detail whose
            // Lottery is null.
            service.UpdateProfileDetails(profile.Id, new[]
            {
                new LotteryCommissionDetailDTO { LotteryId = lottery.Id, BetTypeId = single.Id, UserCommission = 1.5m, OverUtilityCommission = 3m },
                new LotteryCommissionDetailDTO { BetTypeId = multi.Id, StoringCenterCommission = 2.25m }
            });
            NextRequest();
            service = new CommissionService();
            var details = service.GetCommissionProfile(profile.Id).Details.OrderBy(d => d.BetType.Id).ToList();
            // Only the two given details remain, so the update replaces the details rather than
            // merging them.
            Assert.Equal(new[] { single.Id, multi.Id }, details.Select(d => d.BetType.Id));
            Assert.Equal(new object[] { lottery.Id, 1.5m, 3m }, new object[] { details[0].Lottery.Id, details[0].UserCommission, details[0].OverUtilityCommission });
            Assert.Equal(new object[] { null, 2.25m }, new object[] { details[1].Lottery, details[1].StoringCenterCommission });
            // Deleting reports success but keeps the row; it reads back with status Deleted.
            Assert.True(service.DeleteCommissionProfile(profile.Id));
            NextRequest();
            Assert.Equal(ActiveStatus.Deleted, new CommissionService().GetCommissionProfile(profile.Id).Status);
        }

        [Fact]
        public void Search_filters_counts_sorts_and_pages()
        {
            // A shared prefix lets the search match only these three profiles. The search helper
            // strips the prefix so results compare as "a", "b", "c".
            var tag = Unique("Pg");
            var service = new CommissionService();
            var profiles = new[] { "b", "a", "c" }.Select(n => new CommissionProfile { Profile = tag + n }).ToList();
            profiles.ForEach(service.AddCommissionProfile);
            var found = 0;
            // found is written by every call through the out parameter, so it always holds the
            // total match count of the latest search.
            Func<int, int, string, string, string, IEnumerable<string>> search =
                (page, size, column, order, text) => service.GetCommissionProfiles(page, size, column, order, text, out found).Select(p => p.Profile.Substring(tag.Length));
            // The sort order " DESC " is accepted with spaces and capitals, and the search text
            // matches case-insensitively. Page 0 of size 2 gives c, b, while found counts all 3
            // matches.
            Assert.Equal(new[] { "c", "b" }, search(0, 2, "Profile", " DESC ", tag.ToUpper()));
            Assert.Equal(3, found);
            // Page 1 of size 2 holds the one remaining row.
            Assert.Equal(new[] { "a" }, search(1, 2, "Profile", "desc", tag));
            // With a compound column text the rows come back in insertion order b, a, c, not
            // sorted by name.
            Assert.Equal(new[] { "b", "a", "c" }, search(0, 10, "Profile desc, it.Id", "asc", tag));
            // The search text also matches a profile by its Id written as text.
            Assert.Contains(profiles[2].Id, service.GetCommissionProfiles(0, 1000, null, null, profiles[2].Id.ToString(), out found).Select(p => p.Id));
            // profiles[1] is "a". Once deleted it drops out of the search, and the count falls to
            // 2.
            service.DeleteCommissionProfile(profiles[1].Id);
            Assert.Equal(new[] { "b", "c" }, search(0, 10, null, null, tag));
            Assert.Equal(2, found);
        }

        [Fact]
        public void Update_with_an_unknown_bet_type_saves_nothing_and_null_empties_it()
        {
            NewBetType(2, 1, 9);
            var profile = new CommissionProfile { Profile = Unique("Com") };
            new CommissionService().AddCommissionProfile(profile);
            // BetTypeId -1 matches no bet type, so the update throws and the details generated on
            // add are still there afterwards.
            Assert.Throws<InvalidOperationException>(() => new CommissionService().UpdateProfileDetails(profile.Id, new[] { new LotteryCommissionDetailDTO { BetTypeId = -1 } }));
            NextRequest();
            Assert.NotEmpty(new CommissionService().GetCommissionProfile(profile.Id).Details);
            // A null list is accepted and leaves the profile with no details.
            new CommissionService().UpdateProfileDetails(profile.Id, null);
            NextRequest();
            Assert.Empty(new CommissionService().GetCommissionProfile(profile.Id).Details);
        }

        [Fact]
        public void Delete_is_refused_only_while_an_active_storing_center_uses_the_profile()
        {
            var service = new CommissionService();
            var used = new CommissionProfile { Profile = Unique("Com") };
            var free = new CommissionProfile { Profile = Unique("Com") };
            service.AddCommissionProfile(used);
            service.AddCommissionProfile(free);
            // "used" gets an active storing center (status 1).
            Link(db => db.CommissionProfiles.First(p => p.Id == used.Id), p => p.StoringCenters.Add(new StoringCenter { Status = 1 }));
            // "free" gets only an inactive storing center plus active user, terminal and sport
            // book. Those other holders do not block deletion.
            Link(db => db.CommissionProfiles.First(p => p.Id == free.Id), p => { p.StoringCenters.Add(new StoringCenter { Status = 0 }); p.Users.Add(new User { UserId = Guid.NewGuid(), Status = 1 }); p.Terminals.Add(new Terminal { Status = 1 }); p.SportBooks.Add(new SportBook { Status = 1 }); });
            NextRequest();
            Assert.False(new CommissionService().DeleteCommissionProfile(used.Id));
            Assert.True(new CommissionService().DeleteCommissionProfile(free.Id));
            // Deleting a profile that is already deleted throws instead of returning false.
            Assert.Throws<InvalidOperationException>(() => new CommissionService().DeleteCommissionProfile(free.Id));
            var stored = Read(db => db.CommissionProfiles.Include("StoringCenters").Include("Users").Include("Terminals").Include("SportBooks").Where(p => p.Id == used.Id || p.Id == free.Id).OrderBy(p => p.Id).ToList());
            // The refused profile keeps status 1 and its storing center. The deleted one drops to
            // 0 with every assignee detached.
            Assert.Equal(new byte[] { 1, 0 }, stored.Select(p => p.Status));
            Assert.Equal(new[] { 1, 0 }, stored.Select(p => p.StoringCenters.Count));
            Assert.Equal(new[] { 0, 0, 0 }, new[] { stored[1].Users.Count, stored[1].Terminals.Count, stored[1].SportBooks.Count });
        }
    }

    public class ValuePaymentProfileTests : ProfileTest
    {
        [Fact]
        public void Add_find_update_and_delete_a_value_payment_profile()
        {
            var lottery = NewLottery(2);
            var single = NewBetType(1, 1, 2);
            var multi = NewBetType(2, 1, 9);
            // The status 9 given here is ignored; the profile is stored as Active.
            var profile = new ValuePaymentProfile { Profile = Unique("Val"), Status = 9 };
            new ValuePaymentService().AddValuePaymentProfile(profile);
            var service = new ValuePaymentService();
            var stored = service.GetValuePaymentProfile(profile.Id);
            Assert.Equal((byte)ValuePaymentProfileStatus.Active, stored.Status);
            // The generated details follow the commission pattern: one detail without a lottery
            // for the multi type, and a detail for each lottery of the single type.
            Assert.Null(Assert.Single(stored.Details, d => d.BetType.Id == multi.Id).Lottery);
            Assert.Single(stored.Details, d => d.BetType.Id == single.Id && d.Lottery.Id == lottery.Id);
            int found;
            Assert.Contains(profile.Id, service.GetValuePaymentProfiles(0, 1000, null, null, profile.Id.ToString(), out found).Select(p => p.Id));
            // Replaces the details. The detail for the single type uses the per-prize amounts, and
            // the detail without a lottery uses TWinAmount and TWinCombinedBets.
            service.UpdateProfileDetails(profile.Id, new[]
            {
                new ValuePaymentProfileDetailDTO { LotteryId = lottery.Id, BetTypeId = single.Id, TWinAmountFirst = 60m, TWinAmountThird = 4.5m, TWinDirectBets = 2 },
                new ValuePaymentProfileDetailDTO { BetTypeId = multi.Id, TWinAmount = 1000m, TWinCombinedBets = 5 }
            });
            var details = new ValuePaymentService().GetValuePaymentProfile(profile.Id).Details.OrderBy(d => d.BetType.Id).ToList();
            Assert.Equal(new[] { single.Id, multi.Id }, details.Select(d => d.BetType.Id));
            Assert.Equal(new object[] { lottery.Id, 60m, 4.5m, 2 }, new object[] { details[0].Lottery.Id, details[0].TWinAmountFirst, details[0].TWinAmountThird, details[0].TWinDirectBets });
            Assert.Equal(new object[] { null, 1000m, 5 }, new object[] { details[1].Lottery, details[1].TWinAmount, details[1].TWinCombinedBets });
            // Deleting sets status Deleted, and the profile no longer turns up in a search by its
            // name.
            Assert.True(service.DeleteValuePaymentProfile(profile.Id));
            Assert.Equal((byte)ValuePaymentProfileStatus.Deleted, new ValuePaymentService().GetValuePaymentProfile(profile.Id).Status);
            Assert.Empty(new ValuePaymentService().GetValuePaymentProfiles(0, 10, "Id", "asc", profile.Profile, out found));
        }

        [Fact]
        public void Delete_is_refused_while_a_not_inactive_storing_center_uses_it()
        {
            var used = new ValuePaymentProfile { Profile = Unique("Val") };
            var free = new ValuePaymentProfile { Profile = Unique("Val") };
            new ValuePaymentService().AddValuePaymentProfile(used);
            new ValuePaymentService().AddValuePaymentProfile(free);
            // An Active storing center blocks deletion of "used". An Inactive one, together with
            // active user, terminal and sport book, does not block "free".
            Link(db => db.ValuePaymentProfiles.First(p => p.Id == used.Id), p => p.StoringCenters.Add(new StoringCenter { Status = (byte)StoringCenterStatus.Active }));
            Link(db => db.ValuePaymentProfiles.First(p => p.Id == free.Id), p => { p.StoringCenters.Add(new StoringCenter { Status = (byte)StoringCenterStatus.Inactive }); p.Users.Add(new User { UserId = Guid.NewGuid(), Status = 1 }); p.Terminals.Add(new Terminal { Status = 1 }); p.SportBooks.Add(new SportBook { Status = 1 }); });
            Assert.False(new ValuePaymentService().DeleteValuePaymentProfile(used.Id));
            Assert.True(new ValuePaymentService().DeleteValuePaymentProfile(free.Id));
            var stored = Read(db => db.ValuePaymentProfiles.Include("StoringCenters").Include("Users").Include("Terminals").Include("SportBooks").Where(p => p.Id == used.Id || p.Id == free.Id).OrderBy(p => p.Id).ToList());
            // After deletion "free" reads status 0 with all four kinds of assignee removed, while
            // "used" is untouched.
            Assert.Equal(new byte[] { 1, 0 }, stored.Select(p => p.Status));
            Assert.Equal(new[] { 1, 0 }, stored.Select(p => p.StoringCenters.Count));
            Assert.Equal(new[] { 0, 0, 0 }, new[] { stored[1].Users.Count, stored[1].Terminals.Count, stored[1].SportBooks.Count });
        }
    }

    public class LimitBetTypeProfileTests : ProfileTest
    {
        [Fact]
        public void Add_find_update_and_delete_a_limit_profile()
        {
            var a = NewLottery(7);
            var b = NewLottery(7);
            // other has four digits and so cannot pair with the seven-digit type.
            var other = NewLottery(4);
            var single = NewBetType(1, 2, 7);
            // single takes one lotto with two numbers; pair takes two lottos with one number each.
            var pair = NewBetType(2, 1, 7);
            var profile = new LimitBetTypeProfile { Profile = Unique("Lim") };
            new LimitBetTypeService().AddLimitBetTypeProfile(profile);
            var service = new LimitBetTypeService();
            var stored = service.GetLimitBetTypeProfile(profile.Id);
            Assert.Equal((byte)ConfigurationStatus.Active, stored.Status);
            var pairs = stored.Details.Where(d => d.BetType.Id == pair.Id).Select(d => d.Lottos).ToList();
            // The pair type gets exactly one detail joining a and b, and no detail that includes
            // the four-digit lottery.
            Assert.Single(pairs, a.Id + " " + b.Id);
            Assert.DoesNotContain(pairs, l => l.Split(' ').Contains(other.Id.ToString()));
            var singles = stored.Details.Where(d => d.BetType.Id == single.Id).Select(d => d.Lottos).ToList();
            // Each detail of the single type names one lottery twice, such as "a a", and this
            // covers the four-digit lottery as well.
            Assert.Single(singles, a.Id + " " + a.Id);
            Assert.Single(singles, other.Id + " " + other.Id);
            Assert.All(stored.Details, d => Assert.Equal((byte)ConfigurationStatus.Active, d.Status));
            int found;
            // Searching by the exact name with sort "Profile desc" returns just this profile.
            Assert.Equal(profile.Id, Assert.Single(service.GetLimitBetTypeProfiles(0, 10, "Profile", "desc", profile.Profile, out found)).Id);
            // The update keeps the lottery order as given ("b a") and stores the new detail with
            // status 1.
            service.UpdateProfileDetails(profile.Id, new[] { new LimitBetTypeProfileDetailDTO { BetTypeId = pair.Id, Lottos = b.Id + " " + a.Id } });
            var detail = Assert.Single(new LimitBetTypeService().GetLimitBetTypeProfile(profile.Id).Details);
            Assert.Equal(new object[] { pair.Id, b.Id + " " + a.Id, (byte)1 }, new object[] { detail.BetType.Id, detail.Lottos, detail.Status });
            Assert.True(service.DeleteLimitBetTypeProfile(profile.Id));
            // Once deleted, the profile disappears from a search by its name.
            Assert.Empty(new LimitBetTypeService().GetLimitBetTypeProfiles(0, 10, null, null, profile.Profile, out found));
        }

        [Fact]
        public void Names_must_be_given_and_never_reused()
        {
            var name = Unique("Lim");
            var profile = new LimitBetTypeProfile { Profile = name };
            new LimitBetTypeService().AddLimitBetTypeProfile(profile);
            // A second profile with a live name fails with a single RulesException error on
            // Profile.
            Assert.Equal("Profile", Assert.Single(Assert.Throws<RulesException>(() => new LimitBetTypeService().AddLimitBetTypeProfile(new LimitBetTypeProfile { Profile = name })).Errors).PropertyName);
            Assert.True(new LimitBetTypeService().DeleteLimitBetTypeProfile(profile.Id));
            // The name stays taken even after its profile is deleted.
            Assert.Throws<RulesException>(() => new LimitBetTypeService().AddLimitBetTypeProfile(new LimitBetTypeProfile { Profile = name }));
            // A profile without a name is also rejected.
            Assert.Throws<RulesException>(() => new LimitBetTypeService().AddLimitBetTypeProfile(new LimitBetTypeProfile()));
            var betType = NewBetType(1, 1, 2);
            // A detail that names a bet type but no lotteries fails with one error on Lottos.
            var error = Assert.Throws<RulesException>(() => new LimitBetTypeService().UpdateProfileDetails(profile.Id, new[] { new LimitBetTypeProfileDetailDTO { BetTypeId = betType.Id } }));
            Assert.Equal("Lottos", Assert.Single(error.Errors).PropertyName);
        }

        [Fact]
        public void Delete_is_refused_while_any_active_assignee_holds_the_profile()
        {
            // Each action attaches one kind of assignee with the given status.
            var holders = new Action<LimitBetTypeProfile, byte>[]
            {
                (p, s) => p.Users.Add(new User { UserId = Guid.NewGuid(), Status = s }),
                (p, s) => p.Terminals.Add(new Terminal { Status = s }),
                (p, s) => p.SportBooks.Add(new SportBook { Status = s }),
                (p, s) => p.StoringCenters.Add(new StoringCenter { Status = s })
            };
            // One profile per kind of holder: a single active user, terminal, sport book or
            // storing center is enough to refuse deletion.
            foreach (var holder in holders)
            {
                var held = new LimitBetTypeProfile { Profile = Unique("Lim") };
                new LimitBetTypeService().AddLimitBetTypeProfile(held);
                Link(db => db.LimitBetTypeProfiles.First(p => p.Id == held.Id), p => holder(p, 1));
                Assert.False(new LimitBetTypeService().DeleteLimitBetTypeProfile(held.Id));
            }
            var profile = new LimitBetTypeProfile { Profile = Unique("Lim") };
            new LimitBetTypeService().AddLimitBetTypeProfile(profile);
            // With all four kinds present but at status 0, deletion succeeds, the status drops to
            // 0 and every assignee is detached.
            Link(db => db.LimitBetTypeProfiles.First(p => p.Id == profile.Id), p => holders.ToList().ForEach(h => h(p, 0)));
            Assert.True(new LimitBetTypeService().DeleteLimitBetTypeProfile(profile.Id));
            var stored = new LimitBetTypeService().GetLimitBetTypeProfile(profile.Id);
            Assert.Equal(0, stored.Status);
            Assert.Equal(0, stored.Users.Count + stored.Terminals.Count + stored.SportBooks.Count + stored.StoringCenters.Count);
        }
    }

    public class RestrictedNumberTests : ProfileTest
    {
        /// <summary>
        /// The BetType is a stub that carries only the Id. The rule is active from today until
        /// today plus the given days, and passing an id turns it into an update.
        /// </summary>
        static RestrictedNumber Number(BetType betType, string numbers, string lottos, int days = 1, int id = 0) =>
            new RestrictedNumber { Id = id, BetType = new BetType { Id = betType.Id }, Numbers = numbers, LottoId = lottos, Date = DateTime.Today, FinalDate = DateTime.Today.AddDays(days), Status = 1 };

        /// <summary>
        /// Expects AddRestrictedNumber to throw and turns each error into "Property:word", where
        /// word is the second word of the message.
        /// </summary>
        static string[] Errors(RestrictedNumber number) =>
            Assert.Throws<RulesException>(() => new RestrictedNumberService().AddRestrictedNumber(number, null)).Errors.Select(e => e.PropertyName + ":" + e.ErrorMessage.Split(' ')[1]).ToArray();

        [Fact]
        public void Add_list_update_and_delete_a_restricted_number()
        {
            var a = NewLottery(6);
            var b = NewLottery(6);
            var pair = NewBetType(2, 1, 6);
            var c = new StoringCenter { Status = 1 }; var s = new SportBook { Status = 1 }; var t = new Terminal { Status = 1 };
            // Saves one storing center, sport book and terminal straight through the context so
            // their ids exist.
            Link(db => db, db => { db.StoringCenterSet.AddObject(c); db.SportBookSet.AddObject(s); db.TerminalSet.AddObject(t); });
            var number = Number(pair, "123456", b.Id + " " + a.Id);
            // Each entity string holds storing center, sport book and terminal ids separated by
            // commas, with 0 meaning none.
            Assert.True(new RestrictedNumberService().AddRestrictedNumber(number, new[] { c.Id + ",0,0", "0," + s.Id + "," + t.Id }));
            var service = new RestrictedNumberService();
            Assert.Contains(number.Id, service.GetRestrictedNumbers().Select(n => n.Id));
            var stored = service.GetRestrictedNumber(number.Id);
            // Lotteries given as "b a" are stored as "a b".
            Assert.Equal(new object[] { a.Id + " " + b.Id, pair.Id }, new object[] { stored.LottoId, stored.BetType.Id });
            // A 0 in an entity string is stored as a missing reference, which reads back empty
            // here.
            Assert.Equal(new[] { c.Id + ",,", "," + s.Id + "," + t.Id }.OrderBy(l => l), stored.Entities.Select(e => e.StoringCenter?.Id + "," + e.SportBook?.Id + "," + e.Terminal?.Id).OrderBy(l => l));
            // The update replaces the numbers, the final date and the whole entity list with the
            // single terminal.
            Assert.True(new RestrictedNumberService().UpdateRestrictedNumber(Number(pair, "654321", a.Id + " " + b.Id, 3, number.Id), new[] { "0,0," + t.Id }));
            stored = new RestrictedNumberService().GetRestrictedNumber(number.Id);
            Assert.Equal(new object[] { "654321", DateTime.Today.AddDays(3), (byte)1 }, new object[] { stored.Numbers, stored.FinalDate, stored.Status });
            Assert.Equal(t.Id, Assert.Single(stored.Entities).Terminal.Id);
            Assert.True(new RestrictedNumberService().DeleteRestrictedNumber(number.Id));
            service = new RestrictedNumberService();
            Assert.DoesNotContain(number.Id, service.GetRestrictedNumbers().Select(n => n.Id));
            stored = service.GetRestrictedNumber(number.Id);
            // Deleting hides the number from the list, sets status 0 and clears its entities.
            Assert.Equal(0, stored.Status);
            Assert.Empty(stored.Entities);
        }

        [Fact]
        public void Validate_reports_every_broken_rule()
        {
            var one = NewLottery(6);
            var two = NewLottery(6);
            var wrong = NewLottery(5);
            var single = NewBetType(1, 2, 6);
            var pair = NewBetType(2, 1, 6);
            var first = Number(single, "111111222222", one.Id.ToString());
            Assert.True(new RestrictedNumberService().AddRestrictedNumber(first, null));
            // The same numbers on the same lottery and bet type are refused as a duplicate.
            Assert.Equal(new[] { "Numbers:numero" }, Errors(Number(single, "111111222222", one.Id.ToString())));
            var edit = Number(single, "333333444444", one.Id.ToString(), 2, first.Id);
            // This BetType carries Lottos 1 and BetNumbers 2, and the stored LottoId becomes the
            // lottery id written twice.
            edit.BetType = new BetType { Id = single.Id, Lottos = 1, BetNumbers = 2 };
            Assert.True(new RestrictedNumberService().UpdateRestrictedNumber(edit, null));
            Assert.Equal(one.Id + " " + one.Id, new RestrictedNumberService().GetRestrictedNumber(first.Id).LottoId);
            var other = Number(single, "555555666666", one.Id.ToString(), 2);
            Assert.True(new RestrictedNumberService().AddRestrictedNumber(other, null));
            // Updating another rule to numbers the first rule now holds is refused.
            Assert.Throws<RulesException>(() => new RestrictedNumberService().UpdateRestrictedNumber(Number(single, "333333444444", one.Id.ToString(), 2, other.Id), null));
            // One invalid input reports three errors in this order: a final date before the start,
            // five digits where the pair type uses six, and no lotteries.
            Assert.Equal(new[] { "FinalDate:fecha", "Numbers:ingresar", "LottoId:ingresar" }, Errors(Number(pair, "12345", "", -1)));
            // The pair type needs two lotteries, so a single lottery is refused.
            Assert.Equal(new[] { "LottoId:ingresar" }, Errors(Number(pair, "123456", one.Id.ToString())));
            // Lotteries whose digit counts differ are refused with a different LottoId message.
            Assert.Equal(new[] { "LottoId:loterias" }, Errors(Number(pair, "123456", one.Id + " " + wrong.Id)));
            var second = Number(pair, "123456", two.Id + " " + one.Id);
            Assert.True(new RestrictedNumberService().AddRestrictedNumber(second, null));
            // Updating a rule to its own numbers is not counted as a duplicate, even with the
            // lotteries listed in the other order.
            Assert.True(new RestrictedNumberService().UpdateRestrictedNumber(Number(pair, "123456", one.Id + " " + two.Id, 1, second.Id), null));
            // A new rule with the same numbers and the same lotteries listed the other way round
            // is still a duplicate, so lottery order does not matter here.
            Assert.Equal(new[] { "Numbers:numero" }, Errors(Number(pair, "123456", two.Id + " " + one.Id)));
        }
    }
}
