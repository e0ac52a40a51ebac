/*
 * Reads and writes aggregate expenses, with their expense details, through one Entity Framework
 * context per service instance. Lookups go through static compiled queries that all instances
 * share but that each run against this instance's context. Entities found by id therefore stay
 * tracked there, so Update and Delete can copy changes onto them and save. Adds and updates are
 * validated first and throw on rule errors, while deletion only marks the row's status.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using BrineRia.Core.Services.Accounting;
using BrineRia.Model;
using BrineRia.Model.Tracking;
using xVal.ServerSide;

namespace BrineRia.Services.Accounting
{
    public class AggregateExpenseService : IAggregateExpenseService
    {
        #region *** private member ***
        /// <summary>
        /// Every query and save in this service goes through this single context, which keeps rows
        /// read by the lookups attached so ApplyPropertyChanges can find them.
        /// </summary>
        private readonly AccountingEntities _db = new AccountingEntities();
        #endregion

        #region *** Methods ***
        /// <summary>
        /// Compiled once and shared by every instance; it matches by id whatever the Status, so
        /// deleted rows are still returned, and it yields null when nothing matches.
        /// </summary>
        private static readonly Func<AccountingEntities, int, AggregateExpense>
            GetExpenseById = CompiledQuery.Compile<AccountingEntities, int, AggregateExpense>(
                (context, id) => context.AggregateExpenses.Include("ExpenseDetails")
                                  .FirstOrDefault(expense => expense.Id == id));

        /// <summary>
        /// The date is compared by exact equality, so any time-of-day part must match too.
        /// </summary>
        private static readonly Func<AccountingEntities, DateTime, int, AggregateExpense>
            GetExpenseByDateAndSportBookId = CompiledQuery.Compile<AccountingEntities, DateTime, int, AggregateExpense>(
                (context, date, id) => context.AggregateExpenses.Include("ExpenseDetails")
                                  .FirstOrDefault(expense => expense.Date == date && expense.SportBookId == id));

        /// <summary>
        /// Only Active rows are listed, so soft-deleted expenses drop out here but not from the id
        /// or date lookups.
        /// </summary>
        private static readonly Func<AccountingEntities, IQueryable<AggregateExpense>>
            GetAllExpenses = CompiledQuery.Compile<AccountingEntities, IQueryable<AggregateExpense>>(
                context => (from expense in context.AggregateExpenses.Include("ExpenseDetails")
                            where expense.Status == DbStatus.Active
                            select expense).AsQueryable());

        public IQueryable<AggregateExpense> GetAggregateExpenses()
        {
            return GetAllExpenses.Invoke(_db);
        }

        public AggregateExpense GetAggregateExpense(int id)
        {
            return GetExpenseById.Invoke(_db, id);
        }

        public AggregateExpense GetAggregateExpense(DateTime date, int sportBookId)
        {
            return GetExpenseByDateAndSportBookId.Invoke(_db, date, sportBookId);
        }

        /// <summary>
        /// Returns true for a match of any Status, because the query does not filter on it.
        /// </summary>
        public bool VerifyAggregateExpense(DateTime date, int sportBookId)
        {
            AggregateExpense expense = GetExpenseByDateAndSportBookId.Invoke(_db, date, sportBookId);
            return (expense != null);
        }

        public bool AddAggregateExpense(AggregateExpense expenseToAdd)
        {
            bool added = false;
            // Validate throws on rule errors rather than returning false, so added is false only
            // when SaveChanges reports no rows written.
            if (Validate(expenseToAdd))
            {
                expenseToAdd.SetTrackingData();

                _db.AddToAggregateExpenses(expenseToAdd);
                added = _db.SaveChanges() > 0;
            }

            return added;
        }

        public bool UpdateAggregateExpense(AggregateExpense expenseToEdit)
        {
            bool updated = false;
            if (Validate(expenseToEdit))
            {
                AggregateExpense expenseInDb = GetAggregateExpense(expenseToEdit.Id);
                // An unknown id ends the update with false before anything is saved.
                if (expenseInDb == null) return updated;
                expenseToEdit.SetTrackingData(expenseInDb);
                // Taking Status from the stored row stops an edit from changing it; this has to
                // happen before ApplyPropertyChanges copies every scalar value from expenseToEdit
                // onto the tracked row.
                expenseToEdit.Status = expenseInDb.Status;

                _db.ApplyPropertyChanges(expenseInDb.EntityKey.EntitySetName, expenseToEdit);
                updated = _db.SaveChanges() > 0;
            }

            return updated;
        }

        public bool DeleteAggregateExpense(int id)
        {
            AggregateExpense expenseInDb = GetAggregateExpense(id);

            expenseInDb.SetTrackingData(expenseInDb);
            // The row is kept; marking it Deleted hides it from GetAggregateExpenses.
            expenseInDb.Status = DbStatus.Deleted;

            _db.ApplyPropertyChanges(expenseInDb.EntityKey.EntitySetName, expenseInDb);

            return _db.SaveChanges() > 0;
        }
        #endregion

        /// <summary>
        /// Either returns true or throws a RulesException carrying every error from GetErrors, so
        /// callers never see false.
        /// </summary>
        private static bool Validate(AggregateExpense expenseToValidate)
        {
            List<ErrorInfo> errors = expenseToValidate.GetErrors().ToList();
            if (errors.Any())
            {
                throw new RulesException(errors);
            }

            return true;
        }
    }
}
