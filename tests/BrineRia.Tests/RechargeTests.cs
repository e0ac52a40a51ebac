/*
 * Integration tests for the recharge services, run against a real database through
 * RechargeEntities and an in-process OperationServiceHost that plays the operator side.
 * RechargeTest seeds rows through the shared Db context and reads results back through a new
 * context for each read, so assertions see what was saved. Each test makes its own owners, names
 * and phones from random values, which lets tests share one database without clearing it. Tests
 * that stop the operator host leave it stopped, and the next access to Operations starts a new
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrineRia.Model;
using BrineRia.Services.Recharge;
using CommonServiceLocator;
using OperationServiceStandIn;
using Xunit;
using static BrineRia.Model.RechargeProducts;

namespace BrineRia.Tests
{
    /// <summary>
    /// Base for the recharge test classes. All of its state is static, so every derived test class
    /// shares the operator host and the random generator.
    /// </summary>
    public abstract class RechargeTest : CallerTest
    {
        // Mono's ServiceHost leaves an ambient transaction on the thread that opens or closes it.
        static OperationServiceHost _host;
        /// <summary>
        /// Starts the host on first use, and again after StopOperations has nulled it, so a test
        /// that needs the operator never depends on an earlier test having left it running.
        /// </summary>
        protected static OperationService Operations { get { if (_host == null) OwnThread(() => _host = OperationServiceHost.Start("http://localhost:8733/OperationService")); return _host.Service; } }
        /// <summary>
        /// Tests call this to make the operator unreachable and then check how the service reports
        /// that. Nulling the field makes the next Operations access start a new host.
        /// </summary>
        protected static void StopOperations() { OwnThread(() => _host?.Dispose()); _host = null; }
        /// <summary>
        /// Start followed by Join makes the work synchronous for the caller while keeping it off
        /// the test's own thread.
        /// </summary>
        static void OwnThread(ThreadStart work) { var thread = new Thread(work); thread.Start(); thread.Join(); }
        static readonly Random Rnd = new Random();
        /// <summary>
        /// The range 1,000,000 to int.MaxValue makes it unlikely that owner ids from different
        /// tests or runs collide.
        /// </summary>
        protected static int NewId() => Rnd.Next(1000000, int.MaxValue);
        /// <summary>
        /// Each Next gives 10000 to 99998, so the result is "80" plus ten digits; for example,
        /// 12345 and 67890 give "801234567890". Tests append one more digit and then search by this
        /// twelve-character prefix.
        /// </summary>
        protected static string NewPhone() => "80" + Rnd.Next(10000, 99999) + Rnd.Next(10000, 99999);
        /// <summary>
        /// Account and NewRecharge add, link and save through separate Db reads, so they rely on
        /// each read returning the same context.
        /// </summary>
        protected static RechargeEntities Db => ServiceLocator.Current.GetInstance<RechargeEntities>();

        /// <summary>
        /// Seeds one account. Status 1 is the value the tests treat as active. The product must
        /// already exist, because First throws when no product has that id.
        /// </summary>
        protected static RechargeAccount Account(string type, int owner, int product = 1, decimal balance = 0, byte status = 1, string name = null)
        {
            var account = new RechargeAccount { AccountType = type, AccountId = owner, AccountName = name ?? Unique("Account"), Balance = balance, Status = status };
            Db.RechargeAccounts.AddObject(account);
            account.RechargeProduct = Db.RechargeProducts.First(p => p.ProductId == product);
            Db.SaveChanges();
            return account;
        }

        /// <summary>
        /// Seeds a recharge on the given account and product. Status defaults to 1; tests pass 0 or
        /// the Voided status to make rows that queries should skip or that voiding should refuse.
        /// </summary>
        protected static Recharge NewRecharge(RechargeAccount account, int product, DateTime date, string phone, byte status = 1)
        {
            var recharge = new Recharge { PhoneNumber = phone, Date = date, Status = status, CreatedBy = "seller", CreationDate = DateTime.Now };
            Db.Recharges.AddObject(recharge);
            recharge.RechargeProduct = Db.RechargeProducts.First(p => p.ProductId == product);
            recharge.RechargeAccount = account;
            Db.SaveChanges();
            return recharge;
        }

        /// <summary>
        /// Opens a context of its own for one read and disposes it afterwards. The read must
        /// therefore finish its query (First, Count, ToArray) before returning, since a deferred
        /// query would run against a disposed context.
        /// </summary>
        protected static T Stored<T>(Func<RechargeEntities, T> read) { using (var db = new RechargeEntities()) return read(db); }
        /// <summary>
        /// Reads the balance by id through Stored, so it reflects what the service saved even when
        /// the seeding entity in Db still holds its old balance.
        /// </summary>
        protected static decimal BalanceOf(RechargeAccount account) => Stored(db => db.RechargeAccounts.First(a => a.RechargeAccountId == account.RechargeAccountId).Balance);
        /// <summary>
        /// Sorted ids let expected and actual sets be compared regardless of the order in which a
        /// service returns them.
        /// </summary>
        protected static int[] Ids(IEnumerable<RechargeAccount> accounts) => accounts.Select(a => a.RechargeAccountId).OrderBy(i => i).ToArray();
        /// <summary>
        /// The cast is required: without it, an array argument binds to this overload again and
        /// recurses forever.
        /// </summary>
        protected static int[] Ids(params RechargeAccount[] accounts) => Ids((IEnumerable<RechargeAccount>)accounts);
    }

    /// <summary>
    /// Tests for RechargeAccountService. Accounts are keyed by a type letter and an owner id, and
    /// the tests pair "P", "C", "B" and "G" with the partnership, storing center, sportsbook and
    /// group methods.
    /// </summary>
    public class RechargeAccountTests : RechargeTest
    {
        static RechargeAccountService Service => new RechargeAccountService();

        [Fact]
        public void Accounts_of_each_owner_are_its_active_accounts_of_that_kind()
        {
            int partnership = NewId(), center1 = NewId(), center2 = NewId(), book = NewId(), group = NewId();
            // Products 1 and 2 are active. The status 0 and status 2 rows on the same owner must
            // both be left out, so only status 1 counts as active.
            var partnershipAccounts = new[] { Account("P", partnership, 1), Account("P", partnership, 2) };
            Account("P", partnership, 3, status: 0);
            Account("P", partnership, 4, status: 2);
            var centerAccounts = new[] { Account("C", center1), Account("C", center2) };
            // A sportsbook account under center1's id checks that the lookup filters by type as
            // well as by owner.
            Account("B", center1);
            var bookAccount = Account("B", book);
            var groupAccount = Account("G", group);
            var s = Service;
            Assert.Equal(Ids(partnershipAccounts), Ids(s.GetPartnershipAccounts(partnership)));
            Assert.Equal(Ids(centerAccounts[0]), Ids(s.GetStoringCenterAccounts(center1)));
            // The array overloads return the union over all the owners given.
            Assert.Equal(Ids(centerAccounts), Ids(s.GetStoringCenterAccounts(new[] { center1, center2 })));
            Assert.Equal(Ids(bookAccount), Ids(s.GetSportBookAccounts(book)));
            Assert.Equal(Ids(bookAccount), Ids(s.GetSportBookAccounts(new[] { book })));
            Assert.Equal(Ids(groupAccount), Ids(s.GetBanSportBookGroupAccounts(group)));
            Assert.Equal(Ids(groupAccount), Ids(s.GetBanSportBookGroupAccounts(new[] { group })));
        }

        [Fact]
        public void Accounts_with_storing_centers_are_its_own_its_groups_and_sportsbooks_it_funded()
        {
            int center = NewId(), book = NewId();
            var group = new RechargeBanSportBookGroup { Name = Unique("Group"), StoringCenterId = center, CreatedBy = "tester", CreationDate = DateTime.Now };
            new RechargeBanSportBookGroupService().AddRechargeBanSportBookGroup(group);
            // The group's id is found through its storing center.
            var groupId = new RechargeBanSportBookGroupService().GetBanSportBookGroupByStoringCenterId(center).Single().Id;
            var centerAccount = Account("C", center, balance: 10);
            var groupAccount = Account("G", groupId);
            var bookAccount = Account("B", book);
            var unfunded = Account("B", NewId());
            // A return of 0 means success. Moving 4 of the center's 10 links the book to this
            // center, which is what puts it in the list below while the unfunded book stays out.
            Assert.Equal(0, Service.TransferStoringCenterBalanceToSportBook(center, book, Claro, 4));
            var ofCenter = Service.GetRechargeAccountWithStoringCenters(center).Select(a => a.RechargeAccountId).OrderBy(i => i);
            Assert.Equal(Ids(centerAccount, groupAccount, bookAccount), ofCenter);
            var all = Service.GetRechargeAccountWithStoringCenters().ToList();
            // Without an argument, accounts of every center come back, and the book shows the 4
            // moved to it.
            Assert.Contains(all, a => a.RechargeAccountId == bookAccount.RechargeAccountId && a.Balance == 4);
            Assert.DoesNotContain(all, a => a.RechargeAccountId == unfunded.RechargeAccountId);
        }

        [Fact]
        public void Paged_search_filters_by_name_or_id_sorts_and_pages_leaving_deleted_out()
        {
            var name = Unique("Paged");
            var accounts = new[] { Account("P", NewId(), balance: 5, name: name + "a"), Account("C", NewId(), balance: 7, name: name + "b"), Account("B", NewId(), balance: 6, name: name + "c") };
            Account("B", NewId(), name: name + "d", status: 0);
            // Page 1 of size 2, sorted by balance descending: balances 7, 6 and 5 put b and c on
            // page 0 and only a (5) on page 1. found is 3 because the status 0 account "d" is
            // excluded.
            var page = Service.GetRechargeAccounts(1, 2, "Balance", "desc", name, out int found);
            Assert.Equal(3, found);
            Assert.Equal(accounts[0].RechargeAccountId, page.Single().RechargeAccountId);
            // The search text also matches an account id written as text, and an empty direction
            // is accepted.
            Assert.Contains(Service.GetRechargeAccounts(0, 1000, "RechargeAccountId", "", accounts[1].RechargeAccountId.ToString(), out found), a => a.RechargeAccountId == accounts[1].RechargeAccountId);
            // A direction carrying extra text is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => Service.GetRechargeAccounts(0, 5, "Balance", "asc; x", name, out found));
        }

        [Fact]
        public void Delete_is_refused_while_the_balance_is_positive_and_hides_the_account()
        {
            var funded = Account("P", NewId(), balance: 0.01m);
            var empty = Account("P", NewId());
            // Even 0.01 left on the account blocks deletion, and the call returns false.
            Assert.False(Service.DeleteRechargeAccount(funded.RechargeAccountId));
            Assert.True(Service.DeleteRechargeAccount(empty.RechargeAccountId));
            Assert.Single(Service.GetPartnershipAccounts(funded.AccountId));
            Assert.Empty(Service.GetPartnershipAccounts(empty.AccountId));
            // Deleting an account that is already deleted throws instead of returning false.
            Assert.Throws<InvalidOperationException>(() => Service.DeleteRechargeAccount(empty.RechargeAccountId));
        }

        [Fact]
        public void Available_balances_are_the_operators_ones_or_null_when_it_cannot_be_reached()
        {
            // The expected amount is read back from Operations.Balances rather than taken as 25,
            // so the test holds whatever was already credited for that product. The 3.5 must come
            // back as the commission percent.
            Operations.Credit(4, 25m, 3.5m);
            var balances = Service.GetAvailableBalances("u", "pw").ToList();
            Assert.Equal(4, balances.Count);
            var tricom = balances.Single(b => b.Product == Tricom);
            Assert.Equal(Operations.Balances[4].Amount, tricom.Amount);
            Assert.Equal(3.5m, tricom.CommissionPercent);
            StopOperations();
            // With the host stopped, the service returns null rather than throwing.
            Assert.Null(Service.GetAvailableBalances("u", "pw"));
        }

        [Fact]
        public void Apply_balances_adds_each_to_the_partnership_and_applies_them_at_the_operator()
        {
            int partnership = NewId();
            // The first account starts at 10 on product 1 and the second at 0 on product 2. The
            // operator is then credited 40 for product 1.
            var claro = Account("P", partnership, 1, 10);
            var orange = Account("P", partnership, 2);
            Operations.Credit(1, 40m, 0);
            Service.ApplyBalances(partnership, new[] { new RechargeBalance { Product = Claro, Amount = 40 }, new RechargeBalance { Product = Orange, Amount = 2.5m } }, "u", "pw");
            // 10 + 40 = 50 and 0 + 2.5 = 2.5. The operator's product 1 balance then drops to 0
            // because the 40 was applied there.
            Assert.Equal(50m, BalanceOf(claro));
            Assert.Equal(2.5m, BalanceOf(orange));
            Assert.Equal(0m, Operations.Balances[1].Amount);
            // A batch that names a product the partnership has no account for throws.
            Assert.ThrowsAny<Exception>(() => Service.ApplyBalances(partnership, new[] { new RechargeBalance { Product = Claro, Amount = 5 }, new RechargeBalance { Product = Viva, Amount = 1 } }, "u", "pw"));
            StopOperations();
            Assert.ThrowsAny<Exception>(() => Service.ApplyBalances(partnership, new[] { new RechargeBalance { Product = Claro, Amount = 5 } }, "u", "pw"));
            // Still 50 after both failures: neither the 5 in the mixed batch nor the 5 sent while
            // the operator was unreachable was stored.
            Assert.Equal(50m, BalanceOf(claro));
        }

        [Fact]
        public void Transfers_move_the_amount_and_a_shortfall_or_missing_account_gives_a_negative_code()
        {
            int partnership = NewId(), center = NewId(), book = NewId(), group = NewId();
            // Every account uses product 4, and only the partnership starts with money (100).
            var accounts = new[] { Account("P", partnership, 4, 100), Account("C", center, 4), Account("B", book, 4), Account("G", group, 4) };
            var s = Service;
            // 100 − 60 leaves 40, so asking for 40.01 next is a shortfall and gives a negative
            // code.
            Assert.Equal(0, s.TransferParthershipBalanceToStoringCenter(partnership, center, Tricom, 60));
            Assert.True(s.TransferParthershipBalanceToStoringCenter(partnership, center, Tricom, 40.01m) < 0);
            // A product for which neither side holds an account also gives a negative code.
            Assert.True(s.TransferParthershipBalanceToStoringCenter(partnership, center, Claro, 1) < 0);
            // The center now holds 60. Sending 20 to the book and 30 to the group leaves 10, so a
            // further 11 is refused.
            Assert.Equal(0, s.TransferStoringCenterBalanceToSportBook(center, book, Tricom, 20));
            Assert.Equal(0, s.TransferStoringCenterBalanceToBanSportBookGroup(center, group, Tricom, 30));
            Assert.True(s.TransferStoringCenterBalanceToBanSportBookGroup(center, group, Tricom, 11) < 0);
            // Final balances of 40, 10, 20 and 30 show that the refused transfers moved nothing.
            Assert.Equal(new[] { 40m, 10m, 20m, 30m }, accounts.Select(BalanceOf));
        }

        [Fact]
        public void Revert_balance_returns_the_balance_to_its_funder_and_enables_or_disables()
        {
            int center = NewId(), book = NewId();
            var centerAccount = Account("C", center, 2, 50);
            var bookAccount = Account("B", book, 2);
            Assert.Equal(0, Service.TransferStoringCenterBalanceToSportBook(center, book, Orange, 20));
            // Reverting with false sends the 20 back (center 50, book 0) and disables the book, so
            // its owner lookup returns nothing.
            Assert.Equal(0, Service.RevertBalance(bookAccount.RechargeAccountId, false));
            Assert.Equal(new[] { 50m, 0m }, new[] { centerAccount, bookAccount }.Select(BalanceOf));
            Assert.Empty(Service.GetSportBookAccounts(book));
            Assert.Equal(0, Service.RevertBalance(bookAccount.RechargeAccountId, true));
            Assert.Single(Service.GetSportBookAccounts(book));
            // Nothing funded the center account here, so reverting it gives a negative code.
            Assert.True(Service.RevertBalance(centerAccount.RechargeAccountId, true) < 0);
        }
    }

    /// <summary>
    /// Tests for RechargeBanSportBookGroupService. Each group belongs to one storing center and
    /// lists sportsbook ids as detail rows.
    /// </summary>
    public class RechargeBanSportBookGroupTests : RechargeTest
    {
        static RechargeBanSportBookGroupService Service => new RechargeBanSportBookGroupService();
        /// <summary>
        /// Built over a RechargeEntities created here for this service alone. Tests use it where a
        /// read or an update should start from freshly loaded rows.
        /// </summary>
        static RechargeBanSportBookGroupService Fresh => new RechargeBanSportBookGroupService(new RechargeEntities());

        /// <summary>
        /// Details carry only the sportsbook id; the next test checks that the service fills in
        /// creator and status.
        /// </summary>
        static int AddGroup(string name, int center, params int[] books)
        {
            var group = new RechargeBanSportBookGroup { Name = name, StoringCenterId = center, CreatedBy = "tester", CreationDate = DateTime.Now };
            foreach (var book in books)
                group.RechargeBanSportBookGroupDetails.Add(new RechargeBanSportBookGroupDetail { BanSportBookId = book });
            Service.AddRechargeBanSportBookGroup(group);
            // Single throws if the center already has a group, which is why every test uses a new
            // center id.
            return Service.GetBanSportBookGroupByStoringCenterId(center).Single().Id;
        }

        static IEnumerable<int> Items(int center) => Service.GetBanSportBookGroupItemsByStoringCenterId(center).Select(i => i.BanSportBookId).OrderBy(i => i);

        [Fact]
        public void Added_group_is_active_with_its_sportsbooks_and_found_by_name_and_center()
        {
            int center = NewId(), book1 = NewId(), book2 = NewId();
            var name = Unique("Group");
            var id = AddGroup(name, center, book1, book2);
            var group = Fresh.GetRechargeBanSportBookGroup(id);
            Assert.Equal(1, group.Status);
            Assert.Equal(2, group.RechargeBanSportBookGroupDetails.Count(d => d.CreatedBy == "tester" && d.Status == 1));
            // Unlike the account search, this paged search accepts a sort field with trailing text
            // and an unknown direction, and still returns the match.
            var page = Service.GetRechargeBanSportBookGroups(0, 5, "Name; x", "sideways", name, out int found);
            Assert.Equal(id, page.Single().Id);
            Assert.Equal(1, found);
            Assert.Equal(new[] { book1, book2 }.OrderBy(i => i), Items(center));
            Assert.Contains(center, Service.GetStoringCenterIds());
        }

        [Fact]
        public void Update_drops_unlisted_sportsbooks_keeps_listed_ones_and_adds_new_ones()
        {
            int center = NewId(), book1 = NewId(), book2 = NewId(), book3 = NewId();
            var name = Unique("Group");
            var id = AddGroup(name, center, book1, book2);
            // The change names the group by Id alone, and listed details are matched by sportsbook
            // id: book1 is unlisted and dropped, book2 is kept, and book3 is added.
            var change = new RechargeBanSportBookGroup { Id = id, Name = name + "x" };
            change.RechargeBanSportBookGroupDetails.Add(new RechargeBanSportBookGroupDetail { BanSportBookId = book2, ModifiedBy = "editor" });
            change.RechargeBanSportBookGroupDetails.Add(new RechargeBanSportBookGroupDetail { BanSportBookId = book3, CreatedBy = "editor", CreationDate = DateTime.Now });
            Service.UpdateRechargeBanSportBookGroup(change);
            Assert.Equal(name + "x", Stored(db => db.RechargeBanSportBookGroups.First(g => g.Id == id).Name));
            Assert.Equal(new[] { book2, book3 }.OrderBy(i => i), Items(center));
            var again = new RechargeBanSportBookGroup { Id = id, Name = name };
            again.RechargeBanSportBookGroupDetails.Add(new RechargeBanSportBookGroupDetail { BanSportBookId = book1 });
            // Listing only book1 drops book2 and book3 and brings book1 back.
            Fresh.UpdateRechargeBanSportBookGroup(again);
            Assert.Equal(new[] { book1 }, Items(center));
            // Three rows, not one or four: dropped details stay as rows, and book1's first row is
            // reused when it is listed again instead of a new row being added.
            Assert.Equal(3, Fresh.GetRechargeBanSportBookGroup(id).RechargeBanSportBookGroupDetails.Count);
        }

        [Fact]
        public void Delete_marks_the_group_and_its_sportsbooks_deleted()
        {
            int center = NewId();
            var name = Unique("Group");
            var id = AddGroup(name, center, NewId(), NewId());
            Assert.True(Service.DeleteRechargeBanSportBookGroup(id, "remover"));
            var group = Stored(db => db.RechargeBanSportBookGroups.Include("RechargeBanSportBookGroupDetails").First(g => g.Id == id));
            Assert.Equal(0, group.Status);
            Assert.Equal("remover", group.ModifiedBy);
            // Deletion sets status 0 on the group and on each detail, and the rows stay in place.
            // After that, the group is gone from items, the center lookup, the center id list and
            // the name search.
            Assert.All(group.RechargeBanSportBookGroupDetails, d => Assert.Equal(0, d.Status));
            Assert.Empty(Items(center));
            Assert.Empty(Service.GetBanSportBookGroupByStoringCenterId(center));
            Assert.DoesNotContain(center, Service.GetStoringCenterIds());
            Assert.Empty(Service.GetRechargeBanSportBookGroups(0, 5, "Id", "asc", name, out int found));
        }
    }

    /// <summary>
    /// Tests for RechargeCommissionProfileService. Profiles hold per-product commission details and
    /// are assigned to users, terminals, sportsbooks and storing centers.
    /// </summary>
    public class RechargeCommissionProfileTests : RechargeTest
    {
        static RechargeCommissionProfileService Service => new RechargeCommissionProfileService();
        static RechargeCommissionProfileService Fresh => new RechargeCommissionProfileService(new RechargeEntities());

        /// <summary>
        /// The five commissions are c to c + 4, so each value can be traced back to c. The product
        /// is given only by id, and reading back ProductId shows that the service ties the detail
        /// to that product.
        /// </summary>
        static RechargeCommissionProfileDetail Detail(int product, decimal c) => new RechargeCommissionProfileDetail { RechargeProduct = new RechargeProduct { ProductId = product }, CommisUser = c, CommisTerminal = c + 1, CommisSportBook = c + 2, CommisStoringCenter = c + 3, CommisUserOverUtility = c + 4 };

        static int AddProfile(string name, params int[] products)
        {
            var profile = new RechargeCommissionProfile { Profile = name, CreatedBy = "tester", CreationDate = DateTime.Now };
            foreach (var product in products)
                profile.RechargeCommissionProfileDetails.Add(Detail(product, product));
            Service.AddRechargeCommissionProfile(profile);
            // The id is found through a name search, which relies on the name being unique.
            return Service.GetRechargeCommissionProfiles(0, 5, "Id", "asc", name, out int found).Single().Id;
        }

        [Fact]
        public void Added_profile_has_a_detail_per_product_and_is_found_by_name_or_id()
        {
            var name = Unique("Profile");
            var id = AddProfile(name, 1, 4);
            var profile = Fresh.GetRechargeCommissionProfile(id);
            Assert.Equal((byte)ProfileStatus.Enable, profile.Status);
            Assert.Equal(2, profile.RechargeCommissionProfileDetails.Count);
            var d = profile.RechargeCommissionProfileDetails.Single(x => x.RechargeProduct.ProductId == 4);
            // Product 4's detail was built with c = 4, giving 4, 5, 6, 7 and 8.
            Assert.Equal(new[] { 4m, 5m, 6m, 7m, 8m }, new[] { d.CommisUser, d.CommisTerminal, d.CommisSportBook, d.CommisStoringCenter, d.CommisUserOverUtility });
            // The search text also matches the id written as text.
            Assert.Contains(Service.GetRechargeCommissionProfiles(0, 1000, "Profile", "desc", id.ToString(), out int found), p => p.Id == id);
            Assert.Equal(new[] { 1, 4 }, Service.GetRechargeCommissionProfileDetailValues().Where(v => v.RechargeCommissionProfileId == id).Select(v => v.ProductId).OrderBy(i => i));
        }

        [Fact]
        public void Update_changes_the_name_and_the_commissions_of_the_profiles_own_products()
        {
            var name = Unique("Profile");
            var id = AddProfile(name, 1, 2);
            var change = new RechargeCommissionProfile { Id = id, Profile = name + "u" };
            change.RechargeCommissionProfileDetails.Add(Detail(1, 9));
            change.RechargeCommissionProfileDetails.Add(Detail(3, 9));
            Service.UpdateRechargeCommissionProfile(change);
            var profile = Fresh.GetRechargeCommissionProfile(id);
            Assert.Equal(name + "u", profile.Profile);
            // Product 1 now has 9 + 4 = 13. Product 2, not listed, keeps 2 + 4 = 6. Product 3 was
            // not added, so only the profile's existing products are updated and none are removed.
            Assert.Equal(new[] { 13m, 6m }, profile.RechargeCommissionProfileDetails.OrderBy(d => d.RechargeProduct.ProductId).Select(d => d.CommisUserOverUtility));
        }

        /// <summary>
        /// Sends the full intended assignment set for the profile. A zero for terminal, book or
        /// center means none of that kind.
        /// </summary>
        static void Assign(int id, int[] users, int terminal = 0, int book = 0, int center = 0)
        {
            var profile = new RechargeCommissionProfile { Id = id };
            foreach (var user in users)
                profile.RechargeBanUserCommissionProfiles.Add(new RechargeBanUserCommissionProfile { BanUserId = user });
            if (terminal > 0) profile.RechargeBanTerminalCommissionProfiles.Add(new RechargeBanTerminalCommissionProfile { BanTerminalId = terminal });
            if (book > 0) profile.RechargeBanSportBookCommissionProfiles.Add(new RechargeBanSportBookCommissionProfile { BanSportBookId = book });
            if (center > 0) profile.RechargeBanStoringCenterCommissionProfiles.Add(new RechargeBanStoringCenterCommissionProfile { BanStoringCenterId = center });
            Fresh.AsignRechargeCommissionProfile(profile);
        }

        static int[] UsersOf(int id) => Stored(db => db.RechargeBanUserCommissionProfiles.Where(l => l.RechargeCommissionProfile.Id == id).Select(l => l.BanUserId).OrderBy(u => u).ToArray());

        [Fact]
        public void Assignments_are_added_kept_moved_and_removed_and_delete_waits_for_none()
        {
            int user1 = NewId(), user2 = NewId(), user3 = NewId();
            var name = Unique("Profile");
            int first = AddProfile(name, 1), second = AddProfile(Unique("Profile"), 1);
            Assign(first, new[] { user1, user2 }, NewId(), NewId(), NewId());
            Assert.Equal(new[] { user1, user2 }.OrderBy(u => u), UsersOf(first));
            // A profile with assignments cannot be deleted.
            Assert.False(Service.DeleteRechargeCommissionProfile(first));
            // This call lists user2, user3 and a new sportsbook but no terminal or center, and
            // user2 is then assigned to the second profile.
            Assign(first, new[] { user2, user3 }, book: NewId());
            Assign(second, new[] { user2 });
            // user2 moved, so a user stays linked to one profile, and the first profile keeps only
            // user3.
            Assert.Equal(new[] { user3 }, UsersOf(first));
            Assert.Equal(new[] { user2 }, UsersOf(second));
            // The unlisted terminal is unlinked, and the old sportsbook is replaced by the new
            // one, leaving one.
            Assert.Equal(0, Stored(db => db.RechargeBanTerminalCommissionProfiles.Count(l => l.RechargeCommissionProfile.Id == first)));
            Assert.Equal(1, Stored(db => db.RechargeBanSportBookCommissionProfiles.Count(l => l.RechargeCommissionProfile.Id == first)));
            // Deletion is still refused while user3 and the sportsbook remain.
            Assert.False(Fresh.DeleteRechargeCommissionProfile(first));
            // An empty assignment unlinks everything, after which deletion succeeds.
            Assign(first, new int[0]);
            Assert.True(Fresh.DeleteRechargeCommissionProfile(first));
            // Deletion sets status Deleted and keeps the row, but the name search and the detail
            // values no longer return it.
            Assert.Equal((byte)ProfileStatus.Deleted, Stored(db => db.RechargeCommissionProfiles.First(p => p.Id == first).Status));
            Assert.Empty(Service.GetRechargeCommissionProfiles(0, 5, "Id", "asc", name, out int found));
            Assert.DoesNotContain(Service.GetRechargeCommissionProfileDetailValues(), v => v.RechargeCommissionProfileId == first);
        }
    }

    /// <summary>
    /// Tests for RechargeService covering recharge lookups and voiding, where a void goes to the
    /// operator host first.
    /// </summary>
    public class RechargeServiceTests : RechargeTest
    {
        static RechargeService Service => new RechargeService(new RechargeEntities());

        [Fact]
        public void Recharges_are_found_by_id_and_by_day_account_and_phone()
        {
            var phone = NewPhone();
            RechargeAccount account1 = Account("B", NewId()), account2 = Account("B", NewId());
            // All four recharges share the random phone prefix, so searching by it finds only this
            // test's rows.
            var today1 = NewRecharge(account1, 1, DateTime.Today, phone + "1");
            var today2 = NewRecharge(account2, 2, DateTime.Today, phone + "2");
            var yesterday = NewRecharge(account1, 1, DateTime.Today.AddDays(-1), phone + "3");
            NewRecharge(account1, 1, DateTime.Today, phone + "4", 0);
            Assert.Equal(2, Service.GetRecharge(today2.Id).RechargeProduct.ProductId);
            Assert.Null(Service.GetRecharge(-1));
            // With day argument 0 and account 0, only today's active recharges match. Sorting by
            // phone descending puts the "2" suffix first.
            var all = Service.GetRecharges(0, 5, "PhoneNumber", "desc", phone, 0, 0, out int found);
            Assert.Equal(2, found);
            Assert.Equal(new[] { today2.Id, today1.Id }, all.Select(r => r.Id));
            Assert.Equal(today1.Id, Service.GetRecharges(0, 5, "Id", "asc", phone, 0, account1.RechargeAccountId, out found).Single().Id);
            // Day argument 1 with account1 finds only yesterday's recharge, and a navigation path
            // is accepted as the sort field.
            var before = Service.GetRecharges(0, 5, "RechargeAccount.RechargeAccountId", "asc", phone, 1, account1.RechargeAccountId, out found).Single();
            Assert.Equal(yesterday.Id, before.Id);
            Assert.Equal(account1.RechargeAccountId, before.RechargeAccount.RechargeAccountId);
            // A sort field with an extra character is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => Service.GetRecharges(0, 5, "Id)", "asc", phone, 0, 0, out found));
        }

        /// <summary>
        /// Records a sale at the operator, using the local id as the reference number by which the
        /// void is matched.
        /// </summary>
        static void Sell(int product, Recharge recharge) => Operations.Recharges.Add(new OperationService.Recharge { ProductId = product, ReferenceNumber = recharge.Id.ToString() });
        static bool VoidedAtOperator(Recharge recharge) => Operations.Recharges.Any(r => r.ReferenceNumber == recharge.Id.ToString() && r.Voided);

        [Theory, InlineData(1), InlineData(2), InlineData(4)]
        public void Void_recharge_voids_at_the_operator_then_locally(int product)
        {
            var recharge = NewRecharge(Account("B", NewId(), product), product, DateTime.Today, NewPhone());
            Sell(product, recharge);
            // The operator's record is marked voided, and the local row gets status Voided and a
            // ModifiedDate.
            Assert.True(Service.VoidRecharge(recharge.Id, 7, "u", "pw"));
            Assert.True(VoidedAtOperator(recharge));
            var stored = Stored(db => db.Recharges.First(r => r.Id == recharge.Id));
            Assert.Equal((byte)RechargeStatus.Voided, stored.Status);
            Assert.NotNull(stored.ModifiedDate);
        }

        [Fact]
        public void Void_is_refused_for_viva_for_a_voided_recharge_and_when_the_operator_refuses()
        {
            var account = Account("B", NewId());
            var viva = NewRecharge(account, 3, DateTime.Today, NewPhone());
            var voided = NewRecharge(account, 1, DateTime.Today, NewPhone(), (byte)RechargeStatus.Voided);
            var unknownToOperator = NewRecharge(account, 1, DateTime.Today, NewPhone());
            Sell(3, viva);
            Sell(1, voided);
            // Product 3 is refused even though the operator knows the sale. Already voided
            // recharges, sales the operator never recorded and unknown local ids are refused as
            // well.
            Assert.False(Service.VoidRecharge(viva.Id, 7, "u", "pw"));
            Assert.False(Service.VoidRecharge(voided.Id, 7, "u", "pw"));
            Assert.False(Service.VoidRecharge(unknownToOperator.Id, 7, "u", "pw"));
            Assert.False(Service.VoidRecharge(-1, 7, "u", "pw"));
            Assert.False(VoidedAtOperator(viva) || VoidedAtOperator(voided));
            // A refused void leaves the local status at 1, so the local change only follows the
            // operator's acceptance.
            Assert.Equal(1, Stored(db => db.Recharges.First(r => r.Id == unknownToOperator.Id).Status));
        }
    }
}
