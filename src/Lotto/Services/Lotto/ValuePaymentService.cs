/*
 * Manages value payment profiles and their per-lottery, per-bet-type detail rows. All work goes
 * through one LottoEntities context, which is shared with the lottery and bet type services.
 * Adding a profile generates its detail rows, and updating replaces all of them from DTOs.
 * Deleting is soft: it marks the status and clears the profile's links. Validation uses data
 * annotations and throws RulesException instead of returning false.
 */
using System;
using System.Linq;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Collections.Generic;
using System.Linq.Expressions;
using BrineRia.Model;
using BrineRia.Core.Services.Lotto;
using BrineRia.Services.Lotto;
using BrineRia.Model.Tracking;
using xVal.ServerSide;
using BrineRia.Model.Lotto;
using AutoMapper;

namespace BrineRia.Lotto.Services.Lotto
{
    public class ValuePaymentService : IValuePaymentService
    {
        private readonly LottoEntities _db;
        private readonly ILottoService _lotteryService;
        private readonly IBetTypeService _betTypeService;

        /// <summary>
        /// The compiled query is static, so it is built once and reused by every instance; it loads
        /// each detail with its lottery and bet type, and First throws when no profile has the Id.
        /// </summary>
        private static readonly Func<LottoEntities, int, ValuePaymentProfile> GetValuePaymentProfileById = CompiledQuery.Compile<LottoEntities, int, ValuePaymentProfile>((Context, Id) => Context.ValuePaymentProfiles.Include("Details.Lottery").Include("Details.BetType").First(Profile => Profile.Id.Equals(Id)));

        public ValuePaymentService()
        {
            _db = new LottoEntities();
            _lotteryService = new LottoService(_db);
            _betTypeService = new BetTypeService(_db);
        }

        public ValuePaymentProfile GetValuePaymentProfile(int Id)
        {
            return GetValuePaymentProfileById(_db, Id);
        }

        public IEnumerable<ValuePaymentProfile> GetValuePaymentProfiles
        (int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder,
         string SearchText, out int RecordsFound)
        {
            // When SearchText parses as an integer, a profile matches if its Id equals it or its
            // Profile text contains it; so "42" finds Id 42 and any profile with "42" in its name.
            // Otherwise only the text match applies.
            int Id = 0; // in case we're searching the ID

            bool IdPassed = int.TryParse(SearchText, out Id);

            string QueryPartBeforeWhere = IdPassed ? "( it.Id = @SearchId or " : "( "; // id is a numeric id, we need to allow search by id
            // This is an Entity SQL filter with bound parameters, and profiles in Deleted status
            // are always excluded.
            ObjectQuery<ValuePaymentProfile> ValuePaymentProfileQuery = _db.ValuePaymentProfiles.Include("StoringCenters")
                                              .Where(QueryPartBeforeWhere + "it.Profile like @SearchText ) and it.Status != @DeletedStatus"
                                              , new ObjectParameter("SearchId", Id)
                                              , new ObjectParameter("SearchText", "%" + SearchText + "%"), new ObjectParameter("DeletedStatus",(byte)ValuePaymentProfileStatus.Deleted));

            // RecordsFound counts every match before paging, so callers can size their pager.
            RecordsFound = ValuePaymentProfileQuery.Count();

            // Only column names made of letters, digits and underscores are put into the ORDER BY
            // text; anything else falls back to Id. Any order other than "desc" becomes "asc".
            string SafeSortColumn = !string.IsNullOrEmpty(SortColumnName) && SortColumnName.All(c => char.IsLetterOrDigit(c) || c == '_') ? SortColumnName : "Id";
            string SafeSortOrder = "desc".Equals(SortColumnOrder, StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";

            // PageIndex is zero-based: PageIndex 2 with PageSize 10 skips 20 rows and returns rows
            // 21 to 30.
            return ValuePaymentProfileQuery.OrderBy("it." + SafeSortColumn + " " + SafeSortOrder)
                                            .Skip((PageIndex * PageSize)).Take(PageSize).ToList();
        }

        public void AddValuePaymentProfile(ValuePaymentProfile ValuePaymentProfileToAdd)
        {
            List<Lottery> Lotteries = _lotteryService.GetLotteries().ToList();
            // ValidateEntity throws rather than returning false, so an invalid profile leaves
            // nothing added or saved.
            if (ValidateEntity(ValuePaymentProfileToAdd))
            {
                foreach (BetType BetType in _betTypeService.GetBetTypes().ToList())
                {
                    // A bet type spanning more than one lottery gets a single detail with no
                    // lottery, while the others get one detail per lottery. With 3 lotteries, two
                    // single-lottery bet types and one multi-lottery type produce 2×3+1 = 7
                    // details.
                    if (BetType.Lottos > 1)
                    {
                        ValuePaymentProfileDetail Detail = new ValuePaymentProfileDetail { BetType = BetType
                            , ValuePaymentProfile = ValuePaymentProfileToAdd };
                        Detail.SetTrackingData();
                        ValuePaymentProfileToAdd.Details.Add(Detail);
                    }
                    else
                    {
                        foreach (Lottery Lottery in Lotteries)
                        {
                            ValuePaymentProfileDetail Detail = new ValuePaymentProfileDetail
                            {
                                BetType = BetType
                                , ValuePaymentProfile = ValuePaymentProfileToAdd, Lottery= Lottery
                            };
                            Detail.SetTrackingData();
                            ValuePaymentProfileToAdd.Details.Add(Detail);
                        }
                    }
                }

                // New profiles always start Active, and the profile and its generated details are
                // saved in one SaveChanges call.
                ValuePaymentProfileToAdd.Status = (byte)ValuePaymentProfileStatus.Active;
                ValuePaymentProfileToAdd.SetTrackingData();
                _db.AddToValuePaymentProfiles(ValuePaymentProfileToAdd);
                _db.SaveChanges();
            }
        }

        public void UpdateProfileDetails(int ValuePaymentProfileId, IEnumerable<ValuePaymentProfileDetailDTO> Details)
        {
            IQueryable<Lottery> _Lotteries = _lotteryService.GetLotteries();
            IQueryable<BetType> _BetTypes = _betTypeService.GetBetTypes();
            ValuePaymentProfile valuePaymentProfile = GetValuePaymentProfile(ValuePaymentProfileId);
            // A null Details is treated as empty, which deletes all existing details and adds
            // none.
            Details = Details ?? new List<ValuePaymentProfileDetailDTO>();

            if (valuePaymentProfile == null)
            {
                throw new ArgumentException("invalid value payment profile Id");
            }

            //delete previous details.
            foreach (var Detail in valuePaymentProfile.Details.ToList())
            {   
                _db.DeleteObject(Detail);
            }

            foreach (var DetailDTO in Details)
            {
                ValuePaymentProfileDetail NewDetail = Mapper.Map<ValuePaymentProfileDetailDTO, ValuePaymentProfileDetail>(DetailDTO);
                if (DetailDTO.LotteryId.HasValue)
                {
                    // First throws if a DTO names a lottery or bet type id that does not exist.
                    NewDetail.Lottery = _Lotteries.First(Lottery => Lottery.Id.Equals(DetailDTO.LotteryId.Value));
                }
                NewDetail.BetType = _BetTypes.First(BetType => BetType.Id.Equals(DetailDTO.BetTypeId));
                NewDetail.SetTrackingData();
                // An invalid detail throws before SaveChanges, so nothing from this call is saved.
                ValidateEntity(NewDetail);
                valuePaymentProfile.Details.Add(NewDetail);
            }

            // The deletions and additions are committed together in this single save.
            _db.SaveChanges();
        }

        public bool DeleteValuePaymentProfile(int Id)
        {
            // First throws when the profile does not exist or is already Deleted.
            ValuePaymentProfile ProfileToDelete = _db.ValuePaymentProfiles.Include("StoringCenters").First(Profile => Profile.Id.Equals(Id) && Profile.Status != (byte)ValuePaymentProfileStatus.Deleted);

            // Deletion is refused with false while any linked storing center is not Inactive.
            if (ProfileToDelete.StoringCenters.Where(StoringCenter => StoringCenter.Status != (byte)StoringCenterStatus.Inactive).Count() > 0)
            {
                return false; //the profile cannot be deleted
            }

            // This is a soft delete: the row stays with Deleted status, and its user, terminal,
            // sport book and storing center links are cleared in the same save.
            ProfileToDelete.Status = (byte)ValuePaymentProfileStatus.Deleted;
            ProfileToDelete.SetTrackingData(ProfileToDelete);
            ProfileToDelete.Users.Clear();
            ProfileToDelete.Terminals.Clear();
            ProfileToDelete.SportBooks.Clear();
            ProfileToDelete.StoringCenters.Clear();
            _db.SaveChanges();
            return true;
        }

        
        #region "Private Methods"

        /// <summary>
        /// The method returns true or throws RulesException carrying every data annotation error
        /// found on the entity.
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
