/*
 * The tests drive the accounting services through add, get, update and delete, making a new
 * service for each call, and then check what the database holds. The services covered are
 * aggregate expenses, incomes and payments, their detail entries, expense and income codes,
 * machines, machine types and machine details. Helpers draw a fresh sportbook id for every
 * aggregate, create a code for entries to be filed under, and check that an aggregate's Amount
 * equals the sum of its active detail entries. Refused passes only when a call throws
 * RulesException with an error on a given property. Deletes are expected to be soft: a deleted row
 * leaves the lists, but it can still be fetched by id with status Deleted.
 */
using System;
using System.Linq;
using BrineRia.Model;
using BrineRia.Services.Accounting;
using xVal.ServerSide;
using Xunit;

namespace BrineRia.Tests
{
    /// <summary>The accounting services against PostgreSQL, each call on a fresh service as a page would make it.</summary>
    public class AccountingTests : CallerTest
    {
        static readonly Random Rnd = new Random();
        /// <summary>
        /// Read once, so every test and helper uses the same date even if the run passes midnight;
        /// aggregates are looked up by this date together with a sportbook.
        /// </summary>
        static readonly DateTime Day = DateTime.Today;
        /// <summary>
        /// The byte type matters where these values go into object arrays: there the values are
        /// compared as boxed objects, and a boxed byte and a boxed int holding the same number are
        /// not equal under object.Equals.
        /// </summary>
        const byte Active = DbStatus.Active, Deleted = DbStatus.Deleted;

        /// <summary>A sportsbook id no other test or run uses, so its aggregates are the test's own.</summary>
        static int SportBook() => Rnd.Next(1000000, int.MaxValue);

        /// <summary>
        /// Assert.Throws requires exactly RulesException, so a derived exception fails the assert;
        /// other errors in the same exception are allowed, as long as one of them names the
        /// property.
        /// </summary>
        static void Refused(Action call, string property)
        {
            Assert.Contains(Assert.Throws<RulesException>(call).Errors, e => e.PropertyName == property);
        }

        /// <summary>
        /// Adds an active code through the service and returns the Id that the add left on the
        /// object; the detail services take this Id as the code an entry is filed under. Every call
        /// reuses the code "EX", and only the description varies.
        /// </summary>
        static int ExpenseCode()
        {
            var code = new ExpenseCode { Code = "EX", Description = Unique("Expense "), Status = Active };
            new ExpenseCodeService().AddExpenseCode(code);
            return code.Id;
        }

        /// <summary>
        /// The same as ExpenseCode, but for incomes.
        /// </summary>
        static int IncomeCode()
        {
            var code = new IncomeCode { Code = "IN", Description = Unique("Income "), Status = Active };
            new IncomeCodeService().AddIncomeCode(code);
            return code.Id;
        }

        /// <summary>
        /// Amount is left unset, so a new aggregate starts at a total of 0, which the refusal test
        /// relies on; each call draws its own sportbook.
        /// </summary>
        static AggregateExpense NewExpense() => new AggregateExpense { Date = Day, SportBookId = SportBook(), Status = Active };

        /// <summary>The aggregate's amount is what its active entries add up to.</summary>
        static void ExpenseTotal(int aggregateId, decimal expected)
        {
            // The service is made here for this check only, so the check sees none of the objects
            // held by the service that made the change.
            var aggregate = new AggregateExpenseService().GetAggregateExpense(aggregateId);
            Assert.Equal(expected, aggregate.Amount);
            // This second assert checks the stored Amount against the entries themselves, leaving
            // out any entry whose status is not Active, so a deleted entry must not be counted.
            Assert.Equal(expected, aggregate.ExpenseDetails.Where(d => d.Status == Active).Sum(d => d.Amount));
        }

        /// <summary>
        /// The same two checks as ExpenseTotal, for incomes.
        /// </summary>
        static void IncomeTotal(int aggregateId, decimal expected)
        {
            var aggregate = new AggregateIncomeService().GetAggregateIncome(aggregateId);
            Assert.Equal(expected, aggregate.Amount);
            Assert.Equal(expected, aggregate.IncomeDetails.Where(d => d.Status == Active).Sum(d => d.Amount));
        }

        /// <summary>
        /// The same two checks as ExpenseTotal, for payments; an aggregate whose only entry was
        /// deleted sums to 0 because the filtered list is empty.
        /// </summary>
        static void PaymentTotal(int aggregateId, decimal expected)
        {
            var aggregate = new AggregatePaymentService().GetAggregatePayment(aggregateId);
            Assert.Equal(expected, aggregate.Amount);
            Assert.Equal(expected, aggregate.PaymentDetails.Where(d => d.Status == Active).Sum(d => d.Amount));
        }

        // The three aggregate services share one shape, one test each.
        [Fact]
        public void Aggregate_expenses_add_get_verify_update_delete()
        {
            int sportBook = SportBook();
            // This must be false first, because the sportbook was just drawn and has no aggregate
            // on Day yet.
            Assert.False(new AggregateExpenseService().VerifyAggregateExpense(Day, sportBook));
            var added = new AggregateExpense { Date = Day, SportBookId = sportBook, Amount = 10, Status = Active };
            // A successful add also sets added.Id, which every later step uses to reach the row.
            Assert.True(new AggregateExpenseService().AddAggregateExpense(added));
            // An aggregate whose SportBookId is left unset is refused, with the error on that
            // property.
            Refused(() => new AggregateExpenseService().AddAggregateExpense(new AggregateExpense { Date = Day, Status = Active }), "SportBookId");
            Assert.True(new AggregateExpenseService().VerifyAggregateExpense(Day, sportBook));
            // A lookup by date and sportbook must reach the same row as a lookup by id.
            Assert.Equal(added.Id, new AggregateExpenseService().GetAggregateExpense(Day, sportBook).Id);
            // The update sends Amount 25 and Status Deleted. The asserts after it show that the
            // amount is taken but the status is not, and that CreatedBy keeps the value set by the
            // add.
            Assert.True(new AggregateExpenseService().UpdateAggregateExpense(new AggregateExpense { Id = added.Id, Date = Day, SportBookId = sportBook, Amount = 25, Status = Deleted }));
            var service = new AggregateExpenseService();
            var stored = service.GetAggregateExpense(added.Id);
            Assert.Equal(25m, stored.Amount);
            Assert.Equal(Active, stored.Status);
            Assert.Equal(added.CreatedBy, stored.CreatedBy);
            Assert.True(service.GetAggregateExpenses().Any(a => a.Id == added.Id));
            Assert.True(service.DeleteAggregateExpense(added.Id));
            // A new service is made after the delete, as a page would make one. The aggregate
            // leaves GetAggregateExpenses but can still be fetched by id with status Deleted.
            // Verify still answers true, so a deleted aggregate still counts for its date and
            // sportbook.
            service = new AggregateExpenseService();
            Assert.False(service.GetAggregateExpenses().Any(a => a.Id == added.Id));
            Assert.Equal(Deleted, service.GetAggregateExpense(added.Id).Status);
            Assert.True(service.VerifyAggregateExpense(Day, sportBook));
        }

        [Fact]
        public void Aggregate_incomes_add_get_verify_update_delete()
        {
            // This follows the expense test step by step, except that CreatedBy and Verify after
            // the delete are not checked.
            int sportBook = SportBook();
            Assert.False(new AggregateIncomeService().VerifyAggregateIncome(Day, sportBook));
            var added = new AggregateIncome { Date = Day, SportBookId = sportBook, Amount = 10, Status = Active };
            Assert.True(new AggregateIncomeService().AddAggregateIncome(added));
            Refused(() => new AggregateIncomeService().AddAggregateIncome(new AggregateIncome { Date = Day, Status = Active }), "SportBookId");
            Assert.True(new AggregateIncomeService().VerifyAggregateIncome(Day, sportBook));
            Assert.Equal(added.Id, new AggregateIncomeService().GetAggregateIncome(Day, sportBook).Id);
            Assert.True(new AggregateIncomeService().UpdateAggregateIncome(new AggregateIncome { Id = added.Id, Date = Day, SportBookId = sportBook, Amount = 25, Status = Deleted }));
            var service = new AggregateIncomeService();
            var stored = service.GetAggregateIncome(added.Id);
            Assert.Equal(25m, stored.Amount);
            Assert.Equal(Active, stored.Status);
            Assert.True(service.GetAggregateIncomes().Any(a => a.Id == added.Id));
            Assert.True(service.DeleteAggregateIncome(added.Id));
            service = new AggregateIncomeService();
            Assert.False(service.GetAggregateIncomes().Any(a => a.Id == added.Id));
            Assert.Equal(Deleted, service.GetAggregateIncome(added.Id).Status);
        }

        [Fact]
        public void Aggregate_payments_add_get_verify_update_delete()
        {
            // The same sequence again for payments, with the same steps left out as in the income
            // test.
            int sportBook = SportBook();
            Assert.False(new AggregatePaymentService().VerifyAggregatePayment(Day, sportBook));
            var added = new AggregatePayment { Date = Day, SportBookId = sportBook, Amount = 10, Status = Active };
            Assert.True(new AggregatePaymentService().AddAggregatePayment(added));
            Refused(() => new AggregatePaymentService().AddAggregatePayment(new AggregatePayment { Date = Day, Status = Active }), "SportBookId");
            Assert.True(new AggregatePaymentService().VerifyAggregatePayment(Day, sportBook));
            Assert.Equal(added.Id, new AggregatePaymentService().GetAggregatePayment(Day, sportBook).Id);
            Assert.True(new AggregatePaymentService().UpdateAggregatePayment(new AggregatePayment { Id = added.Id, Date = Day, SportBookId = sportBook, Amount = 25, Status = Deleted }));
            var service = new AggregatePaymentService();
            var stored = service.GetAggregatePayment(added.Id);
            Assert.Equal(25m, stored.Amount);
            Assert.Equal(Active, stored.Status);
            Assert.True(service.GetAggregatePayments().Any(a => a.Id == added.Id));
            Assert.True(service.DeleteAggregatePayment(added.Id));
            service = new AggregatePaymentService();
            Assert.False(service.GetAggregatePayments().Any(a => a.Id == added.Id));
            Assert.Equal(Deleted, service.GetAggregatePayment(added.Id).Status);
        }

        [Fact]
        public void Expense_and_income_codes_add_list_get_update_delete()
        {
            int expense = ExpenseCode();
            Assert.True(new ExpenseCodeService().GetExpenseCodes().Any(c => c.Id == expense));
            // The update sends no Status, yet the stored code still reads Active afterwards, so an
            // unset status does not overwrite the stored one.
            Assert.True(new ExpenseCodeService().UpdateExpenseCode(new ExpenseCode { Id = expense, Code = "EX2", Description = "Fuel" }));
            var storedExpense = new ExpenseCodeService().GetExpenseCode(expense);
            // Comparing two object arrays checks code, description and status in one assert.
            Assert.Equal(new object[] { "EX2", "Fuel", Active }, new object[] { storedExpense.Code, storedExpense.Description, storedExpense.Status });
            Assert.True(new ExpenseCodeService().DeleteExpenseCode(expense));
            // After the delete, the code no longer appears in the list.
            Assert.False(new ExpenseCodeService().GetExpenseCodes().Any(c => c.Id == expense));

            int income = IncomeCode();
            Assert.True(new IncomeCodeService().GetIncomeCodes().Any(c => c.Id == income));
            Assert.True(new IncomeCodeService().UpdateIncomeCode(new IncomeCode { Id = income, Code = "IN2", Description = "Rent" }));
            var storedIncome = new IncomeCodeService().GetIncomeCode(income);
            Assert.Equal(new object[] { "IN2", "Rent", Active }, new object[] { storedIncome.Code, storedIncome.Description, storedIncome.Status });
            Assert.True(new IncomeCodeService().DeleteIncomeCode(income));
            Assert.False(new IncomeCodeService().GetIncomeCodes().Any(c => c.Id == income));
            // The deleted income code can still be fetched by id, now with status Deleted.
            Assert.Equal(Deleted, new IncomeCodeService().GetIncomeCode(income).Status);
        }

        [Fact]
        public void Expense_details_aggregates_follow_every_change()
        {
            int code = ExpenseCode();
            var first = NewExpense();
            new AggregateExpenseService().AddAggregateExpense(first);
            var entry = new ExpenseDetail { Amount = 10, Status = Active };
            Assert.True(new ExpenseDetailService().AddExpenseDetail(entry, code, first.Id));
            // This entry carries an unsaved aggregate and is added with aggregate id 0. The
            // service is expected to save that aggregate as well, and its new id is read back from
            // the entry.
            var other = new ExpenseDetail { Amount = 5, Status = Active, AggregateExpense = NewExpense() };
            Assert.True(new ExpenseDetailService().AddExpenseDetail(other, code, 0));
            int second = other.AggregateExpense.Id;
            ExpenseTotal(first.Id, 10);
            ExpenseTotal(second, 5);
            // A common entry of 3 is added to both aggregates. The totals go from 10 to 13 and
            // from 5 to 8, so each aggregate gets the full amount, not a share of it.
            Assert.True(new ExpenseDetailService().AddCommonExpenseDetail(new ExpenseDetail { Amount = 3, Status = Active }, code, new[] { first.Id, second }));
            ExpenseTotal(first.Id, 13);
            ExpenseTotal(second, 8);
            // This moves entry (10) to the second aggregate with a new amount of 7. The first
            // total drops from 13 to 3 and the second rises from 8 to 15. The sportbook passed is
            // the first aggregate's, so the non-zero aggregate id is what picks the target.
            Assert.True(new ExpenseDetailService().UpdateExpenseDetail(new ExpenseDetail { Id = entry.Id, Amount = 7 }, code, second, first.SportBookId, Day));
            ExpenseTotal(first.Id, 3);
            ExpenseTotal(second, 15);
            // Deleting other (5) brings the second total from 15 down to 10, and the entry leaves
            // GetExpenseDetails.
            Assert.True(new ExpenseDetailService().DeleteExpenseDetail(other.Id));
            ExpenseTotal(second, 10);
            Assert.False(new ExpenseDetailService().GetExpenseDetails().Any(d => d.Id == other.Id));
        }

        [Fact]
        public void Income_details_aggregate_follows_add_update_delete()
        {
            int code = IncomeCode();
            var aggregate = new AggregateIncome { Date = Day, SportBookId = SportBook(), Status = Active };
            new AggregateIncomeService().AddAggregateIncome(aggregate);
            var entry = new IncomeDetail { Amount = 40, Status = Active };
            Assert.True(new IncomeDetailService().AddIncomeDetail(entry, code, aggregate.Id));
            Assert.True(new IncomeDetailService().AddIncomeDetail(new IncomeDetail { Amount = 60, Status = Active }, code, aggregate.Id));
            // The two entries, 40 and 60, add up to 100.
            IncomeTotal(aggregate.Id, 100);
            Assert.True(new IncomeDetailService().UpdateIncomeDetail(new IncomeDetail { Id = entry.Id, Amount = 15 }, code, aggregate.Id, aggregate.SportBookId, Day));
            // Replacing 40 by 15 gives 100 − 40 + 15 = 75, so an update swaps the amount rather
            // than adding to it.
            IncomeTotal(aggregate.Id, 75);
            Assert.True(new IncomeDetailService().DeleteIncomeDetail(entry.Id));
            // Deleting the entry of 15 leaves 60.
            IncomeTotal(aggregate.Id, 60);
            // The deleted entry is still stored, with status Deleted.
            Assert.Equal(Deleted, new IncomeDetailService().GetIncomeDetail(entry.Id).Status);
        }

        [Fact]
        public void Machines_types_machines_and_details()
        {
            var type = new MachineType { Name = Unique("Slot "), Status = Active };
            Assert.True(new MachineTypeService().AddMachineType(type));
            Assert.True(new MachineTypeService().UpdateMachineType(new MachineType { Id = type.Id, Name = "Roulette" }));
            // The update sent no Status; only the name is checked here.
            Assert.Equal("Roulette", new MachineTypeService().GetMachineType(type.Id).Name);
            string code = Unique("M");
            // MachineType is a new object with only its Id set. The GetMachine check further down
            // shows that the machine ends up on the existing type.
            var machine = new Machine { MachineCode = code, Status = Active, MachineType = new MachineType { Id = type.Id } };
            Assert.True(new MachineService().AddMachine(machine));
            // A second machine with the same code is refused on MachineCode.
            Refused(() => new MachineService().AddMachine(new Machine { MachineCode = code, Status = Active, MachineType = new MachineType { Id = type.Id } }), "MachineCode");
            var other = new Machine { MachineCode = Unique("M"), Status = Active, MachineType = new MachineType { Id = type.Id } };
            new MachineService().AddMachine(other);
            // An update that gives another machine a code already in use is refused in the same
            // way.
            Refused(() => new MachineService().UpdateMachine(new Machine { Id = other.Id, MachineCode = code, MachineType = new MachineType { Id = type.Id } }), "MachineCode");
            Assert.True(new MachineService().GetMachines().Any(m => m.Id == machine.Id));
            // GetMachine is called here with the code, not the id.
            Assert.Equal(type.Id, new MachineService().GetMachine(code).MachineType.Id);

            var detail = new MachineDetail { Description = "Counter 100", Status = Active };
            // The detail is linked to the machine by EntityKey alone, without loading the Machine;
            // this relies on the machine object carrying its key after AddMachine.
            detail.MachineReference.EntityKey = machine.EntityKey;
            Assert.True(new MachineDetailService().AddMachineDetail(detail));
            Assert.True(new MachineDetailService().UpdateMachineDetail(new MachineDetail { Id = detail.Id, Description = "Counter 250" }));
            var stored = new MachineDetailService().GetMachineDetail(detail.Id);
            // The update sent no Status, and the stored detail is still Active and still on the
            // same machine.
            Assert.Equal(new object[] { "Counter 250", Active, machine.Id }, new object[] { stored.Description, stored.Status, stored.Machine.Id });
            Assert.True(new MachineDetailService().GetMachineDetails().Any(d => d.Id == detail.Id));
            // The deletes run from detail to machine to type, and after each one the row leaves
            // its list.
            Assert.True(new MachineDetailService().DeleteMachineDetail(detail.Id));
            Assert.False(new MachineDetailService().GetMachineDetails().Any(d => d.Id == detail.Id));
            Assert.True(new MachineService().DeleteMachine(machine.Id));
            Assert.False(new MachineService().GetMachines().Any(m => m.Id == machine.Id));
            Assert.True(new MachineTypeService().DeleteMachineType(type.Id));
            Assert.False(new MachineTypeService().GetMachineTypes().Any(t => t.Id == type.Id));
        }

        [Fact]
        public void Payment_details_only_for_the_tickets_security_code()
        {
            // A six-digit number; the bet stores it as text in SecretCode, while PaymentDetail
            // takes it as a number in SecurityCode.
            int secret = Rnd.Next(100000, 999999);
            var lotto = new LottoEntities();
            // The bet is written directly through LottoEntities, because the test adds bets
            // through no service.
            var bet = new Bet { Date = DateTime.Now, DateDrawing = Day, Status = 1, SecretCode = secret.ToString(), CreatedBy = "test", CreationDate = DateTime.Now };
            lotto.AddObject("Bets", bet);
            lotto.SaveChanges();
            var aggregate = new AggregatePayment { Date = Day, SportBookId = SportBook(), Status = Active };
            new AggregatePaymentService().AddAggregatePayment(aggregate);

            // A security code off by one is refused, with the error on SecurityCode.
            Refused(() => new PaymentDetailService().AddPaymentDetail(new PaymentDetail { BetsId = bet.Id, SecurityCode = secret + 1, Amount = 50, Status = Active }, aggregate.Id), "SecurityCode");
            // A payment with no bet (BetsId 0) is refused on BetsId.
            Refused(() => new PaymentDetailService().AddPaymentDetail(new PaymentDetail { BetsId = 0, SecurityCode = secret, Amount = 50, Status = Active }, aggregate.Id), "BetsId");
            var payment = new PaymentDetail { BetsId = bet.Id, SecurityCode = secret, Amount = 50, Status = Active };
            Assert.True(new PaymentDetailService().AddPaymentDetail(payment, aggregate.Id));
            PaymentTotal(aggregate.Id, 50);
            // An update with the wrong code is refused, and the total stays at 50, so a refused
            // update changes nothing.
            Refused(() => new PaymentDetailService().UpdatePaymentDetail(new PaymentDetail { Id = payment.Id, BetsId = bet.Id, SecurityCode = secret - 1, Amount = 80 }, aggregate.Id, aggregate.SportBookId, Day), "SecurityCode");
            PaymentTotal(aggregate.Id, 50);
            // With the right code, the amount goes from 50 to 80, which replaces it rather than
            // adding 80.
            Assert.True(new PaymentDetailService().UpdatePaymentDetail(new PaymentDetail { Id = payment.Id, BetsId = bet.Id, SecurityCode = secret, Amount = 80 }, aggregate.Id, aggregate.SportBookId, Day));
            PaymentTotal(aggregate.Id, 80);
            Assert.Equal(payment.Id, new PaymentDetailService().GetPaymentDetailForLotteryTicket(bet.Id).Id);
            Assert.True(new PaymentDetailService().DeletePaymentDetail(payment.Id));
            // Deleting the only entry brings the total to 0.
            PaymentTotal(aggregate.Id, 0);
            Assert.False(new PaymentDetailService().GetPaymentDetails().Any(p => p.Id == payment.Id));
            // A second delete of the same entry returns false, and the total stays at 0, so
            // nothing is subtracted twice.
            Assert.False(new PaymentDetailService().DeletePaymentDetail(payment.Id));
            PaymentTotal(aggregate.Id, 0);
            // Bet id 0 has no payment, so the lookup gives null.
            Assert.Null(new PaymentDetailService().GetPaymentDetailForLotteryTicket(0));
        }

        [Fact]
        public void Detail_updates_with_no_aggregate_id_move_the_entry_to_a_new_aggregate_for_the_sport_book_and_date()
        {
            var first = NewExpense();
            new AggregateExpenseService().AddAggregateExpense(first);
            var expense = new ExpenseDetail { Amount = 20, Status = Active };
            new ExpenseDetailService().AddExpenseDetail(expense, ExpenseCode(), first.Id);
            int sportBook = SportBook();
            // This update passes aggregate id 0, a new sportbook and a new code. The entry leaves
            // the first aggregate (20 goes to 0) and lands, at its new amount of 12, in an
            // aggregate made for that sportbook and Day.
            Assert.True(new ExpenseDetailService().UpdateExpenseDetail(new ExpenseDetail { Id = expense.Id, Amount = 12 }, ExpenseCode(), 0, sportBook, Day));
            ExpenseTotal(first.Id, 0);
            var created = new AggregateExpenseService().GetAggregateExpense(Day, sportBook);
            // The aggregate made by the update must be active.
            Assert.Equal(Active, created.Status);
            ExpenseTotal(created.Id, 12);

            var income = new AggregateIncome { Date = Day, SportBookId = SportBook(), Status = Active };
            new AggregateIncomeService().AddAggregateIncome(income);
            var entry = new IncomeDetail { Amount = 30, Status = Active };
            new IncomeDetailService().AddIncomeDetail(entry, IncomeCode(), income.Id);
            sportBook = SportBook();
            // Income follows the same rule: 30 leaves the old aggregate, and 35 goes to a new one
            // for the new sportbook.
            Assert.True(new IncomeDetailService().UpdateIncomeDetail(new IncomeDetail { Id = entry.Id, Amount = 35 }, IncomeCode(), 0, sportBook, Day));
            IncomeTotal(income.Id, 0);
            IncomeTotal(new AggregateIncomeService().GetAggregateIncome(Day, sportBook).Id, 35);
        }

        [Fact]
        public void Machines_keep_their_own_code_on_update_and_a_deleted_machine_still_holds_its_code()
        {
            var slot = new MachineType { Name = Unique("Slot "), Status = Active };
            var poker = new MachineType { Name = Unique("Poker "), Status = Active };
            new MachineTypeService().AddMachineType(slot);
            new MachineTypeService().AddMachineType(poker);
            string code = Unique("M");
            var machine = new Machine { MachineCode = code, Status = Active, MachineType = new MachineType { Id = slot.Id } };
            new MachineService().AddMachine(machine);
            // An update that keeps the machine's own code is accepted. The type moves to poker,
            // while the Status Deleted that was sent is ignored.
            Assert.True(new MachineService().UpdateMachine(new Machine { Id = machine.Id, MachineCode = code, Status = Deleted, MachineType = new MachineType { Id = poker.Id } }));
            var stored = new MachineService().GetMachine(machine.Id);
            Assert.Equal(new object[] { poker.Id, Active }, new object[] { stored.MachineType.Id, stored.Status });
            new MachineService().DeleteMachine(machine.Id);
            // Even after the delete, the code stays taken, and a new machine with it is refused.
            Refused(() => new MachineService().AddMachine(new Machine { MachineCode = code, Status = Active, MachineType = new MachineType { Id = slot.Id } }), "MachineCode");
        }

        [Fact]
        public void Invalid_entries_are_refused_with_rules_exception_and_change_no_total()
        {
            // A code with no description is refused on Description.
            Refused(() => new ExpenseCodeService().AddExpenseCode(new ExpenseCode { Code = "EX", Status = Active }), "Description");
            // An over-long code is refused on update, and the error is on Code.
            Refused(() => new IncomeCodeService().UpdateIncomeCode(new IncomeCode { Id = IncomeCode(), Code = "INCOME-CODE-TOO-LONG", Description = "Rent" }), "Code");
            Refused(() => new MachineTypeService().AddMachineType(new MachineType { Status = Active }), "Name");
            // A machine with no code is refused on MachineCode.
            Refused(() => new MachineService().AddMachine(new Machine { Status = Active }), "MachineCode");
            Refused(() => new MachineDetailService().AddMachineDetail(new MachineDetail { Status = Active }), "Description");

            var expense = NewExpense();
            new AggregateExpenseService().AddAggregateExpense(expense);
            // A zero amount is refused on Amount.
            Refused(() => new ExpenseDetailService().AddExpenseDetail(new ExpenseDetail { Amount = 0, Status = Active }, ExpenseCode(), expense.Id), "Amount");
            // A negative amount is refused for a common entry as well.
            Refused(() => new ExpenseDetailService().AddCommonExpenseDetail(new ExpenseDetail { Amount = -5, Status = Active }, ExpenseCode(), new[] { expense.Id }), "Amount");
            // Neither refused entry changed the total, which is still the 0 that the new aggregate
            // started with.
            ExpenseTotal(expense.Id, 0);
            var income = new AggregateIncome { Date = Day, SportBookId = SportBook(), Status = Active };
            new AggregateIncomeService().AddAggregateIncome(income);
            Refused(() => new IncomeDetailService().AddIncomeDetail(new IncomeDetail { Amount = 0, Status = Active }, IncomeCode(), income.Id), "Amount");
            // The refused income entry left the total at 0 too.
            IncomeTotal(income.Id, 0);
        }
    }
}
