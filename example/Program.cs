/*
 * Runs one end-to-end pass over the lottery services against the configured databases. A single
 * UnitOfWorkLocator is registered with ServiceLocator, so everything resolved through it shares
 * one LottoEntities for the whole run. AutoMapper is configured next. The run then stores a
 * lottery, a bet type and yesterday's result, saves a bet and scrutinizes that day, and finally
 * prints chart rows from yesterday to today. The locator and the mapper are set up before any
 * service is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using BrineRia.Charting.Services.Charting;
using BrineRia.Core.Services.Lotto;
using BrineRia.Lotto.Services.Lotto;
using BrineRia.Model;
using BrineRia.Model.Lotto;
using BrineRia.Model.Tracking;
using BrineRia.Services.Lotto;
using CommonServiceLocator;

namespace Example
{
    /// <summary>
    /// The caller's part: one LottoEntities and one RechargeEntities per unit of work (here, the
    /// whole run), the lottery and bet-type services for their contracts.
    /// </summary>
    class UnitOfWorkLocator : ServiceLocatorImplBase
    {
        readonly LottoEntities _lotto = new LottoEntities();
        readonly RechargeEntities _recharge = new RechargeEntities();

        /// <summary>
        /// Both contexts are returned as the same instance on every call. The two services are new
        /// on each request but are handed that shared LottoEntities. Any other type, such as
        /// IBetService, raises ActivationException.
        /// </summary>
        protected override object DoGetInstance(Type serviceType, string key)
        {
            if (serviceType == typeof(LottoEntities)) return _lotto;
            if (serviceType == typeof(RechargeEntities)) return _recharge;
            if (serviceType == typeof(ILottoService)) return new LottoService(_lotto);
            if (serviceType == typeof(IBetTypeService)) return new BetTypeService(_lotto);
            throw new ActivationException("No instance for " + serviceType.Name);
        }

        /// <summary>
        /// Always yields exactly one instance, so an unregistered type throws here too instead of
        /// giving an empty sequence.
        /// </summary>
        protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => new[] { DoGetInstance(serviceType, null) };
    }

    static class Program
    {
        static void Main()
        {
            var locator = new UnitOfWorkLocator();
            // From here on, ServiceLocator.Current answers with this locator and therefore with
            // its shared contexts.
            ServiceLocator.SetLocatorProvider(() => locator);
            // Maps each DTO type accepted by an UpdateProfileDetails contract onto its detail
            // entity.
            Mapper.Initialize(config =>
            {
                config.CreateMap<LotteryCommissionDetailDTO, CommissionProfileDetail>();
                config.CreateMap<ValuePaymentProfileDetailDTO, ValuePaymentProfileDetail>();
                config.CreateMap<LimitBetTypeProfileDetailDTO, LimitBetTypeProfileDetail>();
            });

            // A lottery that plays every day and closes at midnight, and a one-number bet type.
            var yesterday = DateTime.Today.AddDays(-1);
            var lotteries = new LottoService();
            // Three prizes of two digits each fit the "12 34 56" result stored below. The Ticks
            // suffix gives every run a fresh name.
            var lottery = new Lottery { Name = "Example " + DateTime.Now.Ticks, Status = 1, DigitsPerPrize = 2, PrizesNumber = 3,
                                        Sun = true, Mon = true, Tue = true, Wed = true, Thu = true, Fri = true, Sat = true };
            lottery.SetTrackingData();
            lotteries.AddLotto(lottery);
            var betType = new BetType { Name = "Quiniela " + DateTime.Now.Ticks, Status = 1, Lottos = 1, BetNumbers = 1, DigitNumbers = 2 };
            new BetTypeService().AddBetType(betType);
            // Takes the context from the locator, the same instance the locator-built services
            // wrap.
            var results = new ResultService(locator.GetInstance<LottoEntities>());
            results.AddResult(new Result { Lottery = lottery, Date = yesterday, Prizes = "12 34 56", Status = 1 });
            Console.WriteLine("Lotteries: " + string.Join(", ", lotteries.GetLotteries().Select(l => l.Name)));
            // Only results of the lottery just created are listed, so data from earlier runs does
            // not appear.
            Console.WriteLine("Results of " + lottery.Name + ": " + string.Join(", ", results.GetResults(lottery.Id).ToList().Select(r => r.Date.ToShortDateString() + " " + r.Prizes)));

            // A bet on yesterday's drawing, then the scrutiny of that day.
            var db = locator.GetInstance<LottoEntities>();
            var bet = new Bet { Date = yesterday, DateDrawing = yesterday, Status = 1, SecretCode = "1234" };
            // The detail plays "34", the second of the three drawn groups, for 10 on the new
            // lottery; LottoId holds the id as text.
            bet.BetDetails.Add(new BetDetail { BetType = betType, Numbers = "34", LottoId = lottery.Id.ToString(), Amount = 10m, Status = 1 });
            bet.SetTrackingData();
            bet.BetDetails.First().SetTrackingData();
            db.AddObject("Bets", bet);
            // The bet and the detail added to its BetDetails are written on the shared context
            // before scrutiny looks at the day.
            db.SaveChanges();
            var scrutiny = new BetScrutinyServiceWrapper();
            Console.WriteLine("Pending on " + yesterday.ToShortDateString() + ": " + scrutiny.DateIsPendingToScrutinize(yesterday));
            scrutiny.MakeBetScrutinyByDate(yesterday);
            // A new LottoEntities is passed so the status is read from the database; the shared
            // context already tracks this Bet with Status 1 and by default keeps a tracked
            // object's values when it is queried again.
            Console.WriteLine("Bet " + bet.Id + " status after scrutiny: " + new BetService(new LottoEntities()).GetBet(bet.Id).Status + " (2 = winner)");

            foreach (var row in new ChartService().GetLotteryBetShares(yesterday, DateTime.Today))
                Console.WriteLine("Chart, lottery bet share: " + row.LotteryName + " " + row.Amount);
        }
    }
}
