/*
 * Reads and maintains records marking two bet types as incompatible, each holding a base and an
 * associated bet type, through one context owned by the service. Reads go through static compiled
 * queries that eager-load both bet types and return only records whose Status equals
 * ExistingStatus. New records get that status, while deletions remove rows outright. Changes are
 * staged on the shared context, so whichever SaveChanges runs next writes everything pending.
 */
namespace BrineRia.Services.Lotto
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Core.Objects;
    using System.Linq;

    using BrineRia.Core.Services.Lotto;
    using BrineRia.Model;
    using BrineRia.Model.Lotto.Extensions;
    using BrineRia.Model.Tracking;

    #endregion

    public class IncompatibleBetService : IIncompatibleBetService
    {
        #region Public Methods and Operators

        /// <summary>
        /// Returns a deferred query over every existing-status record, run against the shared
        /// context when enumerated.
        /// </summary>
        public IQueryable<IncompatibleBet> GetIncompatibleBetTypes()
        {
            return GetAllBetTypeIncompatibilities(_db);
        }

        /// <summary>
        /// The id is matched against the record's own Id, not a bet type id, and null is returned
        /// when no existing-status record has it.
        /// </summary>
        public IncompatibleBet GetIncompatibleBetType(int betTypeId)
        {
            return GetIncompatibleBetTypeById(_db, betTypeId);
        }

        /// <summary>
        /// A record matches when the bet type appears on either side, base or associated.
        /// </summary>
        public IQueryable<IncompatibleBet> GetIncompatibleBetTypes(int betTypeId)
        {
            return GetBetTypeIncompatibilitiesByBetType(_db, betTypeId);
        }

        /// <summary>
        ///     Dodaje inkompatybilnoœæ typu zak³adu.
        /// </summary>
        /// <param name="associatedBetTypeId">Typ zak³adu inkompatybilny.</param>
        /// <param name="baseBetTypeId">Typ zak³adu bazowy.</param>
        /// <returns>True, jeœli udana operacja, false w przeciwnym razie.</returns>
        public bool AddIncompatibleBetType(int associatedBetTypeId, int baseBetTypeId)
        {
            // First throws if either id has no bet type, so nothing is added to the context then.
            // The result is true when SaveChanges writes at least one entry.
            var incompatibility = new IncompatibleBet();
            incompatibility.SetTrackingData();
            incompatibility.AssociatedBetType =
                _db.BetTypes.First(betType => betType.Id == associatedBetTypeId);
            incompatibility.BaseBetType = _db.BetTypes.First(betType => betType.Id == baseBetTypeId);
            incompatibility.Status = ExistingStatus;

            _db.AddToIncompatibleBets(incompatibility);

            return _db.SaveChanges() > 0;
        }

        /// <summary>
        ///     Sprawdza, czy dany typ zak³adu ju¿ jest przypisany do innego typu zak³adu.
        /// </summary>
        /// <param name="baseBetTypeId">Typ zak³adu z którym chcemy sprawdziæ inkompatybilnoœæ.</param>
        /// <param name="associateBetTypeId">Typ zak³adu, którego inkompatybilnoœci sprawdzamy.</param>
        public bool VerifyIncompatibleBetType(int baseBetTypeId, int associateBetTypeId)
        {
            // Only the base-to-associated direction is matched: with base 3 and associated 4, a
            // record stored as base 4 and associated 3 gives false.
            return VerifyIncompatibleBet(_db, baseBetTypeId, associateBetTypeId) != null;
        }

        /// <summary>
        ///     Kasuje tak zwan¹ "inkompatybilnoœæ".
        /// </summary>
        /// <returns>True, jeœli udana operacja, false w przeciwnym razie.</returns>
        public bool DeleteIncompatibleBetType(int id)
        {
            // A missing or non-existing id yields null here, and nothing is deleted.
            IncompatibleBet incompatibleBet = GetIncompatibleBetType(id);
            if (incompatibleBet == null) return false;
            // The row is removed rather than given another status, and this save also writes any
            // other changes pending on the context.
            _db.DeleteObject(incompatibleBet);
            return _db.SaveChanges() > 0;
        }

        /// <summary>
        ///     Robi update na zak³adach posiadaj¹cych inkompatybilnoœci z przekazanym typem zak³adu.
        /// </summary>
        public bool UpdateBetCompatibilities(int betTypeId, List<int> incompatibleBetTypesIds)
        {
            // Materialized so the list can be scanned twice below while entities are added to and
            // deleted from the context.
            var currentBetCompatibilities = GetIncompatibleBetTypes(betTypeId).ToList();

            var currentCompatibilitiesIdsToRemove = new List<int>();

            // A record is kept only when IsRelatedTo holds for a passed id. For example, with
            // betTypeId 5 and passed ids {7, 8}, a record matching 7 stays and one matching
            // neither is queued for removal.
            foreach (IncompatibleBet CurrentCompatibility in currentBetCompatibilities)
            {
                bool Compatible = false;

                foreach (int i in incompatibleBetTypesIds.Where(C => CurrentCompatibility.IsRelatedTo(C)))
                {
                    Compatible = true;
                }
                if (!Compatible)
                {
                    currentCompatibilitiesIdsToRemove.Add(CurrentCompatibility.Id);
                }
            }

            // Each passed id without a related current record gets a new record with betTypeId as
            // associated and the passed id as base. In the example, if none matches 8, a record
            // with associated 5 and base 8 is staged.
            foreach (int PassedCompatibility in incompatibleBetTypesIds)
            {
                if (!currentBetCompatibilities.Where(F => F.IsRelatedTo(PassedCompatibility)).Any())
                {
                    var addedIncompatibility = new IncompatibleBet
                        {
                            AssociatedBetType =
                                _db.BetTypes.FirstOrDefault(type => type.Id == betTypeId),
                            BaseBetType =
                                _db.BetTypes.FirstOrDefault(type => type.Id == PassedCompatibility),
                            Status = ExistingStatus,
                        };
                    addedIncompatibility.SetTrackingData();
                    _db.AddToIncompatibleBets(addedIncompatibility);
                }
            }

            // The first of these deletes also saves the records staged above.
            foreach (int i in currentCompatibilitiesIdsToRemove)
            {
                DeleteIncompatibleBetType(i);
            }

            // Writes the additions when nothing was deleted. True is returned regardless of what
            // was saved.
            _db.SaveChanges();

            return true;
        }

        /// <summary>
        ///     Kasuje wszystkie incompatybilnoœci danego typu
        /// </summary>
        public bool DeleteIncompatibleBets(int id)
        {
            // Every existing-status record with the type on either side is removed with one save,
            // and true is returned even when none matched.
            foreach (IncompatibleBet i in GetIncompatibleBetTypes(id).ToList())
            {
                _db.DeleteObject(i);
            }
            _db.SaveChanges();
            return true;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Records holding any other status are invisible to every query here.
        /// </summary>
        private const byte ExistingStatus = 1;

        /// <summary>
        /// Static and taking the context as an argument, so each query's translation is shared by
        /// all service instances.
        /// </summary>
        private static readonly Func<LottoEntities, int, IncompatibleBet> GetIncompatibleBetTypeById =
            CompiledQuery.Compile(
                (LottoEntities context, int id) =>
                context.IncompatibleBets.Include("BaseBetType").Include("AssociatedBetType").FirstOrDefault(
                    bet => (bet.Id == id) && (bet.Status == ExistingStatus)));

        private static readonly Func<LottoEntities, int, int, IncompatibleBet> VerifyIncompatibleBet =
            CompiledQuery.Compile(
                (LottoEntities context, int baseBetTypeId, int associatedBetTypeId) =>
                context.IncompatibleBets.Include("BaseBetType").Include("AssociatedBetType").FirstOrDefault(
                    bet =>
                    (bet.AssociatedBetType.Id == associatedBetTypeId) &&
                    (bet.BaseBetType.Id == baseBetTypeId) && (bet.Status == ExistingStatus)));

        private static readonly Func<LottoEntities, int, IQueryable<IncompatibleBet>>
            GetBetTypeIncompatibilitiesByBetType = CompiledQuery.Compile(
                (LottoEntities context, int id) =>
                context.IncompatibleBets.Include("BaseBetType").Include("AssociatedBetType").Where(
                    bet =>
                    ((bet.BaseBetType.Id == id) || (bet.AssociatedBetType.Id == id)) &&
                    (bet.Status == ExistingStatus)).AsQueryable());

        private static readonly Func<LottoEntities, IQueryable<IncompatibleBet>>
            GetAllBetTypeIncompatibilities = CompiledQuery.Compile(
                (LottoEntities context) =>
                context.IncompatibleBets.Include("BaseBetType").Include("AssociatedBetType").Where(
                    bet => bet.Status == ExistingStatus).AsQueryable());

        /// <summary>
        /// One context per service instance, shared by all methods, so its change tracking carries
        /// staged work between them.
        /// </summary>
        private readonly LottoEntities _db = new LottoEntities();

        #endregion
    }
}
