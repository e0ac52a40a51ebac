/*
 * Keeps income detail records and the running Amount of each detail's aggregate income in step.
 * One context serves every call, and the compiled queries load a detail together with its
 * AggregateIncome and IncomeCode. Adding puts the detail's amount onto its aggregate, updating
 * takes the old amount off and puts the new amount on the chosen aggregate, and deleting marks the
 * row Deleted and takes its amount off. Each write is validated and then saved with a single
 * SaveChanges.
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
    public class IncomeDetailService : IIncomeDetailService
    {
        /// <summary>
        /// Entities returned by the getters stay tracked by this context, so the update and delete
        /// methods can change them and save them through the same instance.
        /// </summary>
        private readonly AccountingEntities _db = new AccountingEntities();

        /// <summary>
        /// Yields null when no row has the id, and does not filter by Status, so callers check for
        /// Deleted themselves.
        /// </summary>
        private static readonly Func<AccountingEntities, int, IncomeDetail> GetIncomeDetailById =
            CompiledQuery.Compile<AccountingEntities, int, IncomeDetail>(
                (context, id) => context.IncomeDetails.Include("AggregateIncome").Include("IncomeCode")
                    .FirstOrDefault(incomeDetail => incomeDetail.Id == id));

        /// <summary>
        /// Only Active rows are returned.
        /// </summary>
        private static readonly Func<AccountingEntities, IQueryable<IncomeDetail>> GetAllIncomeDetails =
            CompiledQuery.Compile<AccountingEntities, IQueryable<IncomeDetail>>(
                context => context.IncomeDetails
                    .Include("AggregateIncome").Include("IncomeCode")
                    .Where(incomeDetail => incomeDetail.Status == DbStatus.Active).AsQueryable());

        public IQueryable<IncomeDetail> GetIncomeDetails()
        {
            return GetAllIncomeDetails(_db);
        }

        public IncomeDetail GetIncomeDetail(int id)
        {
            return GetIncomeDetailById(_db, id);
        }

        public bool AddIncomeDetail(IncomeDetail incomeDetailToAdd, int incomeCode, int incomeAggregateId)
        {
            bool result = false;
            // Validate throws when there are errors, so a false result here comes only from
            // SaveChanges writing no rows.
            if (Validate(incomeDetailToAdd))
            {
                incomeDetailToAdd.IncomeCode = _db.IncomeCodes.First(code => code.Id == incomeCode);
                // With an id of zero or less, the entry must already carry its
                // AggregateIncome, or adding its amount below fails.
                if (incomeAggregateId > 0)
                    incomeDetailToAdd.AggregateIncome = _db.AggregateIncomes.First(p => p.Id == incomeAggregateId);

                // An aggregate at 100 with a new detail of 25 becomes 125 and is saved together
                // with the detail.
                incomeDetailToAdd.AggregateIncome.Amount += incomeDetailToAdd.Amount;

                incomeDetailToAdd.SetTrackingData();

                // The aggregate takes the detail's tracking values, which SetTrackingData has just
                // set.
                incomeDetailToAdd.AggregateIncome.ModifiedBy = incomeDetailToAdd.ModifiedBy;
                incomeDetailToAdd.AggregateIncome.ModifiedDate = incomeDetailToAdd.ModifiedDate;

                _db.AddToIncomeDetails(incomeDetailToAdd);
                result = _db.SaveChanges() > 0;
            }
            return result;
        }

        public bool UpdateIncomeDetail(IncomeDetail incomeDetailToEdit, int incomeCode, int incomeAggregateId, int sportBookId, DateTime date)
        {
            bool result = false;
            if (Validate(incomeDetailToEdit))
            {
                var editedIncomeDetail = GetIncomeDetail(incomeDetailToEdit.Id);
                // Deleted entries cannot be edited; this returns false without changing anything.
                if (editedIncomeDetail.Status == DbStatus.Deleted) return result;
                incomeDetailToEdit.SetTrackingData(editedIncomeDetail);
                incomeDetailToEdit.Status = editedIncomeDetail.Status;
                editedIncomeDetail.AggregateIncome.Amount -= editedIncomeDetail.Amount;
                // Copies the incoming scalar values onto the tracked entity, including the Status
                // restored above.
                _db.ApplyPropertyChanges(editedIncomeDetail.EntityKey.EntitySetName, incomeDetailToEdit);

                editedIncomeDetail.IncomeCode = _db.IncomeCodes.First(code => code.Id == incomeCode);
                if (incomeAggregateId > 0)
                    editedIncomeDetail.AggregateIncome = _db.AggregateIncomes.First(p => p.Id == incomeAggregateId);
                else
                {
                    // A non-positive id creates a new aggregate for the given sport book instead
                    // of looking one up.
                    editedIncomeDetail.AggregateIncome = new AggregateIncome()
                    {
                        SportBookId = sportBookId,
                        Status = incomeDetailToEdit.Status,
                    };
                    editedIncomeDetail.AggregateIncome.SetTrackingData(incomeDetailToEdit);
                }
                // The date is written even when an existing aggregate was picked.
                editedIncomeDetail.AggregateIncome.Date = date;
                editedIncomeDetail.AggregateIncome.Amount += incomeDetailToEdit.Amount;
                result = _db.SaveChanges() > 0;
            }
            return result;
        }

        public bool DeleteIncomeDetail(int id)
        {
            var incomeDetailToDelete = GetIncomeDetail(id);
            // Returning here keeps an amount from being taken off its aggregate a second time.
            if (incomeDetailToDelete.Status == DbStatus.Deleted) return false;
            incomeDetailToDelete.SetTrackingData(incomeDetailToDelete);
            incomeDetailToDelete.Status = DbStatus.Deleted;
            // The row is kept and only marked Deleted, while its aggregate is reduced by its
            // amount.
            incomeDetailToDelete.AggregateIncome.Amount -= incomeDetailToDelete.Amount;
            _db.ApplyPropertyChanges(incomeDetailToDelete.EntityKey.EntitySetName, incomeDetailToDelete);
            return _db.SaveChanges() > 0;
        }

        private static bool Validate(IncomeDetail incomeDetailToValidate)
        {
            var validationMessages = incomeDetailToValidate.GetErrors().ToList();
            if (validationMessages.Any())
            {
                // The messages reach the caller inside the exception.
                throw new RulesException(validationMessages);
            }
            return true;
        }
    }
}
