/*
 * Manages expense details, each linked to an expense code and to an aggregate expense whose Amount
 * is kept as a running total of its details' amounts. Add, update and delete adjust that total in
 * the same context as the detail change, so a single SaveChanges writes both together. Like the
 * expense code service, it uses one context per instance, two precompiled queries eager-loading
 * AggregateExpense and ExpenseCode, a throwing Validate, and deletion by status.
 */
using System;
using System.Data.Entity.Core.Objects;
using System.Linq;
using BrineRia.Core.Services.Accounting;
using BrineRia.Model;
using BrineRia.Model.Tracking;
using xVal.ServerSide;

namespace BrineRia.Services.Accounting
{
    public class ExpenseDetailService : IExpenseDetailService
    {
        /// <summary>
        /// Every method uses this one context, so the code, aggregate and detail entities touched
        /// during one call are all saved by the same SaveChanges.
        /// </summary>
        readonly AccountingEntities _db;
        static readonly Func<AccountingEntities, int, ExpenseDetail> GetExpenseDetailById =
        CompiledQuery.Compile((AccountingEntities context, int id) =>
                              context.ExpenseDetails.Include("AggregateExpense").Include("ExpenseCode").
                                  FirstOrDefault(expenseDetail => expenseDetail.Id == id));
        private static readonly Func<AccountingEntities, IQueryable<ExpenseDetail>> GetAllExpenseDetails =
            CompiledQuery.Compile<AccountingEntities, IQueryable<ExpenseDetail>>((context) =>
                                  context.ExpenseDetails.Include("AggregateExpense").Include("ExpenseCode").Where(
                                      expenseDetail => expenseDetail.Status == DbStatus.Active).AsQueryable());

        #region Constructor
        public ExpenseDetailService()
        {
            this._db = new AccountingEntities();
        }
        #endregion

        public IQueryable<ExpenseDetail> GetExpenseDetails()
        {
            return GetAllExpenseDetails(_db);
        }

        public ExpenseDetail GetExpenseDetail(int id)
        {
            return GetExpenseDetailById(_db, id);
        }

        /// <summary>
        /// A positive expenseAggregateId links the new detail to that existing aggregate; otherwise
        /// the aggregate already set on the incoming detail is used.
        /// </summary>
        public bool AddExpenseDetail(ExpenseDetail expenseDetailToAdd, int expenseCode, int expenseAggregateId)
        {
            var isCreated = false;
            if (Validate(expenseDetailToAdd))
            {
                AddExpense(expenseDetailToAdd, expenseCode, expenseAggregateId);

                isCreated = _db.SaveChanges() > 0;
            }

            return isCreated;
        }

        /// <summary>
        /// Each aggregate id gets its own entry with the given amount and status; the rows are
        /// written by a single save at the end.
        /// </summary>
        public bool AddCommonExpenseDetail(ExpenseDetail expenseDetailToAdd, int expenseCode, int[] expenseAggregate)
        {
            var isCreated = false;
            if (Validate(expenseDetailToAdd))
            {
                foreach (var expenseAggregateId in expenseAggregate)
                {
                    // Only Amount and Status are copied; the code and aggregate come from the
                    // parameters. For example, Amount 50 with ids {3, 7} creates two details,
                    // adding 50 to aggregate 3 and 50 to aggregate 7.
                    AddExpense(new ExpenseDetail { Amount = expenseDetailToAdd.Amount, Status = expenseDetailToAdd.Status }, expenseCode, expenseAggregateId);
                }

                isCreated = _db.SaveChanges() > 0;
            }

            return isCreated;
        }

        public bool UpdateExpenseDetail(ExpenseDetail expenseDetailToEdit, int expenseCode, int expenseAggregateId,int sportBookId,DateTime date)
        {
            var isUpdated = false;

            if (Validate(expenseDetailToEdit))
            {
                // The stored detail is loaded with its aggregate so the old amount can be backed
                // out before the new one is added. For example, an aggregate at 100 that includes
                // a 30 detail edited to 45 becomes 100 − 30 = 70, then 70 + 45 = 115.
                var expenseDetail = GetExpenseDetail(expenseDetailToEdit.Id);
                // A soft-deleted detail is left untouched and the method returns false.
                if (expenseDetail.Status == DbStatus.Deleted) return isUpdated;
                // The old amount must be subtracted before ApplyPropertyChanges, because that call
                // overwrites expenseDetail.Amount with the edited value.
                expenseDetailToEdit.SetTrackingData(expenseDetail);
                expenseDetailToEdit.Status = expenseDetail.Status;// in the case if the form does not contains 
               
                //modify aggregate expense's amount
                 expenseDetail.AggregateExpense.Amount -= expenseDetail.Amount;
                //modify expense detail's value
                _db.ApplyPropertyChanges(expenseDetail.EntityKey.EntitySetName, expenseDetailToEdit);
                
                // do the second part of modification
                expenseDetail.ExpenseCode = _db.ExpenseCodes.First(code => code.Id == expenseCode);
                //if edit expense detail's point to an existing aggregate, don't do any thing with it
                if(expenseAggregateId>0)
                {
                    // When the detail moves to another aggregate, the old one keeps its reduced
                    // total and this one gains the new amount below.
                    expenseDetail.AggregateExpense = _db.AggregateExpenses.First(p => p.Id == expenseAggregateId);
                }
                else
                {
                    // create new aggregate, and modify the aggregate's amount
                    expenseDetail.AggregateExpense = new AggregateExpense
                    {
                        SportBookId =sportBookId,
                        Status=expenseDetailToEdit.Status,
                    };
                    // A new aggregate for sportBookId is attached through the navigation property
                    // and inserted by the same save.
                    expenseDetail.AggregateExpense.SetTrackingData();

                    // save edit entity tracking data
                    expenseDetail.SetTrackingData(expenseDetailToEdit);
                }
                // The date applies to whichever aggregate the detail now points to, existing or
                // new.
                expenseDetail.AggregateExpense.Date = date;
                expenseDetail.AggregateExpense.Amount += expenseDetailToEdit.Amount;
                isUpdated = _db.SaveChanges() > 0;
            }

            return isUpdated;
        }

        public bool DeleteExpenseDetail(int id)
        {
            var toBeDeletedExpenseDetail = GetExpenseDetail(id);
            // A second delete returns false here, so the detail's amount is never subtracted from
            // the aggregate twice.
            if (toBeDeletedExpenseDetail.Status == DbStatus.Deleted) return false;
            toBeDeletedExpenseDetail.Status = DbStatus.Deleted;
            toBeDeletedExpenseDetail.SetTrackingData(toBeDeletedExpenseDetail);

            // modify amount of aggregate expense
            toBeDeletedExpenseDetail.AggregateExpense.Amount -= toBeDeletedExpenseDetail.Amount;
            _db.ApplyPropertyChanges(toBeDeletedExpenseDetail.EntityKey.EntitySetName, toBeDeletedExpenseDetail);
            return _db.SaveChanges() > 0;
        }


        void AddExpense(ExpenseDetail expenseDetailToAdd, int expenseCode, int expenseAggregateId)
        {
            // First throws InvalidOperationException when no code with that id exists, before
            // anything is added to the context.
            expenseDetailToAdd.ExpenseCode = _db.ExpenseCodes.First(code => code.Id == expenseCode);
            if (expenseAggregateId > 0)
            {
                expenseDetailToAdd.AggregateExpense = _db.AggregateExpenses.First(p => p.Id == expenseAggregateId);
            }
            else
            {
                // With no id, the aggregate already attached to the incoming detail is used and
                // only stamped with creation tracking data.
                expenseDetailToAdd.AggregateExpense.SetTrackingData();
            }

            expenseDetailToAdd.SetTrackingData();
            expenseDetailToAdd.AggregateExpense.Amount += expenseDetailToAdd.Amount;

            // modify tracking data of aggregate table
            expenseDetailToAdd.AggregateExpense.ModifiedBy = expenseDetailToAdd.ModifiedBy;
            // The aggregate's modification stamp is copied only after the detail's own tracking
            // data is set, so the two stamps match.
            expenseDetailToAdd.AggregateExpense.ModifiedDate = expenseDetailToAdd.ModifiedDate;

            // Nothing is written here; the caller's SaveChanges persists the detail together with
            // the aggregate changes made above.
            _db.AddToExpenseDetails(expenseDetailToAdd);
        }

        /// <summary>
        /// Returns true or throws a RulesException listing every error, so it never returns false.
        /// </summary>
        static bool Validate(ExpenseDetail expenseDetailToValidate)
        {

            var results = expenseDetailToValidate.GetErrors().ToList();
            if (results.Any())
            {
                throw new RulesException(results);
            }
            return true;
        }
    }
}
