/*
 * Declares the accounting service contracts over the AccountingEntities model. They cover machines
 * with their types and details, income and expense codes, per-day aggregates for each sport book,
 * and the income, expense and payment details beneath those aggregates. Queries return IQueryable
 * so callers can filter and page before the database is hit. Every add, update and delete answers
 * with a bool.
 */
using System;
using System.Linq;
using BrineRia.Model;
namespace BrineRia.Core.Services.Accounting
{
    public interface IMachineTypeService
    {
        IQueryable<MachineType> GetMachineTypes();
        MachineType GetMachineType(int id);
        bool AddMachineType(MachineType machineTypeToAdd);
        bool UpdateMachineType(MachineType machineTypeToEdit);
        bool DeleteMachineType(int id);
    }
    public interface IExpenseDetailService
    {
        IQueryable<ExpenseDetail> GetExpenseDetails();
        ExpenseDetail GetExpenseDetail(int id);
        /// <summary>
        /// The detail arrives without its links; the ExpenseCode and AggregateExpense it belongs to
        /// are named by id in the two extra arguments.
        /// </summary>
        bool AddExpenseDetail(ExpenseDetail expenseDetailToAdd, int expenseCode, int expenseAggregateId);
        /// <summary>
        /// Same as AddExpenseDetail but with an array of aggregate ids in place of a single one.
        /// </summary>
        bool AddCommonExpenseDetail(ExpenseDetail expenseDetailToAdd, int expenseCode, int[] expenseAggregate);
        /// <summary>
        /// Updates also carry sportBookId and date, the same pair GetAggregateExpense(date,
        /// sportBookId) uses to find an aggregate.
        /// </summary>
        bool UpdateExpenseDetail(ExpenseDetail expenseDetailToEdit, int expenseCode, int expenseAggregateId, int sportBookId, DateTime date);
        bool DeleteExpenseDetail(int id);
    }
    public interface IPaymentDetailService
    {
        IQueryable<PaymentDetail> GetPaymentDetails();
        PaymentDetail GetPaymentDetail(int id);
        /// <summary>
        /// Payment details have no code, so only the aggregate id accompanies the entity.
        /// </summary>
        bool AddPaymentDetail(PaymentDetail paymentDetailToAdd, int paymentAggregateId);
        bool UpdatePaymentDetail(PaymentDetail paymentDetailToEdit, int paymentAggregateId, int sportBookId, DateTime date);
        bool DeletePaymentDetail(int id);
        /// <summary>
        /// Looks a payment detail up by ticket id rather than by its own key.
        /// </summary>
        PaymentDetail GetPaymentDetailForLotteryTicket(int TicketId);
    }
    public interface IAggregatePaymentService
    {
        IQueryable<AggregatePayment> GetAggregatePayments();
        AggregatePayment GetAggregatePayment(int id);
        /// <summary>
        /// Each aggregate kind can be fetched by key or by the date and sport book pair, and Verify
        /// takes that same pair and answers with a bool.
        /// </summary>
        AggregatePayment GetAggregatePayment(DateTime date, int sportBookId);
        bool VerifyAggregatePayment(DateTime date, int sportBookId);
        bool AddAggregatePayment(AggregatePayment paymentToAdd);
        bool UpdateAggregatePayment(AggregatePayment paymentToEdit);
        bool DeleteAggregatePayment(int id);
    }
    public interface IMachineDetailService
    {
        IQueryable<MachineDetail> GetMachineDetails();
        MachineDetail GetMachineDetail(int id);
        bool AddMachineDetail(MachineDetail machineDetailToAdd);
        bool UpdateMachineDetail(MachineDetail machineDetailToEdit);
        bool DeleteMachineDetail(int id);
    }
    public interface IIncomeCodeService
    {
        IQueryable<IncomeCode> GetIncomeCodes();
        IncomeCode GetIncomeCode(int id);
        bool AddIncomeCode(IncomeCode incomeCodeToAdd);
        bool UpdateIncomeCode(IncomeCode incomeCodeToEdit);
        bool DeleteIncomeCode(int id);
    }
    public interface IExpenseCodeService
    {
        IQueryable<ExpenseCode> GetExpenseCodes();
        ExpenseCode GetExpenseCode(int id);
        bool AddExpenseCode(ExpenseCode expenseCodeToAdd);
        bool UpdateExpenseCode(ExpenseCode expenseCodeToedit);
        bool DeleteExpenseCode(int id);
    }
    public interface IMachineService
    {
        IQueryable<Machine> GetMachines();
        Machine GetMachine(int id);
        /// <summary>
        /// Machines can be found by key or by MachineCode, which the model caps at 20 characters.
        /// </summary>
        Machine GetMachine(string machineCode);
        bool AddMachine(Machine machineToAdd);
        bool UpdateMachine(Machine machineToEdit);
        bool DeleteMachine(int id);
    }
    public interface IAggregateIncomeService
    {
        IQueryable<AggregateIncome> GetAggregateIncomes();
        AggregateIncome GetAggregateIncome(int id);
        AggregateIncome GetAggregateIncome(DateTime date, int sportBookId);
        bool VerifyAggregateIncome(DateTime date, int sportBookId);
        bool AddAggregateIncome(AggregateIncome incomeToAdd);
        bool UpdateAggregateIncome(AggregateIncome incomeToEdit);
        bool DeleteAggregateIncome(int id);
    }
    public interface IIncomeDetailService
    {
        IQueryable<IncomeDetail> GetIncomeDetails();
        IncomeDetail GetIncomeDetail(int id);
        bool AddIncomeDetail(IncomeDetail incomeDetailToAdd, int incomeCode, int incomeAggregateId);
        bool UpdateIncomeDetail(IncomeDetail incomeDetailToEdit, int incomeCode, int incomeAggregateId, int sportBookId, DateTime date);
        bool DeleteIncomeDetail(int id);
    }
    public interface IAggregateExpenseService
    {
        IQueryable<AggregateExpense> GetAggregateExpenses();
        AggregateExpense GetAggregateExpense(int id);
        AggregateExpense GetAggregateExpense(DateTime date, int sportBookId);
        bool VerifyAggregateExpense(DateTime date, int sportBookId);
        bool AddAggregateExpense(AggregateExpense expenseToAdd);
        bool UpdateAggregateExpense(AggregateExpense expenseToEdit);
        bool DeleteAggregateExpense(int id);
    }
}
