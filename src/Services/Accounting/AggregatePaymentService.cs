/*
 * Reads and writes aggregate payments, with their payment details, through one AccountingEntities
 * context held by each service instance. Lookups run static compiled queries that take that
 * context per call. Add and update validate first and stamp tracking data before saving. Deletion
 * is soft: the stored status becomes inactive. Update and delete load the existing row by id into
 * the context before applying changes.
 */
using System;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq;
using BrineRia.Core.Services.Accounting;
using BrineRia.Model;
using BrineRia.Model.Tracking;
using xVal.ServerSide;

namespace BrineRia.Services.Accounting
{
    public class AggregatePaymentService : IAggregatePaymentService
    {
        /// <summary>
        /// Entities returned by the lookups stay tracked by this context, which update and delete
        /// rely on when they apply changes to the loaded row.
        /// </summary>
        private readonly AccountingEntities _db = new AccountingEntities();

        #region Compiled Queries

        /// <summary>
        /// Compiled once and shared by every instance; it eagerly loads PaymentDetails and returns
        /// null when no id matches.
        /// </summary>
        private static readonly Func<AccountingEntities, int, AggregatePayment>
                GetAggregatePaymentById =
                    CompiledQuery.Compile<AccountingEntities, int, AggregatePayment>(
                        (context, id) => context.AggregatePayments.Include("PaymentDetails").FirstOrDefault(
                                            payment => payment.Id == id
                                            ));

        /// <summary>
        /// Date is compared for exact equality, so a stored 00:00 value does not match a query date
        /// of 10:30 on the same day.
        /// </summary>
        private static readonly Func<AccountingEntities, DateTime, int, AggregatePayment>
                GetAggregatePaymentByDateAndSportBookId =
                    CompiledQuery.Compile<AccountingEntities, DateTime, int, AggregatePayment>(
                        (context, date, id) => context.AggregatePayments.Include("PaymentDetails").FirstOrDefault(
                                            payment => payment.Date == date && payment.SportBookId == id
                                            ));


        /// <summary>
        /// Only active payments appear here, while the by-id and by-date lookups also return
        /// inactive ones.
        /// </summary>
        private static readonly Func<AccountingEntities, IQueryable<AggregatePayment>>
                GetAllAggregatePayments =
                    CompiledQuery.Compile<AccountingEntities, IQueryable<AggregatePayment>>
                    (
                        context => (from payment in context.AggregatePayments.Include("PaymentDetails")
                                    where payment.Status == BrineRia.Core.Enum.Status.Active
                                    select payment).AsQueryable()
                    );



        #endregion Compiled Queries

        public IQueryable<AggregatePayment> GetAggregatePayments()
        {
            return GetAllAggregatePayments(_db);
        }

        public AggregatePayment GetAggregatePayment(int id)
        {
            return GetAggregatePaymentById(_db, id);
        }

        public AggregatePayment GetAggregatePayment(DateTime date, int sportBookId) 
        {
            return GetAggregatePaymentByDateAndSportBookId(_db, date, sportBookId);
        }

        public bool VerifyAggregatePayment(DateTime date, int sportBookId)
        {
            // Returns true for a soft-deleted payment too, because the lookup does not filter on
            // status.
            return GetAggregatePaymentByDateAndSportBookId(_db, date, sportBookId) != null;
        }

        public bool AddAggregatePayment(AggregatePayment paymentToAdd)
        {
            bool returnValue = false;

            if (Validate(paymentToAdd))
            {
                paymentToAdd.SetTrackingData();
                _db.AddToAggregatePayments(paymentToAdd);
                // An invalid payment never gets here, because Validate throws instead of returning
                // false.
                returnValue = _db.SaveChanges() > 0;
            }

            return returnValue;
        }

        public bool UpdateAggregatePayment(AggregatePayment paymentToEdit)
        {
            bool returnValue = false;

            if (Validate(paymentToEdit))
            {
                // Loads the stored row into the context so ApplyPropertyChanges has a tracked
                // target to copy the edited values onto.
                var current = GetAggregatePayment(paymentToEdit.Id);

                paymentToEdit.SetTrackingData(current);
                // Status is kept from the stored row, so an update cannot reactivate or deactivate
                // a payment.
                paymentToEdit.Status = current.Status;

                _db.ApplyPropertyChanges(current.EntityKey.EntitySetName, paymentToEdit);
                returnValue = _db.SaveChanges() > 0;
            }

            return returnValue;
        }

        public bool DeleteAggregatePayment(int id)
        {
            var payment = GetAggregatePayment(id);
            // ApplyPropertyChanges copies the tracked object onto itself; the Status change is
            // what SaveChanges writes as the soft delete.
            payment.SetTrackingData(payment);
            payment.Status = BrineRia.Core.Enum.Status.Inactive;

            _db.ApplyPropertyChanges(payment.EntityKey.EntitySetName, payment);
            return _db.SaveChanges() > 0;
        }

        private static bool Validate(AggregatePayment paymentToValidate)
        {
            var errors = paymentToValidate.GetErrors().ToList();

            if (errors.Any())
            {
                // All validation errors go out together in one exception, so Add and Update return
                // false only when SaveChanges writes nothing.
                throw new RulesException(errors);
            }

            return true;
        }
    }
}
