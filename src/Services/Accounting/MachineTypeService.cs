/*
 * Reads and writes machine types through a context owned by each service instance, using static
 * compiled queries that load each type with its machines. The list returns only Active types,
 * while the id lookup returns a type of any status. Add and update run the entity's rule checks,
 * which throw RulesException rather than return false. Update copies the submitted scalar values
 * onto the tracked stored row while keeping its status. Types get no code uniqueness check, and
 * delete marks the row Deleted instead of removing it.
 */
using System;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using BrineRia.Core.Services.Accounting;
using BrineRia.Model;
using BrineRia.Model.Tracking;
using xVal.ServerSide;

namespace BrineRia.Services.Accounting
{
    public class MachineTypeService : IMachineTypeService
    {
        #region Dependencies

        private readonly AccountingEntities _db = new AccountingEntities();

        #endregion

        #region Generic Methods
        private static bool Validate(MachineType machineTypeToValidate)
        {
            var brokenRules = machineTypeToValidate.GetErrors().ToList();

            if (brokenRules.Any())
            {
                throw new RulesException(brokenRules);
            }

            return true;
        }

        #endregion

        #region Compiled Queries

        private static readonly Func<AccountingEntities, int, MachineType>
            GetMachineTypeById =
                CompiledQuery.Compile<AccountingEntities, int, MachineType>(
                    (context, id) =>
                    context.MachineTypes.Include("Machines").FirstOrDefault(machineType => machineType.Id == id));

        private static readonly Func<AccountingEntities, IQueryable<MachineType>> GetAllMachineTypes =
            CompiledQuery.Compile(
                (AccountingEntities context) =>
                context.MachineTypes.Include("Machines").Where(machineType => machineType.Status == DbStatus.Active).AsQueryable());

        #endregion

        #region IMachineTypeService Members

        public IQueryable<MachineType> GetMachineTypes()
        {
            return GetAllMachineTypes(_db);
        }

        public MachineType GetMachineType(int id)
        {
            return GetMachineTypeById(_db, id);
        }

        public bool AddMachineType(MachineType machineTypeToAdd)
        {
            var result = false;
            // Tracking data is set before validation, so the rule check sees those values.
            machineTypeToAdd.SetTrackingData();

            if (Validate(machineTypeToAdd))
            {
                _db.AddToMachineTypes(machineTypeToAdd);
                result = _db.SaveChanges() > 0;
            }
            return result;
        }

        public bool UpdateMachineType(MachineType machineTypeToEdit)
        {
            var result = false;

            if (Validate(machineTypeToEdit))
            {
                // The id must name an existing type; this loaded copy is the tracked one that
                // ApplyPropertyChanges updates.
                MachineType originalMachineType = GetMachineType(machineTypeToEdit.Id);
                machineTypeToEdit.SetTrackingData(originalMachineType);
                // The stored status wins over the submitted one; it is set before the property
                // copy, so that copy carries the stored value.
                machineTypeToEdit.Status = originalMachineType.Status;
                _db.ApplyPropertyChanges(originalMachineType.EntityKey.EntitySetName, machineTypeToEdit);
                result = _db.SaveChanges() > 0;
            }

            return result;
        }

        /// <summary>
        /// Only the type's status changes; machines that reference this type are left as they are.
        /// </summary>
        public bool DeleteMachineType(int id)
        {
            MachineType originalEntity = GetMachineType(id);

            // The instance is tracked; the Status change is tracked directly.
            originalEntity.Status = DbStatus.Deleted;

            originalEntity.SetTrackingData(originalEntity);
            _db.ApplyPropertyChanges(originalEntity.EntityKey.EntitySetName, originalEntity);

            return _db.SaveChanges() > 0;
        }

        #endregion
    }
}
