/*
 * Reads and writes income codes, with their income details, through one Entity Framework context
 * per service instance. It uses static compiled queries that all instances share. Codes looked up
 * by id are tracked in this context, so updates copy incoming values onto them and deletes only
 * mark their status. The list query returns Active rows alone.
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
    public class IncomeCodeService : IIncomeCodeService
    {
        #region *** private member ***
        /// <summary>
        /// All lookups and saves use this one context, so the entity fetched in Update or Delete is
        /// the tracked one that ApplyPropertyChanges writes to.
        /// </summary>
        private readonly AccountingEntities _db = new AccountingEntities();
        #endregion

        #region *** Methods ***
        /// <summary>
        /// Matches by id whatever the Status, and returns null when nothing matches.
        /// </summary>
        private static readonly Func<AccountingEntities, int, IncomeCode>
            GetIncomeCodeById = CompiledQuery.Compile<AccountingEntities, int, IncomeCode>(
                (context, id) => context.IncomeCodes.Include("IncomeDetails")
                                   .FirstOrDefault(incomeCode => incomeCode.Id == id));

        /// <summary>
        /// Filters to Active codes, so codes marked Deleted are not listed.
        /// </summary>
        private static readonly Func<AccountingEntities, IQueryable<IncomeCode>>
            GetAllIncomeCodes = CompiledQuery.Compile<AccountingEntities, IQueryable<IncomeCode>>(
                context => (from incomeCode in context.IncomeCodes.Include("IncomeDetails")
                            where incomeCode.Status == DbStatus.Active
                            select incomeCode).AsQueryable());

        public IQueryable<IncomeCode> GetIncomeCodes()
        {
            return GetAllIncomeCodes.Invoke(_db);
        }

        public IncomeCode GetIncomeCode(int id)
        {
            return GetIncomeCodeById.Invoke(_db, id);
        }

        public bool AddIncomeCode(IncomeCode incomeCodeToAdd)
        {
            bool added = false;

            // Validate either returns true or throws RulesException, so added reflects only
            // whether SaveChanges wrote rows.
            if (Validate(incomeCodeToAdd))
            {
                incomeCodeToAdd.SetTrackingData();

                _db.AddToIncomeCodes(incomeCodeToAdd);
                added = _db.SaveChanges() > 0;
            }

            return added;
        }

        public bool UpdateIncomeCode(IncomeCode incomeCodeToEdit)
        {
            bool updated = false;
            if (Validate(incomeCodeToEdit))
            {
                IncomeCode incomeCodeInDb = GetIncomeCode(incomeCodeToEdit.Id);
                incomeCodeToEdit.SetTrackingData(incomeCodeInDb);
                // Status comes from the stored row so an edit cannot change it; it must be set
                // before ApplyPropertyChanges copies the incoming scalar values onto the tracked
                // entity.
                incomeCodeToEdit.Status = incomeCodeInDb.Status;

                _db.ApplyPropertyChanges(incomeCodeInDb.EntityKey.EntitySetName, incomeCodeToEdit);
                updated = _db.SaveChanges() > 0;
            }

            return updated;
        }

        public bool DeleteIncomeCode(int id)
        {
            IncomeCode incomeCodeInDb = GetIncomeCode(id);

            // The row stays in the table, but GetIncomeCodes stops listing it once it is no longer
            // Active.
            incomeCodeInDb.Status = DbStatus.Deleted;
            incomeCodeInDb.SetTrackingData(incomeCodeInDb);

            _db.ApplyPropertyChanges(incomeCodeInDb.EntityKey.EntitySetName, incomeCodeInDb);

            return _db.SaveChanges() > 0;
        }
        #endregion

        /// <summary>
        /// Throws a RulesException holding every error from GetErrors; otherwise it returns true.
        /// </summary>
        private static bool Validate(IncomeCode incomeCodeToValidate)
        {
            List<ErrorInfo> errors = incomeCodeToValidate.GetErrors().ToList();
            if (errors.Any())
            {
                throw new RulesException(errors);
            }

            return true;
        }
    }
}
