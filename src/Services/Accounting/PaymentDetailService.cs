/*
 * Records payments against lottery tickets and keeps each payment's aggregate total in step with
 * them. Two Entity Framework contexts are used: the accounting context holds details and
 * aggregates, and the lotto context is only read to confirm that a bet id and secret code match.
 * Adding and editing first run both validators, then move the detail's amount into or out of its
 * aggregate's Amount and save. Deleting skips validation and only lowers the aggregate. Each write
 * reports true only when SaveChanges wrote at least one row, and deletion is a status change that
 * the active-only listing hides.
 */
using System;
using System.Linq;
using BrineRia.Core.Services.Accounting;
using BrineRia.Model;
using BrineRia.Model.Tracking;
using xVal.ServerSide;
using System.Data.Entity.Core.Objects;
using System.Linq.Expressions;

namespace BrineRia.Services.Accounting
{
	public class PaymentDetailService : IPaymentDetailService
	{
        /// <summary>
        /// Both contexts live as long as the service, so entities read by one call stay tracked for
        /// later calls on the same instance.
        /// </summary>
        private readonly AccountingEntities _dbAccounting = new AccountingEntities();
        private readonly LottoEntities _dbLotto = new LottoEntities();

        /// <summary>
        /// Compiled once per type; yields the bet only when both id and secret code match,
        /// otherwise null.
        /// </summary>
        private static readonly Func<LottoEntities, int, string, Bet> VerifyBetSecurityCode =
            CompiledQuery.Compile<LottoEntities, int, string, Bet>
                ((context, betId, securityCode) =>
                    context.Bets.FirstOrDefault(bet => bet.Id == betId && bet.SecretCode == securityCode));

        /// <summary>
        /// Yields null when no detail has the id.
        /// </summary>
        private static readonly Func<AccountingEntities, int, PaymentDetail> GetPaymentDetailById =
            CompiledQuery.Compile<AccountingEntities, int, PaymentDetail>
                ((context, id) => context.PaymentDetails.Include("AggregatePayment").FirstOrDefault(paymentDetail => paymentDetail.Id == id));

        /// <summary>
        /// Only active details, those with Status == DbStatus.Active, are listed. The aggregate is loaded eagerly
        /// with each detail.
        /// </summary>
        private static readonly Func<AccountingEntities, IQueryable<PaymentDetail>> GetAllPaymentDetails =
            CompiledQuery.Compile<AccountingEntities, IQueryable<PaymentDetail>>(
            context => context.PaymentDetails.Include("AggregatePayment")
                                    .Where(paymentDetail => paymentDetail.Status == DbStatus.Active)
                                    .AsQueryable());


        /// <summary>
        /// Matches on BetsId without a status filter, so it returns the first detail paid against
        /// the ticket, active or deleted, or null.
        /// </summary>
        private static readonly Func<AccountingEntities, int, PaymentDetail> GetPaymentDetailByLotteryTicketId =
          CompiledQuery.Compile<AccountingEntities, int, PaymentDetail>
                ((context, TicketId) => context.PaymentDetails.Include("AggregatePayment").FirstOrDefault(paymentDetail => paymentDetail.BetsId == TicketId));

        public IQueryable<PaymentDetail> GetPaymentDetails()
        {

            return GetAllPaymentDetails(_dbAccounting);
        }

        public PaymentDetail GetPaymentDetail(int id)
        {

            return GetPaymentDetailById(_dbAccounting, id);
        }

        private bool VerifyTicket(int betId, string secretCode)
        {
            return VerifyBetSecurityCode(_dbLotto, betId, secretCode) != null;
        }

		public bool AddPaymentDetail(PaymentDetail paymentDetailToAdd, int paymentAggregateId)
		{
            var success = false;

            // Both validators throw RulesException instead of returning false, so a failed check
            // leaves this method by exception.
            if (Validate(paymentDetailToAdd) && ValidateTicketToBePayed(paymentDetailToAdd))
			{

                // An id of zero or less keeps whatever aggregate the caller already attached to
                // the detail; a positive id that matches no row makes First throw.
                if (paymentAggregateId > 0)
                {

                    paymentDetailToAdd.AggregatePayment = _dbAccounting.AggregatePayments.First(p => p.Id == paymentAggregateId);
                }

                paymentDetailToAdd.SetTrackingData();
                // The aggregate total grows by this detail's amount, e.g. an aggregate at 500 with
                // a 120 detail becomes 620, and it takes the detail's modifier and modified date.
                paymentDetailToAdd.AggregatePayment.Amount += paymentDetailToAdd.Amount;
                paymentDetailToAdd.AggregatePayment.ModifiedBy = paymentDetailToAdd.ModifiedBy;
                paymentDetailToAdd.AggregatePayment.ModifiedDate = paymentDetailToAdd.ModifiedDate;
				_dbAccounting.AddToPaymentDetails(paymentDetailToAdd);
				success = _dbAccounting.SaveChanges() > 0;
			}

			return success;
		}

		public bool UpdatePaymentDetail(PaymentDetail paymentDetailToEdit, int paymentAggregateId, int sportBookId, DateTime date)
		{
            var success = false;

            if (Validate(paymentDetailToEdit) && ValidateTicketToBePayed(paymentDetailToEdit))
			{
				// Set trackable properties.
				var paymentDetail = GetPaymentDetail(paymentDetailToEdit.Id);
				// A deleted detail no longer counts in any aggregate, so it is not edited.
				if (paymentDetail.Status == DbStatus.Deleted) return success;
				paymentDetailToEdit.SetTrackingData(paymentDetail);
				paymentDetailToEdit.Status = paymentDetail.Status;
			    // The old amount leaves the old aggregate before the edited values are copied onto
			    // the tracked detail, so a move between aggregates debits one and credits the
			    // other; e.g. 100 in A edited to 150 in B lowers A by 100 and raises B by 150.
			    paymentDetail.AggregatePayment.Amount -= paymentDetail.Amount;
			    _dbAccounting.ApplyPropertyChanges(paymentDetail.EntityKey.EntitySetName, paymentDetailToEdit);

                if (paymentAggregateId > 0)
                {
                    paymentDetail.AggregatePayment =
                        _dbAccounting.AggregatePayments.First(p => p.Id == paymentAggregateId);
			    }
			    else
			    {
			        // With no aggregate id, a fresh aggregate is made for the given sport book,
			        // taking the detail's status and tracking data.
			        paymentDetail.AggregatePayment = new AggregatePayment
			                                             {
			                                                 SportBookId = sportBookId,
			                                                 Status = paymentDetailToEdit.Status
			                                             };
			        paymentDetail.AggregatePayment.SetTrackingData(paymentDetailToEdit);
			    }
			    // The date is set on whichever aggregate the detail ends up in, existing or new.
			    paymentDetail.AggregatePayment.Date = date;
				paymentDetail.AggregatePayment.Amount += paymentDetailToEdit.Amount;
				success = _dbAccounting.SaveChanges() > 0;
			}

			return success;
		}

		public bool DeletePaymentDetail(int id)
		{
            var paymentDetailToDelete = GetPaymentDetail(id);
            // A detail already deleted has left the aggregate's total, so it is not taken off again.
            if (paymentDetailToDelete.Status == DbStatus.Deleted) return false;

            // The status change on the tracked instance is a soft delete,
            // which GetPaymentDetails then filters out through Status == DbStatus.Active.
            paymentDetailToDelete.Status = DbStatus.Deleted;
            paymentDetailToDelete.SetTrackingData(paymentDetailToDelete);

            // The removed amount comes off the aggregate, e.g. 620 with a 120 detail goes back to
            // 500.
            paymentDetailToDelete.AggregatePayment.Amount -= paymentDetailToDelete.Amount;
            _dbAccounting.ApplyPropertyChanges(paymentDetailToDelete.EntityKey.EntitySetName, paymentDetailToDelete);

			return _dbAccounting.SaveChanges() > 0;
		}

        public PaymentDetail GetPaymentDetailForLotteryTicket(int TicketId)
        {
            return GetPaymentDetailByLotteryTicketId(_dbAccounting, TicketId);
        }

		/// <summary>
		/// Validates a <see cref="PaymentDetail"/> instance.
		/// </summary>
		private static bool Validate(PaymentDetail paymentDetailToValidate)
		{
			// Validate PaymentDetail properties.
			var errors = paymentDetailToValidate.GetErrors().ToList();

			// Any property error throws RulesException with the whole list, so true is the only
			// value returned.
			if (errors.Any())
			{
				throw new RulesException(errors);
			}
			return true;
		}

        /// <summary>
        /// Runs the same property checks as Validate and also asks the lotto context whether the
        /// bet exists with that secret code, so errors from both sources are thrown together.
        /// </summary>
        private bool ValidateTicketToBePayed(PaymentDetail paymentDetailToValidate)
        {
            // Validate PaymentDetail properties.
            var errors = paymentDetailToValidate.GetErrors().ToList();

            // An unmatched id or code adds an error to both the BetsId and SecurityCode fields,
            // since the lookup cannot tell which of the two is wrong.
            if (!VerifyTicket(paymentDetailToValidate.BetsId, paymentDetailToValidate.SecurityCode.ToString()))
            {
                errors.Add(new ErrorInfo("BetsId", "El no. de ticket no es válido."));
                errors.Add(new ErrorInfo("SecurityCode", "El código de seguridad no es válido."));
            }

            if (errors.Any())
            {
                throw new RulesException(errors);
            }
            return true;
        }
	}
}
