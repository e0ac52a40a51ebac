/*
 * Reads, adds, updates and soft-deletes aggregate income rows through one AccountingEntities
 * context that each service instance creates and keeps for all its calls, so an entity loaded by
 * one method stays attached for the next. Reads go through precompiled queries that eagerly load
 * IncomeDetails. Writes first run Validate, which throws on broken rules, and then call
 * SaveChanges. Update and delete both reload the stored row by Id and apply values onto that
 * tracked instance.
 */
using System;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq;
using BrineRia.Core.Services.Accounting;
using BrineRia.Model;
using BrineRia.Model.Tracking;

namespace BrineRia.Services.Accounting
{
    public class AggregateIncomeService : IAggregateIncomeService
    {
        #region Compiled queries

        private static readonly Func<AccountingEntities, Int32, AggregateIncome> GetIncomeById =
            CompiledQuery.Compile((AccountingEntities context, Int32 id) =>
                context.AggregateIncomes.Include("IncomeDetails").FirstOrDefault(income => income.Id == id));

        /// <summary>
        /// Date is matched by exact equality, so its time portion must equal the stored value;
        /// Status is not checked, so deleted rows are found too.
        /// </summary>
        private static readonly Func<AccountingEntities, DateTime, Int32, AggregateIncome>
            GetIncomeByDateAndSportBookId =
                CompiledQuery.Compile((AccountingEntities context, DateTime date, Int32 id) =>
                    context.AggregateIncomes.Include("IncomeDetails")
                        .FirstOrDefault(income => income.Date == date && income.SportBookId == id));

        /// <summary>
        /// Only this query keeps just Active rows, which is what hides soft-deleted incomes from
        /// listings.
        /// </summary>
        private static readonly Func<AccountingEntities, IQueryable<AggregateIncome>> GetAllIncomes =
            CompiledQuery.Compile((AccountingEntities context) =>
                context.AggregateIncomes.Include("IncomeDetails")
                    .Where(income => income.Status == DbStatus.Active).AsQueryable());

        #endregion

        /// <summary>
        /// Shared by every method, which lets Update and Delete apply changes to the entity the
        /// same context loaded.
        /// </summary>
        private readonly AccountingEntities _db = new AccountingEntities();

        #region IAggregateIncomeService members

        public IQueryable<AggregateIncome> GetAggregateIncomes()
        {
            return GetAllIncomes(_db);
        }

        public AggregateIncome GetAggregateIncome(int id)
        {
            return GetIncomeById(_db, id);
        }

        public AggregateIncome GetAggregateIncome(DateTime date, int sportBookId)
        {
            return GetIncomeByDateAndSportBookId(_db, date, sportBookId);
        }

        /// <summary>
        /// Returns true for a matching row even when it is marked Deleted, because the lookup
        /// ignores Status.
        /// </summary>
        public bool VerifyAggregateIncome(DateTime date, int sportBookId)
        {
            var income = GetIncomeByDateAndSportBookId(_db, date, sportBookId);
            return income != null;
        }

        /// <summary>
        /// Validate either throws or returns true, so false means only that SaveChanges wrote no
        /// rows.
        /// </summary>
        public bool AddAggregateIncome(AggregateIncome incomeToAdd)
        {
            bool result = false;
            if (Validate(incomeToAdd))
            {
                incomeToAdd.SetTrackingData();
                _db.AddToAggregateIncomes(incomeToAdd);
                result = _db.SaveChanges() > 0;
            }
            return result;
        }

        public bool UpdateAggregateIncome(AggregateIncome incomeToEdit)
        {
            bool result = false;
            if (Validate(incomeToEdit))
            {
                // incomeToEdit.Id must name a stored row; the loaded original is the tracked
                // target of ApplyPropertyChanges.
                var originalIncome = GetAggregateIncome(incomeToEdit.Id);
                incomeToEdit.SetTrackingData(originalIncome);
                // Status is carried over from the stored row, so an edit can neither delete nor
                // revive a record.
                incomeToEdit.Status = originalIncome.Status;
                _db.ApplyPropertyChanges(originalIncome.EntityKey.EntitySetName, incomeToEdit);
                result = _db.SaveChanges() > 0;
            }
            return result;
        }

        public bool DeleteAggregateIncome(int id)
        {
            // The loaded entity is tracked, so the tracking data and Status change apply to it
            // directly.
            var income = GetAggregateIncome(id);
            income.SetTrackingData(income);
            // The row stays in the table and by-id lookups still return it, but
            // GetAggregateIncomes no longer lists it.
            income.Status = DbStatus.Deleted;
            _db.ApplyPropertyChanges(income.EntityKey.EntitySetName, income);
            return _db.SaveChanges() > 0;
        }

        #endregion

        #region Validation

        /// <summary>
        /// All rule violations from GetErrors are thrown together as one RulesException, so a
        /// normal return is always true.
        /// </summary>
        private static bool Validate(AggregateIncome incomeToValidate)
        {
            var brokenRules = incomeToValidate.GetErrors().ToList();
            if (brokenRules.Any())
                throw new xVal.ServerSide.RulesException(brokenRules);

            return true;
        }

        #endregion
    }
}
