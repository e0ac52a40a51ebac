/*
 * Manages lotteries and their related profile details through one LottoEntities context, which
 * every method shares, so changes stay pending until SaveChanges. Adding a lottery validates it,
 * creates zeroed commission and payment details for each active profile and each one-lottery bet
 * type, and saves. It then builds bet-limit details keyed by space-separated lottery id lists and
 * saves again. Updating keeps protected fields from the stored copy before applying the client's
 * values. Deleting sets the lottery's status to 0 and removes its dependent rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Linq.Expressions;
using System.Data.Entity.Core.Objects;
using System.Text;

using Combinatorial;

using xVal.ServerSide;

using CommonServiceLocator;

using BrineRia.Model;
using BrineRia.Model.Tracking;
using BrineRia.Core.Services.Lotto;
using BrineRia.Core.Extensions;

namespace BrineRia.Services.Lotto
{
    /// <summary>
    /// Lotto (Lotteries) Services
    /// </summary>
    public class LottoService : ILottoService
    {
        #region Attributes
        /// <summary>
        /// Shared by every query and change in this service, so entities loaded by one method are
        /// the same tracked instances another method modifies and saves.
        /// </summary>
        private readonly LottoEntities _db;
        #endregion

        #region Basic Methods

        /// <summary>
        /// Resolves the context from the service locator when no context is supplied.
        /// </summary>
        public LottoService()
            : this(CommonServiceLocator.ServiceLocator.Current.GetInstance<LottoEntities>())
        {
        }
        public LottoService(LottoEntities DB)
        {
            _db = DB;
        }
        #endregion

        #region Compiled Queries

        /// <summary>
        /// Eagerly loads the lottery with its results, commission details, payment details and
        /// compatible bet types. FirstOrDefault yields null when no lottery has the given Id.
        /// </summary>
        private static readonly Func<LottoEntities, int, Model.Lottery> GetLottoById =
            CompiledQuery.Compile<LottoEntities, int, Model.Lottery>(
            (Context, id) => Context.Lotteries.Include("Results").Include("CommissionProfileDetails")
                                                        .Include("ValuePaymentProfileDetails").Include("LotteryCompatibleBetTypes")
                                                        .Where(p => p.Id == id).FirstOrDefault());

        /// <summary>
        /// Contains here is a substring test on the space-separated id string, so id "1" also
        /// matches "12 3". DeleteLotto therefore checks exact ids again in memory after running
        /// this query.
        /// </summary>
        private static readonly Func<LottoEntities, string, IQueryable<Model.LimitBetTypeProfileDetail>> GetLimitBetTypeProfileDetailByLottoId =
            CompiledQuery.Compile<LottoEntities, string, IQueryable<Model.LimitBetTypeProfileDetail>>(
            (Context, Id) => Context.LimitBetTypeProfileDetails.Where(Detail => Detail.Lottos.Contains(Id)));

        /// <summary>
        /// Only lotteries with Status exactly 1 are listed, with their results loaded.
        /// </summary>
        private static readonly Func<LottoEntities, IQueryable<Model.Lottery>> GetAllLottos =
            CompiledQuery.Compile<LottoEntities, IQueryable<Model.Lottery>>(
            (context) => ((IEnumerable<Model.Lottery>)context.Lotteries.Include("Results").Where(lotto => lotto.Status == 1)).AsQueryable());

        #endregion

        #region Methods

        #region Lotteries

        public IQueryable<Model.Lottery> GetLotteries()
        {
            return GetAllLottos(_db);
        }

        public Model.Lottery GetLotto(int id)
        {
            return GetLottoById(_db, id);
        }

        /// <summary>
        /// Adds a Lotto to Context.
        /// </summary>
        /// <param name="Lottery">Lotto to Add</param>
        public void AddLotto(Model.Lottery Lottery)
        {
            // Validate throws a RulesException instead of returning false, so invalid lotteries
            // never reach the context.
            if (Validate(Lottery))
            {
                _db.AddToLotteries(Lottery);
                CreateCommissionProfileDetails(Lottery);
                CreateValuePaymentProfileDetails(Lottery);
                // The first save stores the new lottery, so the database query of active lotteries
                // in CreateLimitBetTypeDetails includes it and SourceLottery.Id holds its stored
                // value.
                _db.SaveChanges();
                CreateLimitBetTypeDetails(Lottery);
                _db.SaveChanges();
            }
        }

        private void CreateCommissionProfileDetails(Model.Lottery SourceLottery)
        {
            // Status 0 marks a record as inactive, so every other status counts as active here.
            List<CommissionProfile> CommissionsProfiles = _db.CommissionProfiles.Where(CommissionProfile => CommissionProfile.Status != 0).ToList();
            List<BetType> BetTypes = _db.BetTypes.Where(BetType => BetType.Status != 0).ToList();
            foreach (CommissionProfile Profile in CommissionsProfiles)
            {
                foreach (BetType Type in BetTypes)
                {
                    // Only bet types covering exactly one lottery get a commission row. Every
                    // commission amount starts at 0.
                    if (Type.Lottos == 1) 
                    {
                        CommissionProfileDetail Detail =
                            new CommissionProfileDetail()
                            {
                                Lottery = SourceLottery,
                                BetType = Type,
                                CommissionProfile = Profile,
                                UserCommission = 0,
                                TerminalCommission = 0,
                                SportBookCommission = 0,
                                StoringCenterCommission = 0,
                                OverUtilityCommission = 0
                            };
                        Detail.SetTrackingData();
                        // Adding the detail to a profile loaded from the context also puts the
                        // detail into the context, so the following SaveChanges inserts it.
                        Profile.Details.Add(Detail);
                    }
                }
            }
        }

        private void CreateValuePaymentProfileDetails(Model.Lottery SourceLottery)
        {
            // Same pattern as the commission details: one zeroed row per active profile and per
            // bet type with Lottos equal to 1.
            List<ValuePaymentProfile> ValuePaymentsProfiles = _db.ValuePaymentProfiles.Where(ValuePaymentProfile => ValuePaymentProfile.Status != 0).ToList();
            List<BetType> BetTypes = _db.BetTypes.Where(BetType => BetType.Status != 0).ToList();
            foreach (ValuePaymentProfile Profile in ValuePaymentsProfiles)
            {
                foreach (BetType Type in BetTypes)
                {
                    if (Type.Lottos == 1)
                    {
                        ValuePaymentProfileDetail Detail =
                            new ValuePaymentProfileDetail()
                            {
                                Lottery = SourceLottery,
                                BetType = Type,
                                ValuePaymentProfile = Profile,
                                TWinAmountFirst = 0,
                                TWinAmountSecond = 0,
                                TWinAmountThird = 0,
                                TWinAmount = 0,
                                TWinAlterAmount = 0,
                                TWinDirectBets = 0,
                                TWinCombinedBets = 0
                            };
                        Detail.SetTrackingData();
                        Profile.Details.Add(Detail);
                    }
                }
            }
        }

        private void CreateLimitBetTypeDetails(Model.Lottery SourceLottery)
        {
            // Lotteries are read from the database, so only those already saved are included,
            // among them the lottery added before the first save.
            List<Model.Lottery> Lotteries = _db.Lotteries.Where(Lottery => Lottery.Status != 0).ToList();
            List<LimitBetTypeProfile> Profiles = _db.LimitBetTypeProfiles.Where(Profile => Profile.Status != 0).ToList();
            List<BetType> BetTypes = _db.BetTypes.Where(BetType => BetType.Status != 0).ToList();
            foreach (LimitBetTypeProfile Profile in Profiles)
            {
                foreach (BetType Type in BetTypes)
                {
                    if (Type.Lottos > 1)
                    {
                        // Candidates are lotteries whose DigitsPerPrize matches the bet type's
                        // DigitNumbers, taken Type.Lottos at a time. For example, ids 1, 2 and 3
                        // with Lottos 2 yield {1,2}, {1,3} and {2,3}.
                        Combinations Comb = new Combinations(Lotteries.Where(Lottery => Lottery.DigitsPerPrize == Type.DigitNumbers).Select(Lottery => Lottery.Id).ToArray(), Type.Lottos.Value);
                        while (Comb.MoveNext())
                        {
                            // Sorting gives a stable key: the selection {3,1} is stored as "1 3",
                            // whatever order the combination arrives in.
                            int[] Order = ((Array)Comb.Current).Cast<int>().OrderBy(Element => Element).ToArray();
                            StringBuilder Numbers = new StringBuilder();
                            for (int i = 0; i < Order.Length; i++)
                            {
                                if (i != 0)
                                    Numbers.Append(" ");
                                Numbers.Append(Order.GetValue(i));
                            }
                            // Keeps only combinations that contain the new lottery, compared token
                            // by token, so id 1 does not match "12". For source id 3 in the
                            // example above, the rows are "1 3" and "2 3".
                            if (Numbers.ToString().Split(' ').Any(Lottery => Lottery == SourceLottery.Id.ToString()))
                            {
                                LimitBetTypeProfileDetail Detail =
                                new LimitBetTypeProfileDetail()
                                {
                                    BetType = Type,
                                    Profile = Profile,
                                    Lottos = Numbers.ToString(),
                                    Status = 1
                                };
                                Detail.SetTrackingData();
                                Profile.Details.Add(Detail);
                            }
                        }
                    }
                    else
                    {
                        // A bet type with Lottos of 1 or less gets one row per profile. Its Lottos
                        // string is built by the Replicate extension from the lottery Id,
                        // Type.BetNumbers and a space separator.
                        LimitBetTypeProfileDetail Detail =
                                new LimitBetTypeProfileDetail()
                                {
                                    BetType = Type,
                                    Profile = Profile,
                                    Lottos = SourceLottery.Id.ToString().Replicate(Type.BetNumbers.Value, " "),
                                    Status = 1
                                };
                        Detail.SetTrackingData();
                        Profile.Details.Add(Detail);
                    }
                }
            }
        }

        /// <summary>
        /// Updates an Lotto.
        /// </summary>
        /// <param name="lottoToEdit">Lotto to Update</param>
        public bool UpdateLotto(Model.Lottery lottoToEdit)
        {
            // Stays false when validation passes but SaveChanges reports no affected rows.
            bool IsSucess = false;   // is update successful?
            if (Validate(lottoToEdit))
            {
                /* 
                 * Note: We have to get an extra instance of the  
                 * Lotto from the context because the context is not 
                 * smart enough to know that some of the data fields
                 * for the Lotto being updated will be read-only, with
                 * data coming from the database, and others will be
                 * read-write with data supplied by the client!
                 * If we just updated the Lotto and saved it without getting
                 * this extra copy of the Lotto, the missing data we didn't 
                 * supply from a lack of round trip serialization would 
                 * end up being overwritten with null values in the database!!!
                 */
                Model.Lottery dbLotto = GetLotto(lottoToEdit.Id);

                // ONLY COPY 
                lottoToEdit.Name = dbLotto.Name;
                // Name, creator and creation date always come from the stored lottery, so a client
                // cannot change them through this method.
                lottoToEdit.CreatedBy = dbLotto.CreatedBy;
                lottoToEdit.CreationDate = dbLotto.CreationDate;

                // ApplyPropertyChanges copies the scalar values of lottoToEdit onto the tracked
                // dbLotto loaded by GetLotto, so only those values are written on save.
                _db.ApplyPropertyChanges(dbLotto.EntityKey.EntitySetName, lottoToEdit);
                IsSucess = _db.SaveChanges() > 0;
            }
            return IsSucess;
        }

        /// <summary>
        /// Use Lotto ID to deactivate a Lotto and delete its related details. 
        /// </summary>
        /// <param name="id">Lotto ID</param>
        public bool DeleteLotto(int id)
        {
            Model.Lottery dbLotto = GetLotto(id);
            // A soft delete keeps the lottery row. GetLotteries then omits it, and the Create
            // methods skip it when they read active lotteries.
            dbLotto.Status = 0;
            // ToList takes a copy first, because DeleteObject removes the entity from this
            // navigation collection while the loop runs.
            foreach (LotteryCompatibleBetType x in dbLotto.LotteryCompatibleBetTypes.ToList())
            {
                _db.DeleteObject(x);
            }

            foreach (CommissionProfileDetail x in dbLotto.CommissionProfileDetails.ToList())
            {
                _db.DeleteObject(x);
            }

            foreach (ValuePaymentProfileDetail x in dbLotto.ValuePaymentProfileDetails.ToList())
            {
                _db.DeleteObject(x);
            }

            // The compiled query narrows the rows by substring in the database. The in-memory
            // Split check then keeps only details whose id list holds this exact id.
            foreach(LimitBetTypeProfileDetail Detail in GetLimitBetTypeProfileDetailByLottoId(_db, id.ToString()).ToList().Where(Detail => Detail.Lottos.Split(' ').Any(LottoId => LottoId.Equals(id.ToString()))))
            {
                _db.DeleteObject(Detail);
            }

            // The status change alone counts as an affected row, so this returns true for any
            // existing lottery whose changes are saved.
            return _db.SaveChanges() > 0;
        }

        #region Common CRUD(Create-Read-Update-Delete) Methods

        /// <summary>
        /// Validate an Lotto based on Data Annotations. Clients could request an early validation
        /// and here must be an automatic validation rule.
        /// </summary>
        /// <param name="lottoToValidate">Lotto to validate</param>
        /// <returns>True if the Lotto is valid. Throws a RulesException if there are validation rules not satisfied for the Lotto.</returns>
        static private bool Validate(Model.Lottery lottoToValidate)
        {
            // GetErrors returns the lottery's validation failures. All of them are gathered so a
            // single RulesException reports every unmet rule at once.
            var validationResults = lottoToValidate.GetErrors().ToList();
            if (validationResults.Any())
                throw new RulesException(validationResults);
            return true;
        }

        #endregion
        #endregion
        #endregion
    }
}
