/*
 * Reads, adds, edits and soft-deletes lottery results through one Entity Framework ObjectContext
 * kept for the instance's lifetime. Reads go through static compiled queries that eager-load each
 * result's Lottery, and most of them keep only rows with Status 1, which DeleteResult sets to 0
 * instead of removing the row. Add and update run ValidatePrizes and Validate, which throw
 * RulesException carrying every collected error, so a save happens only after both pass.
 * ValidatePrizes reads the lottery's settings through a LottoService built on the same context.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using BrineRia.Core.Services;
using BrineRia.Core.Services.Lotto;
using BrineRia.Model;
using BrineRia.Model.Tracking;
using xVal.ServerSide;

namespace BrineRia.Services.Lotto
{
    public class ResultService : IResultService
    {
        /// <summary>
        /// The one context behind every query and save; entities returned by the Get methods stay
        /// tracked by it, and UpdateResult and DeleteResult rely on that to persist their changes.
        /// </summary>
        private readonly LottoEntities DB;
        private readonly LottoService LotteryService;

        /// <summary>
        /// Compiled once and shared by all instances, with each call passing its own context;
        /// unlike the other queries it does not filter on Status, so deleted results are still
        /// returned here.
        /// </summary>
        private static readonly Func<LottoEntities, int, Result> GetResultById = CompiledQuery.Compile(
            (LottoEntities context, int id) => context.Results.Include("Lottery").FirstOrDefault(result => result.Id == id));

        private static readonly Func<LottoEntities, IQueryable<Result>> GetAllResults = CompiledQuery.Compile(
            (LottoEntities context) => context.Results.Include("Lottery").Where(result => result.Status == 1).AsQueryable());

        /// <summary>
        /// Matches Date exactly, time part included, so a result stored on the same day with a
        /// different time is not found; ValidatePrizes uses this for its duplicate check.
        /// </summary>
        private static readonly Func<LottoEntities, DateTime, int, Result> GetResultByDateAndLotto = CompiledQuery.Compile(
            (LottoEntities context, DateTime date, int lottoId) => context.Results.Include("Lottery").FirstOrDefault(result => result.Date == date && result.Lottery.Id == lottoId && result.Status == 1));

        /// <summary>
        /// Compares year, month and day separately, so a result at any time of the given day
        /// matches, e.g. 10:30 on that date is included.
        /// </summary>
        private static readonly Func<LottoEntities, DateTime, IQueryable<Result>> GetResultByDate = CompiledQuery.Compile(
            (LottoEntities context, DateTime date) => context.Results.Include("Lottery").Where(result => result.Date.Month == date.Month && result.Date.Day == date.Day && result.Date.Year == date.Year && result.Status == 1).AsQueryable());

        private static readonly Func<LottoEntities, int, IQueryable<Result>> GetResultsByLotto = CompiledQuery.Compile(
            (LottoEntities context, int lottoId) => context.Results.Include("Lottery").Where(result => result.Lottery.Id == lottoId && result.Status == 1).AsQueryable());

        /// <summary>
        /// Creates and owns a fresh context for this service.
        /// </summary>
        public ResultService()
            : this(new LottoEntities())
        {
        }

        /// <summary>
        /// The LottoService gets the same context, so lottery lookups and result saves see the same
        /// tracked entities.
        /// </summary>
        public ResultService(LottoEntities DB)
        {
            this.DB = DB;
            this.LotteryService = new LottoService(DB);
        }

        public IQueryable<Result> GetResults()
        {
            return GetAllResults(DB);
        }

        public IQueryable<Result> GetResults(int LottoId)
        {
            return GetResultsByLotto(DB, LottoId);
        }

        public IQueryable<Result> GetResults(DateTime Date)
        {
            return GetResultByDate(DB, Date);
        }

        public Result GetResult(int LottoId, DateTime Date)
        {
            return GetResultByDateAndLotto(DB, Date, LottoId);
        }

        public Result GetResult(int Id)
        {
            return GetResultById(DB, Id);
        }

        /// <summary>
        /// Returns true only when SaveChanges writes at least one row; failed validation throws
        /// RulesException rather than returning false.
        /// </summary>
        public bool AddResult(Result ResultToAdd)
        {
            var Success = false;
            // Tracking data is set before validation, so both validators see the entity as it will
            // be saved.
            ResultToAdd.SetTrackingData();

            if (this.ValidatePrizes(ResultToAdd))
            {
                // ValidatePrizes needs only Lottery.Id, so the incoming Lottery may carry just an
                // Id; it is swapped here for the entity loaded from the context, and First throws
                // if no lottery has that Id.
                ResultToAdd.Lottery = DB.Lotteries.First(Lotto => Lotto.Id == ResultToAdd.Lottery.Id);
                // The stored time is always the moment of saving, not anything supplied by the
                // caller.
                ResultToAdd.Time = DateTime.Now.TimeOfDay;
                
                if (Validate(ResultToAdd))
                {
                    DB.AddToResults(ResultToAdd);
                    Success = DB.SaveChanges() > 0;
                }
            }

            return Success;
        }

        public bool UpdateResult(Result ResultToEdit)
        {
            // Expects an existing Id; the loaded entity is the tracked one that receives the
            // edits.
            var Original = GetResult(ResultToEdit.Id);
            var Success = false;

            ResultToEdit.SetTrackingData(Original);

            if (this.ValidatePrizes(ResultToEdit))
            {
                ResultToEdit.Time = DateTime.Now.TimeOfDay;

                // Both validators throw on errors, so reaching the save means every check passed.
                if (Validate(ResultToEdit) && this.ValidatePrizes(ResultToEdit))
                {
                    // Copies the edited scalar values onto the tracked Original, which is what
                    // SaveChanges then writes.
                    DB.ApplyPropertyChanges(Original.EntityKey.EntitySetName, ResultToEdit);
                    // Property copying leaves relationships untouched, so a changed lottery is
                    // applied by pointing the reference's EntityKey at the new lottery Id in the
                    // qualified Lotteries set.
                    Original.LotteryReference.EntityKey = new EntityKey(DB.DefaultContainerName + ".Lotteries", "Id", ResultToEdit.Lottery.Id);
                    Success = DB.SaveChanges() > 0;
                }
            }

            return Success;
        }

        /// <summary>
        /// Soft delete: the row stays, but Status 0 drops it from every Status-filtered query,
        /// while GetResult(int) still finds it.
        /// </summary>
        public bool DeleteResult(int id)
        {
            var Original = GetResult(id);

            Original.Status = 0;
            Original.SetTrackingData(Original);

            DB.ApplyPropertyChanges(Original.EntityKey.EntitySetName, Original);
            return DB.SaveChanges() > 0;
        }

        /// <summary>
        /// Shared final gate for add and update: it returns true or throws, never false.
        /// </summary>
        private static bool Validate(Result resultToValidate)
        {
            var errors = resultToValidate.GetErrors().ToList();

            // there were validation errors...
            if (errors.Any())
            {
                // throw exception containing all validation errors
                throw new RulesException(errors);
            }

            // business rule validation passed - do not throw
            return true;
        }

        /// <summary>
        /// Gathers the entity's own rule errors plus the checks below into one list, so the caller
        /// gets every problem in a single RulesException.
        /// </summary>
        private bool ValidatePrizes(Result ResultToValidate)
        {
            var Errors = ResultToValidate.GetErrors().ToList();
            int Number;
            // Finds an active result for the same lottery and exact Date.
            var LastWinner = this.GetResult(ResultToValidate.Lottery.Id, ResultToValidate.Date);

            // A match with the same Id is the record being edited, so only a different record
            // counts as a duplicate.
            if (LastWinner != null && LastWinner.Id != ResultToValidate.Id)
            {
                Errors.Add(new ErrorInfo("Date", "Ya existe un premio para esta fecha por la lotería seleccionada."));
            }
            
            var Lottery = LotteryService.GetLotto(ResultToValidate.Lottery.Id);
            // Prizes are split on single spaces, e.g. "12 34 56" gives three entries; a double
            // space yields an empty entry that fails both the number check and the length check.
            var Prizes = ResultToValidate.Prizes.Split(' ');

            if (Prizes.Any(Prize => !Int32.TryParse(Prize, out Number)))
            {
                Errors.Add(new ErrorInfo("Prizes", String.Format("Los siguientes valores no son números: {0}", String.Join(",", Prizes.Where(Prize => !Int32.TryParse(Prize, out Number)).ToArray()))));
            }

            // The entry count must equal the lottery's PrizesNumber; with PrizesNumber 3, "12 34"
            // is rejected.
            if (Prizes.Count() != Lottery.PrizesNumber)
            {
                Errors.Add(new ErrorInfo("Prizes", String.Format("Debe ingresar los {0} premios.", Lottery.PrizesNumber)));
            }

            // Length is checked on the text, so with DigitsPerPrize 2 "05" passes while "5" fails.
            if (Prizes.Any(Prize => Prize.Length != Lottery.DigitsPerPrize))
            {
                Errors.Add(new ErrorInfo("Prizes", String.Format("Los premios deben tener {0} digitos de longitud.", Lottery.DigitsPerPrize)));
            }

            // Only the calendar day is compared, so any time later today is still accepted here.
            if (ResultToValidate.Date.Date > DateTime.Now.Date)
            {
                Errors.Add(new ErrorInfo("Date", "No es posible crear resultados para fechas futuras."));
            }

            // Each weekday reads its own play flag and close time; a null flag counts as not
            // playing because GetValueOrDefault yields false.
            switch (ResultToValidate.Date.DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    if (!Lottery.Sun.GetValueOrDefault())
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no juega en esta fecha"));
                    }

                    // The close time is added to the result's Date, e.g. a Date at midnight with a
                    // close time of 20:00 is rejected until 20:00 that day has passed.
                    if (DateTime.Now < ResultToValidate.Date + Lottery.CloseTimeSun)
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no ha cerrado"));
                    }
                    break;
                case DayOfWeek.Monday:
                    if (!Lottery.Mon.GetValueOrDefault())
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no juega en esta fecha"));
                    }

                    if (DateTime.Now < ResultToValidate.Date + Lottery.CloseTimeMon)
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no ha cerrado"));
                    }
                    break;
                case DayOfWeek.Tuesday:
                    if (!Lottery.Tue.GetValueOrDefault())
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no juega en esta fecha"));
                    }

                    if (DateTime.Now < ResultToValidate.Date + Lottery.CloseTimeTue)
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no ha cerrado"));
                    }
                    break;
                case DayOfWeek.Wednesday:
                    if (!Lottery.Wed.GetValueOrDefault())
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no juega en esta fecha"));
                    }

                    if (DateTime.Now < ResultToValidate.Date + Lottery.CloseTimeWed)
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no ha cerrado"));
                    }
                    break;
                case DayOfWeek.Thursday:
                    if (!Lottery.Thu.GetValueOrDefault())
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no juega en esta fecha"));
                    }

                    if (DateTime.Now < ResultToValidate.Date + Lottery.CloseTimeThu)
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no ha cerrado"));
                    }
                    break;
                case DayOfWeek.Friday:
                    if (!Lottery.Fri.GetValueOrDefault())
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no juega en esta fecha"));
                    }

                    if (DateTime.Now < ResultToValidate.Date + Lottery.CloseTimeFri)
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no ha cerrado"));
                    }
                    break;
                case DayOfWeek.Saturday:
                    if (!Lottery.Sat.GetValueOrDefault())
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no juega en esta fecha"));
                    }

                    if (DateTime.Now < ResultToValidate.Date + Lottery.CloseTimeSat)
                    {
                        Errors.Add(new ErrorInfo("Date", "La loteria no ha cerrado"));
                    }
                    break;
            }

            if (Errors.Any())
            {
                // throw exception containing all validation errors
                throw new RulesException(Errors);
            }

            // Reached only when no error was collected, so, like Validate, this returns true or
            // throws.
            return true;
        }
    }
}
