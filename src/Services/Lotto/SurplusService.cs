using System;
using System.Linq;
using System.Linq.Expressions;
using BrineRia.Core.Services.Lotto;
using BrineRia.Model;
using System.Data.Entity.Core.Objects;
using BrineRia.Model.Tracking;
using xVal.ServerSide;

namespace BrineRia.Services.Lotto
{
    /// <summary>
    /// Supplies the ability to query <see cref="Surplus"/> objects from the lotto service database.
    /// </summary>
    public class SurplusService : ISurplusService
    {
        /// <summary>
        /// Each instance holds its own context, so entities fetched here are tracked by this
        /// context and changes to them are saved through it.
        /// </summary>
        private readonly LottoEntities _db = new LottoEntities();

        #region Queries

        private static readonly Func<LottoEntities, int, Surplus> GetSurplusById =
            CompiledQuery.Compile((LottoEntities context, int id) => context.Surpluses.FirstOrDefault(p => p.Id == id));

        /// <summary>
        /// Only surpluses with Status 1 are listed; DeleteSurplus sets Status to 0, so deleted
        /// surpluses drop out of this query but remain in the table.
        /// </summary>
        private static readonly Func<LottoEntities, IQueryable<Surplus>> GetAllSurpluses =
                CompiledQuery.Compile((LottoEntities context) =>
                                    context.Surpluses.Where(surplus => surplus.Status == 1).AsQueryable());

        #endregion

        #region ISurplusService Members

        /// <summary>
        /// Gets a <see cref="System.Linq.IQueryable{Surplus}"/> of a selection of the <see cref="Surplus">surpluses</see> 
        /// currently in the database.
        /// </summary>
        /// <returns>A <see cref="IQueryable{Surplus}"/> containing a selection of 
        /// the <see cref="Surplus">surpluses</see> currently in the database.</returns>
        public IQueryable<Surplus> GetSurpluses()
        {
            return GetAllSurpluses(_db);
        }

        /// <summary>
        /// Gets the <see cref="Surplus"/> object with the given Id.
        /// </summary>
        public Surplus GetSurplus(int id)
        {
            return GetSurplusById(_db, id);
        }

        /// <summary>
        /// Adds the given <see cref="Surplus"/> to the database.
        /// </summary>
        public bool AddSurplus(Surplus surplusToAdd)
        {
            var result = false;
            // Tracking data is stamped before validation, so the rules see the stamped values.
            surplusToAdd.SetTrackingData();
            // Validate either returns true or throws a RulesException, so a record that breaks the
            // rules is never added and false means SaveChanges saved nothing.
            if (Validate(surplusToAdd))
            {
                _db.AddToSurpluses(surplusToAdd);
                result = _db.SaveChanges() > 0;
            }
            return result;
        }

        /// <summary>
        /// Updates the <see cref="Surplus"/> belonging to the given id to the values given.
        /// </summary>
        public bool UpdateSurplus(Surplus surplusToEdit)
        {
            var result = false;
            if (Validate(surplusToEdit))
            {
                var entity = GetSurplus(surplusToEdit.Id);
                surplusToEdit.SetTrackingData(entity);
                // ApplyPropertyChanges copies the detached object's values onto the entity fetched
                // above, so an Id with no stored surplus makes entity null and this line throws.
                _db.ApplyPropertyChanges(entity.EntityKey.EntitySetName, surplusToEdit);
                result = _db.SaveChanges() > 0;
            }
            return result;
        }

        /// <summary>
        /// Marks the <see cref="Surplus"/> with the given id as deleted.
        /// </summary>
        public bool DeleteSurplus(int id)
        {
            var originalSurplus = GetSurplus(id);
            if (originalSurplus == null) return false;
            // Status and tracking data are written to the tracked entity directly; the
            // ApplyPropertyChanges call copies the entity onto itself.
            originalSurplus.Status = 0;
            originalSurplus.SetTrackingData(originalSurplus);
            _db.ApplyPropertyChanges(originalSurplus.EntityKey.EntitySetName, originalSurplus);
            return _db.SaveChanges() > 0;
        }

        #endregion

        #region Private Implimentation

        private static bool Validate(Surplus surplusToValidate)
        {
            var errors = surplusToValidate.GetErrors().ToList();
            if (errors.Any())
            {
                throw new RulesException(errors);
            }
            return true;
        }

        #endregion
    }
}
