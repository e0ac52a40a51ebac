/*
 * Reads, adds, updates and soft-deletes machine detail rows through one AccountingEntities context
 * held for the life of each service instance. Precompiled queries eagerly load each detail's
 * Machine, and only the list query filters to Active rows. Writes pass through Validate, which
 * throws on broken rules, then SaveChanges. Update and delete load the stored row by Id and apply
 * values onto that tracked instance.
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
    public class MachineDetailService : IMachineDetailService
    {
        #region Compiled queries

        /// <summary>
        /// Status is not checked here, so a soft-deleted detail is still returned by Id.
        /// </summary>
        private static readonly Func<AccountingEntities, Int32, MachineDetail> GetMachineDetailById =
            CompiledQuery.Compile((AccountingEntities context, Int32 id) =>
                context.MachineDetails.Include("Machine").FirstOrDefault(machineDetail => machineDetail.Id == id));

        private static readonly Func<AccountingEntities, IQueryable<MachineDetail>> GetAllMachineDetails =
            CompiledQuery.Compile((AccountingEntities context) =>
                context.MachineDetails.Include("Machine")
                    .Where(machineDetail => machineDetail.Status == DbStatus.Active).AsQueryable());

        #endregion

        private readonly AccountingEntities _db = new AccountingEntities();

        #region IMachineDetailService members

        public IQueryable<MachineDetail> GetMachineDetails()
        {
            return GetAllMachineDetails(_db);
        }

        public MachineDetail GetMachineDetail(int id)
        {
            return GetMachineDetailById(_db, id);
        }

        /// <summary>
        /// Validate throws instead of returning false, so false comes back only when SaveChanges
        /// writes no rows.
        /// </summary>
        public bool AddMachineDetail(MachineDetail machineDetailToAdd)
        {
            bool result = false;
            if (Validate(machineDetailToAdd))
            {
                machineDetailToAdd.SetTrackingData();
                _db.AddToMachineDetails(machineDetailToAdd);
                result = _db.SaveChanges() > 0;
            }
            return result;
        }

        public bool UpdateMachineDetail(MachineDetail machineDetailToEdit)
        {
            bool result = false;
            if (Validate(machineDetailToEdit))
            {
                var originalMachineDetail = GetMachineDetail(machineDetailToEdit.Id);
                machineDetailToEdit.SetTrackingData(originalMachineDetail);
                // The stored Status is kept, so an update cannot change it; DeleteMachineDetail is
                // the only path that does.
                machineDetailToEdit.Status = originalMachineDetail.Status;
                // The edited scalar values are copied onto the tracked original in its entity set,
                // and SaveChanges writes them.
                _db.ApplyPropertyChanges(originalMachineDetail.EntityKey.EntitySetName, machineDetailToEdit);
                result = _db.SaveChanges() > 0;
            }
            return result;
        }

        public bool DeleteMachineDetail(int id)
        {
            var machineDetail = GetMachineDetail(id);
            machineDetail.SetTrackingData(machineDetail);
            // Soft delete: the row remains and GetMachineDetail still finds it, but
            // GetMachineDetails drops it.
            machineDetail.Status = DbStatus.Deleted;
            _db.ApplyPropertyChanges(machineDetail.EntityKey.EntitySetName, machineDetail);
            return _db.SaveChanges() > 0;
        }

        #endregion

        #region Validation

        /// <summary>
        /// All broken rules are collected first and raised in one RulesException, so a normal
        /// return is always true.
        /// </summary>
        private static bool Validate(MachineDetail machineDetailToValidate)
        {
            var brokenRules = machineDetailToValidate.GetErrors().ToList();
            if (brokenRules.Any())
                throw new xVal.ServerSide.RulesException(brokenRules);

            return true;
        }

        #endregion
    }
}
