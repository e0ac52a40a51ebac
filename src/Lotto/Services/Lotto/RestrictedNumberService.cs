/*
 * Stores and checks restricted numbers, each a number string tied to a bet type, a date range,
 * space-separated lottery ids and links to storing centers, sport books and terminals. Reads use
 * compiled queries over one context that this instance creates and keeps for its lifetime, so
 * objects loaded by one call stay tracked for later ones. Add and update parse the association
 * strings, adjust LottoId for single-lottery bet types, run Validate and then save. Validate
 * throws RulesException with every error it collected instead of returning false. Delete keeps the
 * row but sets Status to 0 and removes its associations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity.SqlServer;
using BrineRia.Core.Services.Lotto;
using BrineRia.Model;
using BrineRia.Model.Tracking;
using BrineRia.Model.Lotto.Extensions;
using BrineRia.Core.Extensions;
using xVal.ServerSide;
using System.Data.Entity.Core.Objects;
namespace BrineRia.Lotto.Services.Lotto
{
    public class RestrictedNumberService : IRestrictedNumberService
    {
        #region Constructors
        /// <summary>
        /// Each instance builds its own context and lottery service, so nothing here is shared
        /// between service instances.
        /// </summary>
        public RestrictedNumberService()
        {
            _db = new LottoEntities();
            _lotteryService = new BrineRia.Services.Lotto.LottoService();
        }
        #endregion
        #region Private Properties
        private readonly LottoEntities _db;
        private readonly ILottoService _lotteryService;
        #endregion
        #region Compliled Queries
        /// <summary>
        /// Loads one number with its bet type and the storing center, sport book and terminal of
        /// each association, or null if the Id is absent; it does not filter on Status, so
        /// soft-deleted rows are returned too.
        /// </summary>
        private static readonly Func<LottoEntities, int, RestrictedNumber> GetRestrictedNumberById =
           CompiledQuery.Compile(
               (LottoEntities Context, int Id) => (
                   from p in Context.RestrictedNumbers
                       .Include("Entities.StoringCenter")
                       .Include("Entities.SportBook")
                       .Include("Entities.Terminal")
                       .Include("BetType")
                   where p.Id == Id
                   select p).FirstOrDefault()
           );
        /// <summary>
        /// Only rows with Status other than 0 are listed, which hides numbers removed by
        /// DeleteRestrictedNumber.
        /// </summary>
        private static readonly Func<LottoEntities, IQueryable<RestrictedNumber>> GetAllRestrictedNumbers =
            CompiledQuery.Compile(
                (LottoEntities Context) => (
                    from p in Context.RestrictedNumbers.Include("BetType")
                    where p.Status != 0
                    select p
                    )
            );
        /// <summary>
        /// Matches exact start and end dates rather than overlapping ranges, so a number with a
        /// shifted range is not found here.
        /// </summary>
        private static readonly Func<LottoEntities, DateTime, DateTime, int, IQueryable<RestrictedNumber>> StrictGetRestrictedNumberByDateAndBetType =
            CompiledQuery.Compile(
                (LottoEntities Context, DateTime StartDate, DateTime EndDate, int BetTypeId) => (
                    from Number in Context.RestrictedNumbers.Include("BetType")
                    where
                        Number.Status != 0 &&
                        Number.BetType.Id == BetTypeId &&
                        Number.Date == StartDate &&
                        Number.FinalDate == EndDate
                    select Number
                    )
            );
        #endregion
        #region Read
        public IQueryable<RestrictedNumber> GetRestrictedNumbers()
        {
            return GetAllRestrictedNumbers(_db);
        }
        public RestrictedNumber GetRestrictedNumber(int Id)
        {
            return GetRestrictedNumberById(_db, Id);
        }
        #endregion
        #region Create
        /// <summary>
        /// Each association string is "storingCenterId,sportBookId,terminalId", where 0 means no
        /// link; "3,0,7" links storing center 3 and terminal 7 only. A null array counts as empty.
        /// A string with fewer than three parts throws IndexOutOfRangeException and a non-numeric
        /// part throws FormatException.
        /// </summary>
        public bool AddRestrictedNumber(RestrictedNumber RestrictedNumberToAdd, string[] EntityAssociations)
        {
            bool DidSucceed = false;
            List<RestrictedNumberEntity> Entities = new List<RestrictedNumberEntity>();
            foreach (string Association in EntityAssociations ?? new List<string>().ToArray())
            {
                string[] Ids = Association.Split(',');
                int StoringCenterId = Convert.ToInt32(Ids[0]);
                int SportBookId = Convert.ToInt32(Ids[1]);
                int TerminalId = Convert.ToInt32(Ids[2]);
                // An id that is not found also leaves its link null, because FirstOrDefault
                // returns null.
                RestrictedNumberEntity NumberEntity = new RestrictedNumberEntity()
                {
                    Status = 1,
                    StoringCenter = StoringCenterId == 0 ? null : _db.StoringCenterSet.FirstOrDefault(StoringCenter => StoringCenter.Id == StoringCenterId),
                    SportBook = SportBookId == 0 ? null : _db.SportBookSet.FirstOrDefault(SportBook => SportBook.Id == SportBookId),
                    Terminal = TerminalId == 0 ? null : _db.TerminalSet.FirstOrDefault(Terminal => Terminal.Id == TerminalId)
                };
                NumberEntity.SetTrackingData();
                Entities.Add(NumberEntity);
            }
            // The posted bet type is replaced by the tracked one from the database, and First
            // throws if the Id does not exist.
            RestrictedNumberToAdd.BetType = _db.BetTypes.First(BetType => BetType.Id == RestrictedNumberToAdd.BetType.Id);
            RestrictedNumberToAdd.SortLottoId();
            // Validate splits LottoId on spaces and counts distinct ids, so when the result
            // repeats one id, it still counts as one lottery.
            if (RestrictedNumberToAdd.BetType.Lottos == 1)
            {
                RestrictedNumberToAdd.LottoId = RestrictedNumberToAdd.LottoId.Replicate(RestrictedNumberToAdd.BetType.BetNumbers.Value, " ");
            }
            // Validate either returns true or throws, so this method returns false only when
            // SaveChanges writes no rows.
            if (Validate(RestrictedNumberToAdd))
            {
                // Associations are attached only after validation passes, so a rejected number
                // adds none of them to the context.
                foreach (RestrictedNumberEntity Entity in Entities)
                {
                    RestrictedNumberToAdd.Entities.Add(Entity);
                }
                // Status 1 marks the number active, which both the list query and the duplicate
                // check require.
                RestrictedNumberToAdd.Status = 1;
                RestrictedNumberToAdd.SetTrackingData();
                _db.AddToRestrictedNumbers(RestrictedNumberToAdd);
                DidSucceed = _db.SaveChanges() > 0;
            }
            return DidSucceed;
        }
        #endregion
        #region Update
        /// <summary>
        /// Association strings are parsed exactly as in AddRestrictedNumber.
        /// </summary>
        public bool UpdateRestrictedNumber(RestrictedNumber RestrictedNumberToEdit, string[] EntityAssociations)
        {
            bool DidSucceed = false;
            List<RestrictedNumberEntity> Entities = new List<RestrictedNumberEntity>();
            foreach (string Association in EntityAssociations ?? new List<string>().ToArray())
            {
                string[] Ids = Association.Split(',');
                int StoringCenterId = Convert.ToInt32(Ids[0]);
                int SportBookId = Convert.ToInt32(Ids[1]);
                int TerminalId = Convert.ToInt32(Ids[2]);
                RestrictedNumberEntity NumberEntity = new RestrictedNumberEntity()
                {
                    Status = 1,
                    StoringCenter = StoringCenterId == 0 ? null : _db.StoringCenterSet.FirstOrDefault(StoringCenter => StoringCenter.Id == StoringCenterId),
                    SportBook = SportBookId == 0 ? null : _db.SportBookSet.FirstOrDefault(SportBook => SportBook.Id == SportBookId),
                    Terminal = TerminalId == 0 ? null : _db.TerminalSet.FirstOrDefault(Terminal => Terminal.Id == TerminalId)
                };
                NumberEntity.SetTrackingData();
                Entities.Add(NumberEntity);
            }
            // Loads the stored row that the posted values are copied onto; the posted object
            // itself is never attached.
            RestrictedNumber FoundRestrictedNumber = GetRestrictedNumber(RestrictedNumberToEdit.Id);
            RestrictedNumberToEdit.SortLottoId();
            // The bet type is read from the database, as in Add, since the posted one may carry
            // only its Id.
            var FoundBetType = _db.BetTypes.First(BetType => BetType.Id == RestrictedNumberToEdit.BetType.Id);
            if (FoundBetType.Lottos == 1)
            {
                RestrictedNumberToEdit.LottoId = RestrictedNumberToEdit.LottoId.Replicate(FoundBetType.BetNumbers.Value, " ");
            }
            if (Validate(RestrictedNumberToEdit))
            {
                // Tracking data is set from the stored row before its values are overwritten.
                RestrictedNumberToEdit.SetTrackingData(FoundRestrictedNumber);
                // ApplyPropertyChanges copies only scalar values onto the tracked row, so the bet
                // type and the associations are set on it separately below.
                _db.ApplyPropertyChanges(FoundRestrictedNumber.EntityKey.EntitySetName, RestrictedNumberToEdit);
                FoundRestrictedNumber.BetType = FoundBetType;
                // ToList takes a snapshot, since DeleteObject changes the collection while it is
                // being walked.
                foreach (RestrictedNumberEntity Current in FoundRestrictedNumber.Entities.ToList())
                {
                    _db.DeleteObject(Current);
                }
                // Associations are replaced as a whole: every old one is deleted and the newly
                // parsed ones are added.
                FoundRestrictedNumber.Entities.Clear();
                foreach (RestrictedNumberEntity Entity in Entities)
                {
                    FoundRestrictedNumber.Entities.Add(Entity);
                }
                DidSucceed = _db.SaveChanges() > 0;
            }
            return DidSucceed;
        }
        #endregion
        #region Delete
        /// <summary>
        /// Soft delete: the row stays with Status 0 while its associations are deleted outright.
        /// </summary>
        public bool DeleteRestrictedNumber(int Id)
        {
            var ToDelete = GetRestrictedNumber(Id);
            ToDelete.SetTrackingData(ToDelete);
            ToDelete.Status = 0;
            foreach (RestrictedNumberEntity Entity in ToDelete.Entities.ToList())
            {
                _db.DeleteObject(Entity);
            }
            _db.ApplyPropertyChanges(ToDelete.EntityKey.EntitySetName, ToDelete);
            return _db.SaveChanges() > 0;
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Collects every error before throwing, so the caller sees all of them at once; the bet
        /// type is looked up again by Id because callers may pass one that holds only its Id.
        /// </summary>
        private bool Validate(RestrictedNumber RestrictedNumberToValidate)
        {
            var Errors = DataAnnotationsValidation.GetErrors(RestrictedNumberToValidate).ToList();
            if (EntityAlreadyExists(RestrictedNumberToValidate))
            {
                Errors.Add(new ErrorInfo("Numbers", "Este numero restringido ya existe"));
            }
            if (RestrictedNumberToValidate.Date > RestrictedNumberToValidate.FinalDate)
            {
                Errors.Add(new ErrorInfo("FinalDate", "La fecha final debe ser mayor a la fecha inicial."));
            }
            var FoundBetType = _db.BetTypes.First(BetType => BetType.Id == RestrictedNumberToValidate.BetType.Id);
            // Numbers must have BetNumbers × DigitNumbers characters; 3 numbers of 2 digits need
            // 6. If either value is null, the product is null, the comparison is true and the
            // error is added.
            if (RestrictedNumberToValidate.Numbers.Length != (FoundBetType.BetNumbers * FoundBetType.DigitNumbers))
            {
                Errors.Add(new ErrorInfo("Numbers", string.Format("Debe ingresar {0} numeros de {1} digitos", FoundBetType.BetNumbers, FoundBetType.DigitNumbers)));
            }
            if (string.IsNullOrEmpty(RestrictedNumberToValidate.LottoId))
            {
                Errors.Add(new ErrorInfo("LottoId", string.Format("Debes ingresar {0} loterias.", FoundBetType.Lottos)));
            }
            else
            {
                // Distinct makes a repeated id count once; with Lottos 1, "5 5 5" gives one id and
                // passes the count check.
                var LotteriesIds = RestrictedNumberToValidate.LottoId.Split(' ').Distinct();
                var Lotteries = _lotteryService.GetLotteries().ToList();
                if (LotteriesIds.Count() != FoundBetType.Lottos)
                {
                    Errors.Add(new ErrorInfo("LottoId", string.Format("Debes ingresar {0} loterias.", FoundBetType.Lottos)));
                }
                // Ids are compared as strings to Lottery.Id; ids that match no lottery are ignored
                // by this check and only affect the count above.
                if (Lotteries.Where(Lottery => LotteriesIds.Any(LotteryId => LotteryId == Lottery.Id.ToString()))
                             .ToList()
                             .Any(Lottery => Lottery.DigitsPerPrize != FoundBetType.DigitNumbers))
                {
                    Errors.Add(new ErrorInfo("LottoId", string.Format("Solamente loterias con premios de {0} digitos pueden usarse con {1}", FoundBetType.DigitNumbers, FoundBetType.Name)));
                }
            }
            if (Errors.Any())
            {
                throw new RulesException(Errors);
            }
            return true;
        }
        /// <summary>
        /// A duplicate is an active row with the same bet type, the exact same dates, the same
        /// Numbers and the same LottoId; its own Id is left out, so an update that keeps these
        /// values is not rejected.
        /// </summary>
        private bool EntityAlreadyExists(RestrictedNumber RestrictedNumberToValidate)
        {
            return StrictGetRestrictedNumberByDateAndBetType(
                _db, RestrictedNumberToValidate.Date, RestrictedNumberToValidate.FinalDate, RestrictedNumberToValidate.BetType.Id
            )
            .ToList()
            .Any(Result =>
                Result.Id != RestrictedNumberToValidate.Id &&
                Result.Numbers == RestrictedNumberToValidate.Numbers &&
                Result.LottoId == RestrictedNumberToValidate.LottoId
            );
        }
        #endregion
    }
}
