using System;
using System.Collections.Generic;
using AutoMapper;
using BrineRia.Core.Services.Lotto;
using BrineRia.Model;
using BrineRia.Model.Lotto;
using BrineRia.Services.Lotto;
using CommonServiceLocator;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrineRia.Tests
{
    /// <summary>
    /// The caller's part, as the web front end does it: one LottoEntities and one RechargeEntities
    /// per unit of work, the lottery and bet-type services for their contracts.
    /// </summary>
    public class UnitOfWorkLocator : ServiceLocatorImplBase
    {
        private LottoEntities _lotto;
        private RechargeEntities _recharge;

        protected override object DoGetInstance(Type serviceType, string key)
        {
            if (serviceType == typeof(LottoEntities))
                return _lotto ?? (_lotto = new LottoEntities());
            if (serviceType == typeof(RechargeEntities))
                return _recharge ?? (_recharge = new RechargeEntities());
            if (serviceType == typeof(ILottoService))
                return new LottoService(GetInstance<LottoEntities>());
            if (serviceType == typeof(IBetTypeService))
                return new BetTypeService(GetInstance<LottoEntities>());
            throw new ActivationException("No instance for " + serviceType.Name);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return new[] { DoGetInstance(serviceType, null) };
        }
    }

    /// <summary>
    /// Base of the tests: the caller's set-up once, and a new unit of work for each test.
    /// </summary>
    public abstract class CallerTest
    {
        static CallerTest()
        {
            Mapper.Initialize(config =>
            {
                config.CreateMap<LotteryCommissionDetailDTO, CommissionProfileDetail>();
                config.CreateMap<ValuePaymentProfileDetailDTO, ValuePaymentProfileDetail>();
                config.CreateMap<LimitBetTypeProfileDetailDTO, LimitBetTypeProfileDetail>();
            });
        }

        protected CallerTest()
        {
            NextRequest();
        }

        /// <summary>A new unit of work, as the front end starts one for each request.</summary>
        protected static void NextRequest()
        {
            var locator = new UnitOfWorkLocator();
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        /// <summary>A name no other test or run has used.</summary>
        protected static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }
    }
}
