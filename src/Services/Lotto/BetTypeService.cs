/*
 * Manages bet types and the rows that hang off them, all through one LottoEntities context. It
 * reads bet types with compiled queries, adds them along with default profile details, updates
 * them, soft-deletes them and maintains which lotteries each is compatible with. Each write method
 * stages its changes on the shared context and finishes with a single SaveChanges call. Before
 * writing, AddBetType and UpdateBetType call Validate, which throws RulesException instead of
 * returning false. UpdateLotteryCompatibilities and DeleteBetType walk related collections that
 * GetBetType has already eager-loaded.
 */
namespace BrineRia.Services.Lotto
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Core.Objects;
    using System.Data.SqlTypes;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Text;
    using Core.Extensions;
    using Core.Services.Lotto;
    using DbException = System.Data.Common.DbException;
    using IsolationLevel = System.Data.IsolationLevel;
    using LottoEntities = Model.LottoEntities;
    using Model;
    using Model.Tracking;
    using CommonServiceLocator;
    using xVal.ServerSide;
    #endregion

    public class BetTypeService : IBetTypeService
    {
        /// <summary>
        /// Eager-loads the three detail collections and each compatibility's Lottery, so callers
        /// can read Compatibility.Lottery.Id and delete child rows without further queries. If no
        /// row has the id, FirstOrDefault yields null.
        /// </summary>
        private static readonly Func<LottoEntities, int, BetType> GetBetTypeByIdQuery =
            CompiledQuery.Compile<LottoEntities, int, BetType>(
                (context, id) => context.BetTypes.Include("CommissionProfileDetails").Include("ValuePaymentProfileDetails").Include("LimitBetTypeProfileDetails").Include("LotteryCompatibleBetTypes.Lottery").FirstOrDefault(p => p.Id == id));

        /// <summary>
        /// Only bet types with Status 1 are listed, so DeleteBetType's Status 0 hides a bet type
        /// from this query. GetBetType does not apply this filter.
        /// </summary>
        private static readonly Func<LottoEntities, IQueryable<BetType>>
            GetAllBetTypesQuery = CompiledQuery.Compile<LottoEntities, IQueryable<BetType>>(
                context => context.BetTypes.Where(p => p.Status == 1).AsQueryable());

        /// <summary>
        /// One context is shared by every method of the instance, so changes staged by one call
        /// stay pending until some SaveChanges on the same context runs.
        /// </summary>
        private readonly LottoEntities _db;

        /// <summary>
        /// Resolves the context from the global service locator when no context is passed in.
        /// </summary>
        public BetTypeService()
            : this(ServiceLocator.Current.GetInstance<LottoEntities>())
        {
        }

        public BetTypeService(LottoEntities DB)
        {
            _db = DB;
        }

        public IQueryable<BetType> GetBetTypes()
        {
            return GetAllBetTypesQuery(_db);
        }

        public BetType GetBetType(int id)
        {
            return GetBetTypeByIdQuery(_db, id);
        }

        /// <summary>
        /// Makes the bet type's compatibilities match CompatibleLotteries exactly, with IsMandatory
        /// true just for ids that are also in MandatoryLotteries. Example: existing {1,2},
        /// compatible {2,3}, mandatory {3} deletes 1, adds 3 as mandatory and clears the flag on 2
        /// if it was set. Mandatory ids missing from the compatible list are ignored.
        /// </summary>
        public void UpdateLotteryCompatibilities(int BetTypeId, IEnumerable<int> CompatibleLotteries, IEnumerable<int> MandatoryLotteries)
        {
            // A null list is treated as empty, so passing null for CompatibleLotteries deletes
            // every compatibility.
            CompatibleLotteries = CompatibleLotteries ?? new List<int>();
            MandatoryLotteries = MandatoryLotteries ?? new List<int>();

            var CurrentBetType = GetBetType(BetTypeId);
            if (CurrentBetType == null)
            {
                throw new ArgumentException(String.Format("The bet type passed do not exist. bet type id: {0}", BetTypeId));
            }

            // Iterates a copy, so deleting entities does not alter the collection being
            // enumerated.
            foreach (var CurrentCompatibility in CurrentBetType.LotteryCompatibleBetTypes.ToList())
            {
                if (!CompatibleLotteries.Any(LotteryId => CurrentCompatibility.Lottery.Id.Equals(LotteryId)))
                {
                    _db.DeleteObject(CurrentCompatibility);
                }
            }

            var AllLotteries = _db.Lotteries;

            foreach (var CurrentLottery in CompatibleLotteries)
            {
                // Because the new compatibility is also added to the collection below, a duplicate
                // id in CompatibleLotteries finds it on its second pass and is not inserted twice.
                if (!CurrentBetType.LotteryCompatibleBetTypes.Any(Compatibility => Compatibility.Lottery.Id.Equals(CurrentLottery)))
                {
                    // First throws InvalidOperationException if no lottery has this id.
                    var NewLotteryCompatibility = new LotteryCompatibleBetType()
                    {
                        BetType = CurrentBetType,
                        Lottery = AllLotteries.First(Lottery => Lottery.Id.Equals(CurrentLottery)),
                        Status = 1
                    };

                    NewLotteryCompatibility.SetTrackingData();

                    _db.AddToLotteryCompatibleBetTypeSet(NewLotteryCompatibility);
                    CurrentBetType.LotteryCompatibleBetTypes.Add(NewLotteryCompatibility);
                }

                // Reached for both new and existing compatibilities, so the lookup always finds
                // the row.
                var CurrentCompatibility = CurrentBetType.LotteryCompatibleBetTypes.First(Compatibility => Compatibility.Lottery.Id.Equals(CurrentLottery));

                if (CurrentCompatibility.IsMandatory != MandatoryLotteries.Any(MandatoryLottery => MandatoryLottery.Equals(CurrentLottery)))
                {
                    // Tracking data is set only when the flag really changes, and before the
                    // change is made.
                    CurrentCompatibility.SetTrackingData(CurrentCompatibility);

                    CurrentCompatibility.IsMandatory = MandatoryLotteries.Any(MandatoryLottery => MandatoryLottery.Equals(CurrentLottery));
                }
            }

            _db.SaveChanges();
        }

        /// <summary>
        /// Tracking data is set before validation. Validate either throws or returns true, so a
        /// successful return always means the bet type and its details were saved together by the
        /// one SaveChanges.
        /// </summary>
        public bool AddBetType(BetType BetTypeToAdd)
        {
            BetTypeToAdd.SetTrackingData();
            if (Validate(BetTypeToAdd))
            {
                _db.AddToBetTypes(BetTypeToAdd);
                // The detail rows point back to the new bet type through navigation properties, so
                // they are inserted in the same SaveChanges.
                CreateCommissionProfileDetails(BetTypeToAdd);
                CreateValuePaymentProfileDetails(BetTypeToAdd);
                CreateLimitBetTypeProfileDetails(BetTypeToAdd);
                _db.SaveChanges();
            }
            return true;
        }

        /// <summary>
        /// The Name is always copied from the stored row, so it cannot be changed through this
        /// method. ApplyPropertyChanges copies the edited scalar values onto the tracked original.
        /// The result is true only when SaveChanges writes at least one row.
        /// </summary>
        public bool UpdateBetType(BetType betTypeToEdit)
        {

            var originalBetType = GetBetType(betTypeToEdit.Id);
            var result = false;
            betTypeToEdit.Name = originalBetType.Name;

            betTypeToEdit.SetTrackingData(originalBetType);
            if (Validate(betTypeToEdit))
            {
                _db.ApplyPropertyChanges(originalBetType.EntityKey.EntitySetName, betTypeToEdit);
                result = _db.SaveChanges() > 0;
            }
            return result;
        }


        /// <summary>
        /// Creates zero-valued commission details for every active profile. With Lottos equal to 1
        /// there is one detail per active lottery, so 3 profiles and 4 lotteries give 12 details.
        /// Any other Lottos value, including 0, gives one detail per profile with a null Lottery,
        /// so 3 profiles give 3 details.
        /// </summary>
        private void CreateCommissionProfileDetails(BetType SourceBetType)
        {
            foreach (var CurrentProfile in _db.CommissionProfiles.Where(CommissionProfile => CommissionProfile.Status != 0).ToList())
            {
                if (SourceBetType.Lottos == 1)
                {
                    foreach (var Lottery in _db.Lotteries.Where(Lottery => Lottery.Status != 0).ToList())
                    {
                        var CommissionProfileDetail = new CommissionProfileDetail
                        {
                            Lottery = Lottery,
                            BetType = SourceBetType,
                            CommissionProfile = CurrentProfile,
                            UserCommission = 0,
                            TerminalCommission = 0,
                            SportBookCommission = 0,
                            StoringCenterCommission = 0,
                            OverUtilityCommission = 0
                        };
                        CommissionProfileDetail.SetTrackingData();
                        // The detail is attached through the profile's Details collection, which
                        // is how the context picks it up for insertion.
                        CurrentProfile.Details.Add(CommissionProfileDetail);
                    }
                }
                else
                {
                    var CommissionProfileDetail = new CommissionProfileDetail
                    {
                        Lottery = null,
                        BetType = SourceBetType,
                        CommissionProfile = CurrentProfile,
                        UserCommission = 0,
                        TerminalCommission = 0,
                        SportBookCommission = 0,
                        StoringCenterCommission = 0,
                        OverUtilityCommission = 0
                    };
                    CommissionProfileDetail.SetTrackingData();
                    CurrentProfile.Details.Add(CommissionProfileDetail);
                }
            }
        }

        /// <summary>
        /// Uses the same per-lottery or single-null-lottery branching as the commission details,
        /// with every payment amount and bet count set to zero.
        /// </summary>
        private void CreateValuePaymentProfileDetails(BetType SourceBetType)
        {
            foreach (var CurrentProfile in _db.ValuePaymentProfiles.Where(ValuePaymentProfile => ValuePaymentProfile.Status != 0).ToList())
            {
                if (SourceBetType.Lottos == 1)
                {
                    foreach (var Lottery in _db.Lotteries.Where(Lottery => Lottery.Status != 0).ToList())
                    {
                        var ValuePaymentProfileDetail = new ValuePaymentProfileDetail
                                                        {
                                                            Lottery = Lottery,
                                                            BetType = SourceBetType,
                                                            ValuePaymentProfile = CurrentProfile,
                                                            TWinAmountFirst = 0M,
                                                            TWinAmountSecond = 0M,
                                                            TWinAmountThird = 0M,
                                                            TWinAmount = 0M,
                                                            TWinAlterAmount = 0M,
                                                            TWinDirectBets = 0,
                                                            TWinCombinedBets = 0
                                                        };
                        ValuePaymentProfileDetail.SetTrackingData();
                        CurrentProfile.Details.Add(ValuePaymentProfileDetail);
                    }
                }
                else
                {
                    var ValuePaymentProfileDetail = new ValuePaymentProfileDetail
                                                    {
                                                        Lottery = null,
                                                        BetType = SourceBetType,
                                                        ValuePaymentProfile = CurrentProfile,
                                                        TWinAmountFirst = 0M,
                                                        TWinAmountSecond = 0M,
                                                        TWinAmountThird = 0M,
                                                        TWinAmount = 0M,
                                                        TWinAlterAmount = 0M,
                                                        TWinDirectBets = 0,
                                                        TWinCombinedBets = 0
                                                    };
                    ValuePaymentProfileDetail.SetTrackingData();
                    CurrentProfile.Details.Add(ValuePaymentProfileDetail);
                }
            }
        }

        /// <summary>
        /// Active lotteries are loaded once and reused for every active limit profile.
        /// </summary>
        private void CreateLimitBetTypeProfileDetails(BetType SourceBetType)
        {

            var Lotteries = _db.Lotteries.Where(Lottery => Lottery.Status != 0).ToList();

            foreach (var CurrentProfile in _db.LimitBetTypeProfiles.Where(Profile => Profile.Status != 0).ToList())
            {
                // Multi-lottery bet types get one detail per combination of Lottos ids, drawn only
                // from lotteries whose DigitsPerPrize equals the bet type's DigitNumbers.
                // Otherwise every active lottery gets a detail regardless of digits.
                if (SourceBetType.Lottos > 1)
                {
                    var Combinations = new Combinatorial.Combinations(Lotteries.Where(Lottery => Lottery.DigitsPerPrize == SourceBetType.DigitNumbers).Select(Lottery => Lottery.Id).ToArray(), (int)SourceBetType.Lottos);
                    while (Combinations.MoveNext())
                    {
                        // Each combination is sorted ascending and joined with single spaces, so a
                        // yielded {3,1} is stored as "1 3".
                        var Elements = ((Array)Combinations.Current).Cast<int>().OrderBy(Element => Element).ToArray();

                        var Lottos = new StringBuilder();
                        for (int i = 0; i < Elements.Length; i++)
                        {
                            if (i != 0)
                            {
                                Lottos.Append(" ");
                            }
                            Lottos.Append(Elements.GetValue(i));
                        }

                        var LimitBetTypeDetail = new LimitBetTypeProfileDetail
                                                 {
                                                     BetType = SourceBetType,
                                                     Profile = CurrentProfile,
                                                     Lottos = Lottos.ToString(),
                                                     Status = 1
                                                 };
                        LimitBetTypeDetail.SetTrackingData();
                        CurrentProfile.Details.Add(LimitBetTypeDetail);

                    }
                }
                else
                {
                    foreach (var Lottery in Lotteries)
                    {
                        var LimitBetTypeDetail = new LimitBetTypeProfileDetail
                                                 {
                                                     BetType = SourceBetType,
                                                     Profile = CurrentProfile,
                                                     Lottos = Lottery.Id.ToString().Replicate((int)SourceBetType.BetNumbers, " "),
                                                     Status = 1
                                                 };
                        LimitBetTypeDetail.SetTrackingData();
                        CurrentProfile.Details.Add(LimitBetTypeDetail);
                    }
                }
            }
        }


        /// <summary>
        /// Soft-deletes the bet type by setting Status to 0, which removes it from GetBetTypes. Its
        /// compatibilities and all three kinds of profile details are hard-deleted in the same
        /// SaveChanges. Copies are iterated because each deletion alters the navigation collection.
        /// </summary>
        public bool DeleteBetType(int id)
        {
            var betType = GetBetType(id);
            betType.SetTrackingData(betType);
            betType.Status = 0;

            foreach (LotteryCompatibleBetType CurrentLotteryCompatibility in betType.LotteryCompatibleBetTypes.ToList())
            {
                _db.DeleteObject(CurrentLotteryCompatibility);
            }
            foreach (CommissionProfileDetail CurrentCommissionProfile in betType.CommissionProfileDetails.ToList())
            {
                _db.DeleteObject(CurrentCommissionProfile);
            }
            foreach(ValuePaymentProfileDetail CurrentPaymentProfile in betType.ValuePaymentProfileDetails.ToList())
            {
                _db.DeleteObject(CurrentPaymentProfile);
            }
            foreach (LimitBetTypeProfileDetail CurrentLimitProfile in betType.LimitBetTypeProfileDetails.ToList())
            {
                CurrentLimitProfile.SetTrackingData(CurrentLimitProfile);

                _db.DeleteObject(CurrentLimitProfile);
            }

            return _db.SaveChanges() > 0;
        }

        /// <summary>
        /// Merges the entity's own errors with two cross-field rules and reports all of them at
        /// once through RulesException. When a rule fails, the method never returns false.
        /// </summary>
        private static bool Validate(BetType betTypeToValidate)
        {
            var errors = betTypeToValidate.GetErrors().ToList();

            // When ValidOffLine is true, MaximumOffLine must be present and non-zero.
            if (betTypeToValidate.ValidOffLine && (!betTypeToValidate.MaximumOffLine.HasValue || betTypeToValidate.MaximumOffLine == 0m))
            {
                errors.Add(new ErrorInfo("MaximumOffLine", "Debe introducir el valor a máximo a pagar fuera de línea."));
            }
            // Multi-lottery bet types need a non-zero WinnerAmount.
            if(betTypeToValidate.Lottos > 1 && (!betTypeToValidate.WinnerAmount.HasValue || betTypeToValidate.WinnerAmount == 0m))
            {
                errors.Add(new ErrorInfo("WinnerAmount", "Debe introducir el valor a ganar de este producto."));
            }


            if (errors.Any())
            {
                throw new RulesException(errors);
            }
            return true;
        }
    }
}
