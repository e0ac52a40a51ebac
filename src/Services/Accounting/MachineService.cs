/*
 * Reads and writes machine records through one Entity Framework context owned by each service
 * instance. Reads use static compiled queries that load each machine with its details and type.
 * The list query returns only Active machines, while the lookups by id or by code return a machine
 * of any status. Add and update first run the entity's own rule checks and a machine-code
 * uniqueness check, which throw RulesException with every broken rule rather than return false.
 * They then point the machine at a type loaded in the same context and save. Delete is a soft
 * delete that marks the row Deleted.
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
    public class MachineService : IMachineService
    {
        #region Dependencies

        /// <summary>
        /// One context per service instance; every query and SaveChanges here share it, so entities
        /// returned by GetMachine stay tracked and later saves write their changes.
        /// </summary>
        private readonly AccountingEntities _db = new AccountingEntities();

        #endregion

        #region Generic Methods

        /// <summary>
        /// Returns true or throws, never false, which lets callers chain it with &amp;&amp; before
        /// doing any work.
        /// </summary>
        private static bool Validate(Machine machineToValidate)
        {
            var brokenRules = machineToValidate.GetErrors().ToList();

            if (brokenRules.Any())
            {
                throw new RulesException(brokenRules);
            }

            return true;
        }

        private bool VerifyCode(Machine machineToValidate)
        {
            var brokenRules = machineToValidate.GetErrors().ToList();
            // The code lookup has no Status filter, so a Deleted machine still holds its code and
            // a new machine cannot reuse it.
            if (GetMachine(machineToValidate.MachineCode) != null)
            {
                brokenRules.Add(new ErrorInfo("MachineCode", "Ya existe una máquina con este código."));
            }

            if (brokenRules.Any())
            {
                throw new RulesException(brokenRules);
            }

            return true;
        }

        private bool VerifyCode(Machine machineToEdit, Machine originalMachine)
        {
            var brokenRules = machineToEdit.GetErrors().ToList();

            // Looks the code up only when it changed, so an edit that keeps code "M1" is not
            // reported as clashing with itself, while changing it to an existing "M2" adds the
            // error.
            if (machineToEdit.MachineCode != originalMachine.MachineCode
                && GetMachine(machineToEdit.MachineCode) != null)
            {
                brokenRules.Add(new ErrorInfo("MachineCode", "Ya existe una máquina con este código."));
            }

            if (brokenRules.Any())
            {
                throw new RulesException(brokenRules);
            }

            return true;
        }

        #endregion

        #region Compiled Queries

        /// <summary>
        /// Compiled once and shared by every instance of the service; each call passes in the
        /// caller's context.
        /// </summary>
        private static readonly Func<AccountingEntities, string, Machine>
            GetMachineByMachineCode =
                CompiledQuery.Compile<AccountingEntities, string, Machine>(
                    (context, machineCode) =>
                    context.Machines.Include("MachineDetails").Include("MachineType").FirstOrDefault(machine =>
                                                                                                machine.MachineCode ==
                                                                                                machineCode));

        private static readonly Func<AccountingEntities, int, Machine>
            GetMachineById =
                CompiledQuery.Compile<AccountingEntities, int, Machine>(
                    (context, id) =>
                    context.Machines.Include("MachineDetails").Include("MachineType").FirstOrDefault(machine =>
                                                                                                machine.Id ==
                                                                                                id));

        private static readonly Func<AccountingEntities, IQueryable<Machine>> GetAllMachines =
            CompiledQuery.Compile(
                (AccountingEntities context) =>
                context.Machines.Include("MachineDetails").Include("MachineType").Where(machine => machine.Status == DbStatus.Active).AsQueryable());

        #endregion

        #region IMachineService Members

        public IQueryable<Machine> GetMachines()
        {
            return GetAllMachines(_db);
        }

        public Machine GetMachine(int id)
        {
            return GetMachineById(_db, id);
        }

        public Machine GetMachine(string machineCode)
        {
            return GetMachineByMachineCode(_db, machineCode);
        }

        public bool AddMachine(Machine machineToAdd)
        {
            var result = false;

            if (Validate(machineToAdd) && VerifyCode(machineToAdd))
            {
                // Replaces the caller's type object with the one loaded in this context, matched
                // by Id, so the machine points at the existing type row; First throws if no type
                // has that Id.
                machineToAdd.MachineType = _db.MachineTypes.First(machineType =>
                                                                  machineType.Id == machineToAdd.MachineType.Id);

                machineToAdd.SetTrackingData();
                _db.AddToMachines(machineToAdd);
                // True when at least one row was written.
                result = _db.SaveChanges() > 0;
            }

            return result;
        }

        public bool UpdateMachine(Machine machineToEdit)
        {
            var result = false;

            if (Validate(machineToEdit))
            {
                // Loads the tracked copy that receives the edits; the id must name an existing
                // machine.
                var originalMachine = GetMachine(machineToEdit.Id);
                machineToEdit.SetTrackingData(originalMachine);
                // Keeps the stored status so an edit cannot change it; this must come before
                // ApplyPropertyChanges, which copies machineToEdit's scalar values onto the
                // tracked original.
                machineToEdit.Status = originalMachine.Status;
                if (VerifyCode(machineToEdit, originalMachine))
                {
                    _db.ApplyPropertyChanges(originalMachine.EntityKey.EntitySetName, machineToEdit);

                    // The type is a navigation property, not a scalar value, so it is not copied
                    // above and is set on the tracked original separately.
                    originalMachine.MachineType = _db.MachineTypes.First(machineType =>
                                                                         machineType.Id == machineToEdit.MachineType.Id);

                    result = _db.SaveChanges() > 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Soft delete: the row stays, GetMachines stops returning it, but GetMachine by id or code
        /// still finds it.
        /// </summary>
        public bool DeleteMachine(int id)
        {
            Machine originalEntity = GetMachine(id);
            // The object is tracked, so the Status change is already tracked before
            // ApplyPropertyChanges runs.
            originalEntity.Status = DbStatus.Deleted;

            originalEntity.SetTrackingData(originalEntity);
            _db.ApplyPropertyChanges(originalEntity.EntityKey.EntitySetName, originalEntity);
            return _db.SaveChanges() > 0;
        }

        #endregion
    }
}
