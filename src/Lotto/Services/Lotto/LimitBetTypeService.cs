/*
 * Keeps limit-bet-type profiles, each holding one detail row per bet type and lottery (or lottery
 * combination), stored through a single LottoEntities context. The lotto and bet-type services are
 * built on that same context, so entities they return can be attached to profiles and saved by one
 * SaveChanges call. Adding a profile checks it and its name, then creates its details. Updating
 * replaces all of a profile's details. Deleting is a soft delete that is refused while active
 * users, terminals, sport books or storing centers still use the profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using BrineRia.Core.Extensions;
using BrineRia.Core.Services.Lotto;
using BrineRia.Model;
using BrineRia.Model.Lotto;
using BrineRia.Model.Tracking;
using BrineRia.Services.Lotto;
using xVal.ServerSide;
using System.Data.Entity.Core.Objects;
using AutoMapper;


namespace BrineRia.Lotto.Services.Lotto
{
    public class LimitBetTypeService : ILimitBetTypeService
    {
        private readonly LottoEntities _db;
        private readonly ILottoService _lotteryService;
        private readonly IBetTypeService _betTypeService;

        /// <summary>
        /// The lotto service and the bet-type service receive this same context, so their bet types
        /// and lotteries are tracked by it and can be linked to new details without being attached
        /// again.
        /// </summary>
        public LimitBetTypeService()
        {
            _db = new LottoEntities();
            _lotteryService = new LottoService(_db);
            _betTypeService = new BetTypeService(_db);
        }


        /// <summary>
        /// The compiled query eager-loads every association that callers of GetLimitBetTypeProfile
        /// read, including each detail's BetType. First throws when no profile has the Id, and it
        /// does not filter out deleted profiles.
        /// </summary>
        private static readonly Func<LottoEntities, int, LimitBetTypeProfile>
           GetLimitBetTypeProfileById =
           CompiledQuery.Compile<LottoEntities, int, LimitBetTypeProfile>(
           (Context, Id) => Context.LimitBetTypeProfiles
               .Include("Users")
               .Include("Terminals")
               .Include("SportBooks")
               .Include("StoringCenters")
               .Include("Details.BetType")
               .First(Profile => Profile.Id.Equals(Id)));
        

        public LimitBetTypeProfile GetLimitBetTypeProfile(int Id)
        {
            return GetLimitBetTypeProfileById(_db, Id);
        }

        public IEnumerable<LimitBetTypeProfile> GetLimitBetTypeProfiles(int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, string SearchText, out int RecordsFound)
        {
            // Numeric search text also matches on Id: "42" finds profile 42 or any profile whose
            // name contains "42".
            int searchId;
            var wasInt = int.TryParse(SearchText, out searchId);
            // Entity SQL text with ObjectParameters keeps the search text out of the query string,
            // and profiles marked Deleted are always excluded.
            var query = _db.LimitBetTypeProfiles
                .Include("StoringCenters")
                .Where((wasInt ? "( it.Id = @SearchId or " : "( ") + 
                    "it.Profile like @SearchText ) and it.Status != @DeletedStatus", 
                    new ObjectParameter("SearchId", searchId),
                    new ObjectParameter("SearchText", "%" + SearchText + "%"), 
                    new ObjectParameter("DeletedStatus", (byte)ConfigurationStatus.Deleted));
            // The count is taken before paging, so it reports all matches, not only the returned
            // page.
            RecordsFound = query.Count();
            // The sort column is pasted into Entity SQL, so only identifier or dotted-path names
            // pass; anything else, including null, sorts by Id.
            var sortColumn = Regex.IsMatch(SortColumnName ?? string.Empty,
                @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)*$") ? SortColumnName : "Id";
            // Only "desc" in any casing gives a descending sort; every other value, null included,
            // gives ascending.
            var sortOrder = string.Equals(SortColumnOrder, "desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";
            // PageIndex is zero-based: PageIndex 2 with PageSize 10 skips 20 rows and returns up
            // to 10.
            return query.OrderBy("it." + sortColumn + " " + sortOrder)
                .Skip(PageIndex * PageSize).Take(PageSize)
                .ToList();
        }


        public void AddLimitBetTypeProfile(LimitBetTypeProfile LimitBetTypeProfileToAdd)
        {
            var Lotteries = _lotteryService.GetLotteries().ToList();

            // ValidateEntity either returns true or throws RulesException, so the rest of the
            // method runs only for a valid profile with an unused name.
            if (ValidateEntity(LimitBetTypeProfileToAdd))
            {

                foreach (BetType Type in _betTypeService.GetBetTypes().ToList())
                {
                  if (Type.Lottos > 1)                      //If the bet types are combinations  
                    {
                        // Only lotteries whose DigitsPerPrize equals the bet type's DigitNumbers
                        // can take part in a combination.
                        int[] LotteryIds = (from Lottery in Lotteries
                                            where Lottery.DigitsPerPrize == Type.DigitNumbers
                                            select Lottery.Id).ToArray();
                        var combinations = new Combinatorial.Combinations(LotteryIds,
                            (int)Type.Lottos);
                        while (combinations.MoveNext())
                        {
                            // Ids are sorted inside each combination, so a combination yielded as
                            // 5 and 1 is stored as "1 5".
                            int[] combinationArray = (from Element in ((Array)combinations.Current).Cast<int>()
                                                      orderby Element
                                                      select Element).ToArray();

                            var comb = new StringBuilder();
                            for (int i = 0; i < combinationArray.Length; i++)
                            {
                                if (i != 0)
                                    comb.Append(" ");
                                comb.Append(combinationArray.GetValue(i));
                            }
                            LimitBetTypeProfileDetail Detail =  new LimitBetTypeProfileDetail()
                            {
                                BetType = Type,
                                Profile = LimitBetTypeProfileToAdd,
                                Lottos = comb.ToString(),
                                Status = (byte)ConfigurationStatus.Active
                            };
                            Detail.SetTrackingData();

                            LimitBetTypeProfileToAdd.Details.Add(Detail);
                        }
                    }
                    else
                    {
                        // Single-lottery bet types get one detail per lottery, whatever its digit
                        // count, with the lottery Id passed to Replicate along with BetNumbers and
                        // a space separator.
                        foreach (Lottery Lottery in Lotteries)
                        {
                            LimitBetTypeProfileDetail Detail =  new LimitBetTypeProfileDetail()
                            {
                                BetType = Type, Profile = LimitBetTypeProfileToAdd,
                                Lottos = Lottery.Id.ToString().Replicate(Type.BetNumbers.Value,
                                " "),
                                Status = (byte)ConfigurationStatus.Active
                            };
                            Detail.SetTrackingData();
                            LimitBetTypeProfileToAdd.Details.Add(Detail);
                        }
                    }

                }
                LimitBetTypeProfileToAdd.Status = (byte)ConfigurationStatus.Active;
                LimitBetTypeProfileToAdd.SetTrackingData();
                // The details were added to the profile's collection, so adding the profile to the
                // context inserts them along with it.
                _db.AddToLimitBetTypeProfiles(LimitBetTypeProfileToAdd);
                _db.SaveChanges();
            }
        }

        public void UpdateProfileDetails(int LimitBetTypeProfileId,
                                         IEnumerable<LimitBetTypeProfileDetailDTO> Details)
        {
            // This query is not run here; each First below runs against it once per incoming
            // detail.
            IQueryable<BetType> BetTypes = _betTypeService.GetBetTypes();
            LimitBetTypeProfile Profile = GetLimitBetTypeProfile(LimitBetTypeProfileId);
            // A null detail list is treated as empty, so the call then removes every existing
            // detail.
            Details = Details ?? new List<LimitBetTypeProfileDetailDTO>();
            if (Profile == null)
            {
                throw new ArgumentException("invalid limit bet type profile Id");
            }
            // ToList copies the collection first, because DeleteObject removes each detail from
            // Profile.Details while the loop runs.
            foreach (var Detail in Profile.Details.ToList())
            {
                _db.DeleteObject(Detail);
            }
            foreach (var DetailDTO in Details)
            {
                LimitBetTypeProfileDetail Detail =
                    Mapper.Map<LimitBetTypeProfileDetailDTO, LimitBetTypeProfileDetail>(DetailDTO);
                // First throws if a DTO names a bet type Id that does not exist.
                Detail.BetType = BetTypes.First(BetType => BetType.Id.Equals(DetailDTO.BetTypeId));
                Detail.SetTrackingData();
                Detail.Status = (byte)ConfigurationStatus.Active;
                // An invalid detail throws RulesException before SaveChanges, so none of this
                // call's changes are saved by it.
                ValidateEntity(Detail);
                Profile.Details.Add(Detail);
            }
            _db.SaveChanges();
        }

        public bool DeleteLimitBetTypeProfile(int Id)
        {
            var Query = _db.LimitBetTypeProfiles
                .Include("Users")
                .Include("Terminals")
                .Include("SportBooks")
                .Include("StoringCenters");

            // First throws when the Id is missing or the profile is already deleted, so the method
            // returns false only when the profile is still in use.
            LimitBetTypeProfile Profile = Query.First(Candidate => Candidate.Id.Equals(Id) 
                && Candidate.Status != (byte) ConfigurationStatus.Deleted);

            if (Profile.Users.Where(User => User.Status != (byte) ConfigurationStatus.Deleted).Count() > 0
                || Profile.Terminals.Where(Terminal => Terminal.Status != (byte) ConfigurationStatus.Deleted).Count() > 0
                || Profile.SportBooks.Where(SportBook => SportBook.Status != (byte) ConfigurationStatus.Deleted).Count() > 0
                || Profile.StoringCenters.Where(StoringCenter => StoringCenter.Status != (byte) ConfigurationStatus.Deleted).Count() > 0)
            {
                return false;
            }
            // The row is kept and only marked Deleted, which is why the list query filters on
            // Status.
            Profile.Status = (byte)ConfigurationStatus.Deleted;
            Profile.SetTrackingData(Profile);
            // Clearing the associations after the usage check removes links only to entities that
            // are already deleted.
            Profile.Users.Clear();
            Profile.Terminals.Clear();
            Profile.SportBooks.Clear();
            Profile.StoringCenters.Clear();
            _db.SaveChanges();
            return true;
        }

        /// <summary>
        /// Field errors and the duplicate-name error are collected together, so one RulesException
        /// reports all of them.
        /// </summary>
        private bool ValidateEntity(LimitBetTypeProfile ProfileToValidate)
        {
            var errors = ProfileToValidate.GetErrors().ToList();
            if (ValidateExistence(ProfileToValidate))
            {
                errors.Add(new ErrorInfo("Profile", "Este nombre ya fue usado"));
            }
            if (errors.Any())
            {
                throw new RulesException(errors);
            }
            return true;
        }

        /// <summary>
        /// Details have no name check; only their own field errors are reported.
        /// </summary>
        private static bool ValidateEntity(LimitBetTypeProfileDetail ProfileToValidate)
        {
            var errors = ProfileToValidate.GetErrors().ToList();
            if (errors.Any())
            {
                throw new RulesException(errors);
            }
            return true;
        }

        private bool ValidateExistence(LimitBetTypeProfile ProfileToValidate)
        {
            // Names are compared across all profiles, deleted ones included, so a soft-deleted
            // profile's name still counts as used.
            return _db.LimitBetTypeProfiles.Any(Profile => Profile.Profile == ProfileToValidate.Profile);
        }
    }
}
