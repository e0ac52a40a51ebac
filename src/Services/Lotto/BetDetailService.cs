/*
 * Serves bet details from an Entity Framework context through three precompiled LINQ queries, each
 * of which eager-loads the parent bet and the bet type, and saves edits to an existing detail. The
 * reads and the update share the one context, either passed in or created by the default
 * constructor, so the update works on entities that context already tracks. Adding and deleting
 * throw NotSupportedException.
 */
using System;
using System.Linq;
using BrineRia.Core.Services.Lotto;
using BrineRia.Model;
using BrineRia.Model.Tracking;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;

namespace BrineRia.Services.Lotto
{
    public class BetDetailService : IBetDetailService
    {
        private readonly LottoEntities _db;

        #region Compiled Queries

        /// <summary>
        /// Compiled once and reused with any context. It includes the parent bet's whole set of
        /// details, so sibling details load too, and it returns null when no id matches.
        /// </summary>
        private static readonly Func<LottoEntities, int, BetDetail> GetBetDetailById =
            CompiledQuery.Compile<LottoEntities, int, BetDetail>(
                (context, id) =>
                context.BetDetails
                    .Include("Bet.BetDetails")
                    .Include("BetType")
                    .FirstOrDefault(p => p.Id == id));

        /// <summary>
        /// Filters on the parent bet's id, so an unknown bet id gives an empty sequence, not null.
        /// </summary>
        private static readonly Func<LottoEntities, int, IQueryable<BetDetail>> GetBetDetailsByBetId =
            CompiledQuery.Compile<LottoEntities, int, IQueryable<BetDetail>>(
                (context, betId) =>
                context.BetDetails
                    .Include("Bet")
                    .Include("BetType")
                    .Where(p => p.Bet.Id == betId)
                    .AsQueryable());

        /// <summary>
        /// Leaves out details whose Status is 0.
        /// </summary>
        private static readonly Func<LottoEntities, IQueryable<BetDetail>> GetAllBetDetails =
            CompiledQuery.Compile<LottoEntities, IQueryable<BetDetail>>(
                (context) =>
                context.BetDetails
                    .Include("Bet")
                    .Include("BetType")
                    .Where(p => p.Status != 0)
                    .AsQueryable());

        #endregion

        public BetDetailService()
            : this(new LottoEntities())
        {
            
        }
        
        public BetDetailService(LottoEntities _db)
        {
            this._db = _db;
        }
        
        public IQueryable<BetDetail> GetBetDetails()
        {
            return GetAllBetDetails(_db);
        }

        public IQueryable<BetDetail> GetBetDetails(int betId)
        {
            return GetBetDetailsByBetId(_db, betId);
        }

        public BetDetail GetBetDetail(int id)
        {
            return GetBetDetailById(_db, id);
        }

        public bool AddBetDetail(BetDetail betDetail)
        {
            throw new NotSupportedException();
        }

        public bool UpdateBet(BetDetail betDetailToUpdate)
        {
            // Loading the original first attaches it to _db, which ApplyPropertyChanges needs. A
            // missing id returns false without saving.
            var original = GetBetDetail(betDetailToUpdate.Id);
            if (original == null) return false;

            // Runs before the copy, so whatever it sets on betDetailToUpdate is carried onto the
            // original.
            betDetailToUpdate.SetTrackingData();                

            // Copies scalar values from the detached object onto the tracked original, found by
            // entity set name. Navigation properties are not copied, so the bet is handled next.
            _db.ApplyPropertyChanges(original.EntityKey.EntitySetName, betDetailToUpdate);

            // Re-points the relationship to the bet tracked by _db. First throws when no bet has
            // that id.
            original.Bet = _db.Bets.First(bet => bet.Id == betDetailToUpdate.Bet.Id);
            
            // True only when at least one row was written.
            return _db.SaveChanges() > 0;
        }

        public void DeleteBet(int id)
        {
            throw new NotSupportedException();
        }
    }
}
