/*
 * Provides read, add, update and soft-delete operations for expense codes through one entity
 * context created with each service instance. Reads go through two precompiled queries that
 * eager-load ExpenseDetails. The list query returns only Active codes, while the by-id query
 * ignores status. Writes first run Validate, which throws a RulesException carrying the entity's
 * errors instead of returning false. They then stamp tracking data and report success when
 * SaveChanges affects at least one row. Deleting only marks the status Deleted, so the row stays
 * in the table but drops out of GetExpenseCodes.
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
    public class ExpenseCodeService : IExpenseCodeService
    {
        /// <summary>
        /// The context lives as long as the service, so entities returned by the getters stay
        /// attached to it; update and delete load the stored entity from this same context before
        /// changing it.
        /// </summary>
        readonly AccountingEntities _db = new AccountingEntities();
        /// <summary>
        /// Compiled once and shared by all instances, with the context passed per call;
        /// FirstOrDefault yields null when no row has that id.
        /// </summary>
        static readonly Func<AccountingEntities, int, ExpenseCode> GetExpenseCodeById =
        CompiledQuery.Compile((AccountingEntities context, int id) =>
                              context.ExpenseCodes.Include("ExpenseDetails").FirstOrDefault(expenseCode => expenseCode.Id == id));
        private static readonly Func<AccountingEntities, IQueryable<ExpenseCode>> GetAllExpenseCodes =
            CompiledQuery.Compile<AccountingEntities, IQueryable<ExpenseCode>>((context) =>
                                                             context.ExpenseCodes.Include("ExpenseDetails").Where(
                                                                 expenseCode => expenseCode.Status == DbStatus.Active).AsQueryable());
        /// <summary>
        /// The query is deferred and runs against _db only when the caller enumerates it.
        /// </summary>
        public IQueryable<ExpenseCode> GetExpenseCodes()
        {
            return GetAllExpenseCodes(_db);
        }

        public ExpenseCode GetExpenseCode(int id)
        {
            return GetExpenseCodeById(_db, id);
        }

        public bool AddExpenseCode(ExpenseCode expenseCodeToAdd)
        {
            var isCreated = false;
            // Validate either returns true or throws, so errors reach the caller as a
            // RulesException rather than as a false result.
            if (Validate(expenseCodeToAdd))
            {
                expenseCodeToAdd.SetTrackingData();

                _db.AddToExpenseCodes(expenseCodeToAdd);

                isCreated = _db.SaveChanges() > 0;
            }

            return isCreated;
        }



        public bool UpdateExpenseCode(ExpenseCode expenseCodeToedit)
        {
            var isUpdated = false;

            if (Validate(expenseCodeToedit))
            {
                var expenseCode = GetExpenseCode(expenseCodeToedit.Id);
                expenseCodeToedit.SetTrackingData(expenseCode);
                expenseCodeToedit.Status = expenseCode.Status;// in the case if the form does not contains 
                // ApplyPropertyChanges copies the scalar values of the incoming edit onto the
                // attached stored entity with the same key, so SaveChanges updates that one row.
                _db.ApplyPropertyChanges(expenseCode.EntityKey.EntitySetName, expenseCodeToedit);
                isUpdated = _db.SaveChanges() > 0;
            }

            return isUpdated;
        }

        public bool DeleteExpenseCode(int id)
        {
            var toBeDeletedExpenseCode = GetExpenseCode(id);
            // The row is kept with status Deleted; GetExpenseCodes no longer returns it, but
            // GetExpenseCode still finds it by id.
            toBeDeletedExpenseCode.Status = DbStatus.Deleted;
            toBeDeletedExpenseCode.SetTrackingData(toBeDeletedExpenseCode);
            _db.ApplyPropertyChanges(toBeDeletedExpenseCode.EntityKey.EntitySetName, toBeDeletedExpenseCode);
            return _db.SaveChanges() > 0;
        }

        static bool Validate(ExpenseCode expenseCodeToValidate)
        {

            var results = expenseCodeToValidate.GetErrors().ToList();
            if (results.Any())
            {
                throw new RulesException(results);
            }
            return true;
        }
    }
}
