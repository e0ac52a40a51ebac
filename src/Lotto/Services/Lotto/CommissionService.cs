/*
 * Manages commission profiles through an Entity Framework context. It loads one profile with its
 * details, pages, searches and sorts the profile list, creates profiles with generated detail
 * rows, replaces a profile's details from DTOs, and soft-deletes profiles. The constructor takes
 * the context and the lottery and bet type services from the service locator, and every write goes
 * through that one context and its SaveChanges. Validation uses data annotations and throws
 * RulesException instead of returning false.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using CommonServiceLocator;
using BrineRia.Core.Services.Lotto;
using BrineRia.Model;
using BrineRia.Model.Lotto;
using BrineRia.Model.Tracking;
using xVal.ServerSide;

#endregion

namespace BrineRia.Lotto.Services.Lotto
{
    public class CommissionService : ICommissionService
    {
        #region Private Members

        private readonly LottoEntities _db;
        private readonly ILottoService _lotteryService;
        private readonly IBetTypeService _betTypeService;

        /// <summary>
        /// Compiled once and shared by all instances; it eagerly loads Details with each detail's
        /// Lottery and BetType, and First throws when no profile has the Id.
        /// </summary>
        private static readonly
            Func<LottoEntities, int, CommissionProfile>
            GetCommissionProfileById =
                CompiledQuery.Compile<LottoEntities, int, CommissionProfile>(
                    (Context, Id) => Context.CommissionProfiles
                        .Include("Details.Lottery")
                        .Include("Details.BetType")
                        .First(Profile => Profile.Id.Equals(Id)));

        #endregion

        #region Constructor

        public CommissionService()
        {
            _db = ServiceLocator.Current.GetInstance<LottoEntities>();
            _lotteryService = ServiceLocator.Current.GetInstance<ILottoService>();
            _betTypeService = ServiceLocator.Current.GetInstance<IBetTypeService>();
        }

        #endregion

        #region ICommissionService Members

        public CommissionProfile GetCommissionProfile(int Id)
        {
            return GetCommissionProfileById.Invoke(_db, Id);
        }

        public IEnumerable<CommissionProfile> GetCommissionProfiles(int PageIndex,
                                                                    int PageSize,
                                                                    string SortColumnName,
                                                                    string SortColumnOrder,
                                                                    string SearchText,
                                                                    out int RecordsFound)
        {
            int SearchId;
            // When the text parses as a number, the Id test is added beside the name match, so
            // "42" finds profile 42 and any profile whose name contains "42"; otherwise SearchId
            // stays 0 and is passed but unused.
            bool CanSearchById = int.TryParse(SearchText, out SearchId);

            // Entity SQL over the profiles, with the search text wrapped in % for a contains match
            // and deleted profiles always excluded.
            ObjectQuery<CommissionProfile> CommissionProfilesQuery
                = _db.CommissionProfiles.Include("StoringCenters")
                    .Where((CanSearchById ? "( it.Id = @SearchId or " : "( ") + "it.Profile like @SearchText ) and it.Status != @DeletedStatus",
                           new ObjectParameter("SearchId", SearchId),
                           new ObjectParameter("SearchText", "%" + SearchText + "%"),
                           new ObjectParameter("DeletedStatus", ActiveStatus.Deleted));

            // Counted before paging, so RecordsFound is the total number of matches, not the page
            // size.
            RecordsFound = CommissionProfilesQuery.Count();

            // The column name is concatenated into Entity SQL, so anything empty or holding
            // characters other than letters, digits and underscore falls back to sorting by Id.
            if (string.IsNullOrEmpty(SortColumnName) ||
                !SortColumnName.All(Character => char.IsLetterOrDigit(Character) || Character == '_'))
            {
                SortColumnName = "Id";
            }

            // Only "desc", trimmed and in any case, sorts descending; null or any other value
            // sorts ascending.
            string SortDirection = "desc".Equals((SortColumnOrder ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase)
                                       ? "desc"
                                       : "asc";

            // PageIndex is zero-based: index 2 with size 10 skips 20 rows and takes 10; ToList
            // runs the query here.
            return
                CommissionProfilesQuery.OrderBy("it." + SortColumnName + " " + SortDirection)
                    .Skip(PageIndex * PageSize).Take(PageSize).ToList();
        }

        public void AddCommissionProfile(CommissionProfile CommisionProfileToAdd)
        {
            List<Lottery> Lotteries = _lotteryService.GetLotteries().ToList();

            // ValidateEntity throws on errors, so this branch is only skipped by an exception.
            if (ValidateEntity(CommisionProfileToAdd))
            {
                foreach (BetType BetType in _betTypeService.GetBetTypes().ToList())
                {
                    // A bet type spanning several lotteries gets one detail with no lottery; any
                    // other type gets one detail per lottery. For example, 3 lotteries and bet
                    // types with Lottos 1 and 2 give 3 + 1 = 4 details.
                    if (BetType.Lottos > 1)
                    {
                        CommissionProfileDetail Detail = new CommissionProfileDetail
                                                             {
                                                                 BetType = BetType,
                                                                 CommissionProfile = CommisionProfileToAdd
                                                             };
                        Detail.SetTrackingData();
                        CommisionProfileToAdd.Details.Add(Detail);
                    }
                    else
                    {
                        foreach (Lottery Lottery in Lotteries)
                        {
                            CommissionProfileDetail Detail = new CommissionProfileDetail
                                                                 {
                                                                     BetType = BetType,
                                                                     CommissionProfile = CommisionProfileToAdd,
                                                                     Lottery = Lottery
                                                                 };
                            Detail.SetTrackingData();
                            CommisionProfileToAdd.Details.Add(Detail);
                        }
                    }
                }

                // The profile is marked Active and tracked, then added together with its details
                // in one save.
                CommisionProfileToAdd.Status = ActiveStatus.Active;
                CommisionProfileToAdd.SetTrackingData();
                _db.AddToCommissionProfiles(CommisionProfileToAdd);
                _db.SaveChanges();
            }
        }

        /// <summary>
        /// Replaces the profile's whole detail set with the given DTOs in a single save.
        /// </summary>
        public void UpdateProfileDetails(int CommissionProfileId,
                                         IEnumerable<LotteryCommissionDetailDTO> Details)
        {
            IQueryable<Lottery> Lotteries = _lotteryService.GetLotteries();
            IQueryable<BetType> BetTypes = _betTypeService.GetBetTypes();

            CommissionProfile CommissionProfile = GetCommissionProfile(CommissionProfileId);

            // A null list is treated as empty, which leaves the profile with no details.
            Details = Details ?? new List<LotteryCommissionDetailDTO>();

            if (CommissionProfile == null)
            {
                throw new ArgumentException("invalid commission profile Id");
            }

            // Copied with ToList because deleting objects changes the collection being enumerated.
            foreach (CommissionProfileDetail Detail in CommissionProfile.Details.ToList())
            {
                _db.DeleteObject(Detail);
            }

            foreach (LotteryCommissionDetailDTO DetailDTO in Details)
            {
                // AutoMapper copies the DTO fields, and the references are then resolved from the
                // services; First throws for an unknown LotteryId or BetTypeId, and a null
                // LotteryId leaves Lottery unset.
                CommissionProfileDetail Detail = Mapper.Map<LotteryCommissionDetailDTO, CommissionProfileDetail>(DetailDTO);

                if (DetailDTO.LotteryId.HasValue)
                {
                    Detail.Lottery = Lotteries.First(Lottery => Lottery.Id.Equals(DetailDTO.LotteryId.Value));
                }

                Detail.BetType = BetTypes.First(BetType => BetType.Id.Equals(DetailDTO.BetTypeId));
                Detail.SetTrackingData();
                // Throws RulesException before anything is saved if the detail fails validation.
                ValidateEntity(Detail);

                CommissionProfile.Details.Add(Detail);
            }

            // Commits the deletions and the new details together.
            _db.SaveChanges();
        }

        /// <summary>
        /// Soft delete profile record.
        /// A profile with active storing centers can not be deleted.
        /// </summary>
        /// <param name="Id">Id of the profile.</param>
        /// <returns>If the profile was deleted.</returns>
        public bool DeleteCommissionProfile(int Id)
        {
            // First throws when the Id does not exist or the profile is already deleted.
            CommissionProfile CommissionProfileToBeDeleted =
                _db.CommissionProfiles
                    .Include("StoringCenters")
                    .First(
                        Profile =>
                        Profile.Id.Equals(Id) &&
                        Profile.Status != ActiveStatus.Deleted);

            // Any storing center not marked Deleted blocks the deletion, and nothing is changed.
            if (CommissionProfileToBeDeleted.StoringCenters.Where(
                StoringCenter => StoringCenter.Status != ActiveStatus.Deleted).Count() > 0)
            {
                return false;
            }

            // Soft delete: the row stays in the database and only its status changes.
            CommissionProfileToBeDeleted.Status = ActiveStatus.Deleted;

            CommissionProfileToBeDeleted.SetTrackingData(CommissionProfileToBeDeleted);

            // Clears the links to users, terminals, sport books and the remaining storing centers
            // so that the deleted profile keeps no associations.
            CommissionProfileToBeDeleted.Users.Clear();
            CommissionProfileToBeDeleted.Terminals.Clear();
            CommissionProfileToBeDeleted.SportBooks.Clear();
            CommissionProfileToBeDeleted.StoringCenters.Clear();

            _db.SaveChanges();

            return true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns true or throws RulesException with every data annotation error, so it never
        /// returns false.
        /// </summary>
        private static bool ValidateEntity(Object Entity)
        {
            List<ErrorInfo> Errors = DataAnnotationsValidation.GetErrors(Entity).ToList();

            if (Errors.Any())
            {
                throw new RulesException(Errors);
            }

            return true;
        }

        #endregion
    }
}
