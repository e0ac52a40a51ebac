/*
 * Reads recharges from the entity context and voids them. GetRecharges builds an Entity SQL filter
 * for one day and, optionally, one account, counts the matches, checks the sort specification and
 * returns one page. VoidRecharge loads a recharge through GetRecharge and asks the remote
 * operation service to void it by product. Only after that does it mark the recharge voided and
 * save. Both use the one context held in _db, so the status change is saved through the same
 * context that loaded the recharge.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CommonServiceLocator;
using System;
using BrineRia.Core.Services.Recharge;
using BrineRia.Model;
using BrineRia.Lotto.Services.OperationService;

namespace BrineRia.Services.Recharge
{
    using System.Linq;

    using BrineRia.Core.Services.Recharge;
    using BrineRia.Model;

    public class RechargeService : IRechargeService
    {

        /// <summary>
        /// Every method shares this context; the parameterless constructor resolves it through the
        /// service locator.
        /// </summary>
        private readonly RechargeEntities _db;

        public RechargeService()
            : this(ServiceLocator.Current.GetInstance<RechargeEntities>())
        {
        }

        public RechargeService(RechargeEntities DB)
        {
            _db = DB;
        }

        public Model.Recharge GetRecharge(int id)
        {
            // The product is eager-loaded so VoidRecharge can read RechargeProduct.ProductId;
            // returns null when no id matches.
            return _db.Recharges
                .Include("RechargeProduct")
                .FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// Get a page and filtered by SearchText and dayOrdinal per an rechargeAccount
        /// </summary>       
        /// <param name="PageIndex">Zero-base index of the page to return</param>
        /// <param name="PageSize">Size of the page to return</param>
        /// <param name="SortColumnName">Column Name used to sort the data</param>
        /// <param name="SortColumnOrder">Sorting direction (Ascending/Descending)</param>
        /// <param name="SearchText">Text used to filter the data</param>
        /// <param name="DayOrdinal">0 is today, 1 is yesterday and so on</param>
        /// <param name="RechargeAccountId">Filter all recharge by RechargeAccountId</param>
        /// <param name="RecordsFound">output Records found based on param SearchText</param>
        /// <returns>Recharges matching all parameters values</returns>
        public IEnumerable<Model.Recharge> GetRecharges(int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, string SearchText, int DayOrdinal, int RechargeAccountId, out int RecordsFound)
        {
            int searchId;
            // When SearchText is not numeric, searchId stays 0 and the id clause is left out. For
            // example, "123" matches Id 123 or any phone number containing "123".
            bool searchIdIsNumeric = Int32.TryParse(SearchText, out searchId);
            // Today at midnight minus DayOrdinal days. With DayOrdinal 2, only recharges whose
            // Date equals the day before yesterday at 00:00 are kept.
            var referenceDate = DateTime.Today.AddDays(-DayOrdinal);
            var whereClause = new StringBuilder();
            whereClause.Append(searchIdIsNumeric ? "( it.Id = @SearchId or " : "( ");
            whereClause.Append(" it.PhoneNumber like @SearchText ) and it.Status != @DeletedStatus and it.Date = @Date ");
            // An id of zero or less skips the account filter, although the RechargeAccountId
            // parameter is still passed below.
            if (RechargeAccountId > 0)
            {
                whereClause.Append(" and it.RechargeAccount.RechargeAccountId = @RechargeAccountId");
            }

            System.Data.Entity.Core.Objects.ObjectQuery<Model.Recharge> list = this._db.Recharges
                .Include("RechargeProduct")
                .Include("RechargeAccount")
                .Where(whereClause.ToString(),
                new System.Data.Entity.Core.Objects.ObjectParameter("SearchId", searchId),
                new System.Data.Entity.Core.Objects.ObjectParameter("SearchText", "%" + SearchText + "%"),
                new System.Data.Entity.Core.Objects.ObjectParameter("DeletedStatus", (byte)BrineRia.Core.Services.RecordsStatus.Deleted),
                new System.Data.Entity.Core.Objects.ObjectParameter("Date", referenceDate),
                new System.Data.Entity.Core.Objects.ObjectParameter("RechargeAccountId", RechargeAccountId)
            );

            // The count is taken before paging, so RecordsFound is the total across all pages.
            RecordsFound = list.Count();

            // The sort name and order are concatenated into Entity SQL, so they must be dotted
            // word identifiers and an optional asc/desc keyword; anything else throws before the
            // query runs.
            if (!Regex.IsMatch(SortColumnName ?? "", @"^\w+(\.\w+)*$") || !Regex.IsMatch(SortColumnOrder ?? "", @"^(?i:asc|desc|ascending|descending)?$"))
                throw new ArgumentException("Invalid sort specification.");

            // For example, PageIndex 2 with PageSize 20 skips 40 rows and returns rows 41 to 60.
            return list.OrderBy("it." + SortColumnName + " " + SortColumnOrder).Skip(PageIndex * PageSize).Take(PageSize).ToList();
        }

        /// <summary>
        /// Validate and void a recharge
        /// </summary>
        /// <param name="rechargeId">Id of the recharge to be void</param>        
        /// <param name="terminalId">Terminal at which the recharge validation occurs</param>
        public bool VoidRecharge(int rechargeId, int terminalId, string userName, string password)
        {
            var recharge = GetRecharge(rechargeId);
            if (recharge==null)
                return false;

            // An already voided recharge is refused here, before the remote service is called
            // again.
            if (recharge.Status == (byte)RechargeStatus.Voided)
            {
                return false;
            }

            // A Viva recharge is refused before the service is contacted.
            if (recharge.RechargeProduct.ProductId == (int)RechargeProducts.Viva)
            {
                return false;
            }

            // A product with no case below leaves result at 0, so it goes straight to the local
            // status change.
            int result = 0;
            try
            {
                // Each product has its own void operation; all of them get the terminal id and the
                // recharge id as strings, plus an empty last argument.
                var op = new OperationServiceClient();
                switch (recharge.RechargeProduct.ProductId)
                {
                    case (int)RechargeProducts.Claro:
                        result = op.ClaroRechargeVoid(userName,
                                                      password,
                                                      terminalId.ToString(),
                                                      recharge.Id.ToString(),
                                                      "");
                        break;
                    case (int)RechargeProducts.Orange:
                        result = op.OrangeRechargeVoid(userName,
                                                      password,
                                                      terminalId.ToString(),
                                                      recharge.Id.ToString(),
                                                      "");
                        break;
                    case (int)RechargeProducts.Tricom:
                        result = op.TricomRechargeVoid(userName,
                                                      password,
                                                      terminalId.ToString(),
                                                      recharge.Id.ToString(),
                                                      "");
                        break;
                }
                
            }
            catch
            {
                // Any exception, including one from creating the client, becomes a nonzero result,
                // so the method returns false and the recharge is left unchanged.
                result = 1;
            }
            
            
            // Only a zero result from the service counts as success.
            if(result!=0)
                return false;
            recharge.Status = (byte)RechargeStatus.Voided;
            recharge.ModifiedDate = DateTime.Now;
            // True only when SaveChanges reports at least one written entry.
            return (_db.SaveChanges() > 0);
        }

    }
}
