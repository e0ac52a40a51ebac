using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Text.RegularExpressions;
using System.Transactions;
using BrineRia.Core.Services.Recharge;
using BrineRia.Model;
using CommonServiceLocator;
using BrineRia.Core.Services;
using BrineRia.Lotto.Services.OperationService;

namespace BrineRia.Services.Recharge {
    using System.Linq;
    using System.Data.Entity.Core.Objects;

    using BrineRia.Core.Services.Recharge;
    using BrineRia.Model;

    public class RechargeAccountService : IRechargeAccountService {

        public const string RECHARGE_ACCOUNT_TYPE_PARTNERSHIP = "P";
        public const string RECHARGE_ACCOUNT_TYPE_STORING_CENTER = "C";
        public const string RECHARGE_ACCOUNT_TYPE_SPORT_BOOK = "B";
        public const string RECHARGE_ACCOUNT_TYPE_SPORT_BOOK_GROUP = "G";


        private readonly RechargeEntities _db;

        public RechargeAccountService()
            : this(ServiceLocator.Current.GetInstance<RechargeEntities>())
        {
        }

        public RechargeAccountService(RechargeEntities DB)
        {
            _db = DB;
        }

        public void ApplyBalances(int partnershipId, IEnumerable<RechargeBalance> rechargeBalances, string userName, string password)
        {
            // Every balance is added to the partnership through the database procedure before the
            // remote call, in one transaction: a negative return code or a failure of the remote
            // ApplyBalances call is thrown, and then no local balance stays added.
            using (var scope = new TransactionScope())
            {
                foreach (var rechargeBalance in rechargeBalances)
                {
                    if (this.AddPartnershipBalance(partnershipId, rechargeBalance.Product, rechargeBalance.Amount) < 0)
                        throw new InvalidOperationException("The balance of product " + rechargeBalance.Product + " could not be added.");
                }
                var op = new OperationServiceClient();
                op.ApplyBalances(userName, password);
                scope.Complete();
            }
        }

        /// <summary>
        /// Returns null both when the remote service returns no data and when any exception occurs,
        /// including an unknown product id. Callers cannot tell an empty result from a failure this
        /// way.
        /// </summary>
        public IEnumerable<RechargeBalance> GetAvailableBalances(string userName, string password)
        {

            try
            {
                var op = new OperationServiceClient();

                var data = op.CheckBalances(userName, password);
                if (data == null)
                    return null;
                var balances = new List<RechargeBalance>();

                foreach (var credit in data)
                {
                    balances.Add(new RechargeBalance
                    {
                        Product = (RechargeProducts)Enum.Parse(typeof(RechargeProducts), credit.ProductId.ToString()),
                        Amount = credit.Amount,
                        CommissionPercent = credit.CommissionPercent
                    });
                }
                return balances;

            }
            catch (Exception)
            {
                //intentionally empty
            }       
            return null; 
        }



        /// <summary>
        /// Get recharge accounts for partnership
        /// </summary>
        /// <param name="id">Partnership Id</param>
        /// <returns>Partnership recharge accounts</returns>
        public IEnumerable<RechargeAccount> GetPartnershipAccounts(int id){
            return GetAccounts(RechargeAccountService.RECHARGE_ACCOUNT_TYPE_PARTNERSHIP, id);
        }

        /// <summary>
        /// Get recharge accounts for storing center
        /// </summary>
        /// <param name="id">Storing Center Id</param>
        /// <returns>Storing Center recharge accounts</returns>
        public IEnumerable<RechargeAccount> GetStoringCenterAccounts(int id)
        {
            return GetAccounts(RechargeAccountService.RECHARGE_ACCOUNT_TYPE_STORING_CENTER, id);
        }

        public IEnumerable<RechargeAccount> GetStoringCenterAccounts(int[] ids)
        {            
            return GetAccounts(RechargeAccountService.RECHARGE_ACCOUNT_TYPE_STORING_CENTER, ids);
        }

        /// <summary>
        /// Get recharge accounts for sport book
        /// </summary>
        /// <param name="id">Sport Book Id</param>
        /// <returns>Sport Book recharge accounts</returns>
        public IEnumerable<RechargeAccount> GetSportBookAccounts(int id){
            return GetAccounts(RechargeAccountService.RECHARGE_ACCOUNT_TYPE_SPORT_BOOK, id);
        }

        public IEnumerable<RechargeAccount> GetSportBookAccounts(int[] ids)
        {            
            return GetAccounts(RechargeAccountService.RECHARGE_ACCOUNT_TYPE_SPORT_BOOK, ids);
        }

        /// <summary>
        /// Get recharge accounts for Ban Sport Book Group
        /// </summary>
        /// <param name="id">Ban Sport Book Group Id</param>
        /// <returns>Ban Sport Book Group recharge accounts</returns>
        public IEnumerable<RechargeAccount> GetBanSportBookGroupAccounts(int id)
        {
            return GetAccounts(RechargeAccountService.RECHARGE_ACCOUNT_TYPE_SPORT_BOOK_GROUP, id);
        }

        public IEnumerable<RechargeAccount> GetBanSportBookGroupAccounts(int[] ids)
        {
            return GetAccounts(RechargeAccountService.RECHARGE_ACCOUNT_TYPE_SPORT_BOOK_GROUP, ids);
        }

        /// <summary>
        /// Get recharge accounts by filtering by account type and account id
        /// </summary>
        /// <param name="accountType">Account Type</param>
        /// <param name="id">Account Id</param>
        /// <returns>Recharge accounts</returns>
        private IEnumerable<RechargeAccount> GetAccounts(string accountType, int id){
            // Only accounts with Status 1 are returned; accounts in any other status, including
            // deleted ones, are left out.
            return _db.RechargeAccounts
                .Where(x => x.AccountId == id && x.AccountType == accountType && x.Status == 1)                
                .ToList();
        }
        
        private IEnumerable<RechargeAccount> GetAccounts(string accountType, int[] ids)
        {
            // Only the type and status filters run in the database. The id filter runs in memory
            // over the full list of active accounts of that type, and it is lazy, so the array is
            // read when the result is enumerated, not when the method is called.
            return _db.RechargeAccounts
                .Where(x => x.AccountType == accountType && x.Status == 1)                
                .ToList()
                .Where(x => ids.Contains(x.AccountId));
        }

        /// <summary>
        /// Compiled once per type and reused with any context instance passed to it.
        /// </summary>
        static readonly Func<RechargeEntities, int, RechargeAccount> GetRechargeAccountById = System.Data.Entity.Core.Objects.CompiledQuery.Compile<RechargeEntities, int, RechargeAccount>(

            (context, id) =>
                context.RechargeAccounts.FirstOrDefault(p => p.RechargeAccountId == id)
            );

        static readonly Func<RechargeEntities, IQueryable<RechargeAccount>> GetAllRechargeAccounts = CompiledQuery.Compile<RechargeEntities, IQueryable<RechargeAccount>>(
            context => context.RechargeAccounts.AsQueryable()
                    );

        public IEnumerable<RechargeAccountWithStoringCenter> GetRechargeAccountWithStoringCenters()
        {
            return _db.RechargeAccountWithStoringCenters.ToList();
        }

        public IEnumerable<RechargeAccountWithStoringCenter> GetRechargeAccountWithStoringCenters(int storingCenterId)
        {
            return _db.RechargeAccountWithStoringCenters.Where(x => x.StoringCenterId == storingCenterId).ToList();
        }


        /// <summary>
        /// Delete a RechargeAccount
        /// </summary>
        /// <param name="id">Id of the RechargeAccount to be deleted</param>
        /// <returns>False when the account still has a balance, otherwise true</returns>
        public bool DeleteRechargeAccount(int id)
        {
            // First throws when there is no account with this id that is not already deleted, so a
            // missing id or a second delete raises an exception instead of returning false.
            var rechargeAccount = _db.RechargeAccounts.First(a => a.RechargeAccountId.Equals(id) && a.Status != (byte)BrineRia.Core.Services.RecordsStatus.Deleted);
            // A positive balance blocks the delete. A zero or negative balance lets the account be
            // marked as deleted. The row is flagged and kept, not removed.
            if (rechargeAccount.Balance > 0)
                return false;
            rechargeAccount.Status = (byte)BrineRia.Core.Services.RecordsStatus.Deleted;
            _db.SaveChanges();
            return true;
        }

        /// <summary>
        /// Get a page and filtered by SearchText
        /// </summary>       
        /// <param name="PageIndex">Zero-base index of the page to return</param>
        /// <param name="PageSize">Size of the page to return</param>
        /// <param name="SortColumnName">Column Name used to sort the data</param>
        /// <param name="SortColumnOrder">Sorting direction (Ascending/Descending)</param>
        /// <param name="SearchText">Text used to filter the data</param>
        /// <param name="RecordsFound">output Records found based on param SearchText</param>
        /// <returns>RechargeAccounts matching all parameters values</returns>
        public IEnumerable<RechargeAccount> GetRechargeAccounts(int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, string SearchText, out int RecordsFound)
        {
            int searchId;
            // A numeric search text also matches the account id exactly, so "42" finds account 42
            // as well as names containing "42". A non-numeric text leaves searchId at 0, and the
            // id branch is left out of the query.
            bool searchIdIsNumeric = Int32.TryParse(SearchText, out searchId);                        

            System.Data.Entity.Core.Objects.ObjectQuery<RechargeAccount> list = this._db.RechargeAccounts
                          .Where((searchIdIsNumeric ? "( it.RechargeAccountId = @SearchId or " : "( ") + " it.AccountName like @SearchText ) and it.Status != @DeletedStatus",
                          new ObjectParameter("SearchId", searchId),
                          new ObjectParameter("SearchText", "%" + SearchText + "%"),
                          new ObjectParameter("DeletedStatus", (byte)RecordsStatus.Deleted));

            RecordsFound = list.Count();

            // The sort name and order are spliced into Entity SQL text rather than passed as
            // parameters, so they must match these patterns: dotted identifiers such as
            // "AccountName" or "Balance", and an optional asc/desc word. The check runs after the
            // count, so a bad sort still costs one count query before the exception.
            if (!Regex.IsMatch(SortColumnName ?? "", @"^\w+(\.\w+)*$") || !Regex.IsMatch(SortColumnOrder ?? "", @"^(?i:asc|desc|ascending|descending)?$"))
                throw new ArgumentException("Invalid sort specification.");

            // Paging is zero-based: PageIndex 2 with PageSize 25 skips 50 rows and returns at most
            // 25. The ordering has to come before Skip, because Entity SQL paging needs an ordered
            // query.
            return list.OrderBy("it." + SortColumnName + " " + SortColumnOrder).Skip(PageIndex * PageSize).Take(PageSize).ToList();
        }

        /// <summary>
        /// Runs a stored procedure and returns its integer return code. The enable flag is sent as
        /// 1 or 0. Opening the connection here assumes it is closed on entry; it is closed again
        /// whether the call succeeds or fails.
        /// </summary>
        public int RevertBalance(int rechargeAccountId, bool enable)
        {
            var cmd = this._db.Connection.CreateCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "RechargeEntities.RevertBalance";
            //@RechargeAccountId [int]
            var id = cmd.CreateParameter();
            id.ParameterName = "rechargeAccountId";
            id.Value = rechargeAccountId;
            id.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(id);
            //@enable
            var pEnable = cmd.CreateParameter();
            pEnable.ParameterName = "enable";
            pEnable.Direction = ParameterDirection.Input;
            pEnable.Value = enable ? 1 : 0;
            cmd.Parameters.Add(pEnable);
            var returnParameter = cmd.CreateParameter();
            returnParameter.Direction = ParameterDirection.ReturnValue;
            cmd.Parameters.Add(returnParameter);
            cmd.Connection.Open();
            try { cmd.ExecuteNonQuery(); }
            finally { cmd.Connection.Close(); }
            // The return value is parsed through its text, so a null return value throws.
            return int.Parse(returnParameter.Value.ToString());
        }
        
        /// <summary>
        /// Procedure to add balance of a partnership and product
        /// </summary>
        /// <param name="partnershipId">partnership</param>
        /// <param name="product">product</param>
        /// <param name="balance">amount</param>
        /// <returns>result. Less than zero for errors, zero for success.</returns>
        private int AddPartnershipBalance(int partnershipId, RechargeProducts product, decimal balance)
        {
            var cmd = this._db.Connection.CreateCommand();
            cmd.CommandType = CommandType.StoredProcedure;            
            cmd.CommandText = "RechargeEntities.AddPartnershipBalance";
            //@id [int]
            var id = cmd.CreateParameter();
            id.ParameterName = "id";
            id.Value = partnershipId;
            id.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(id);
            //@productId [int]
            var productId = cmd.CreateParameter();
            productId.ParameterName = "productId";
            productId.Value = (int)product;
            productId.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(productId);
            //@balance [decimal]
            var balanceParameter = cmd.CreateParameter();
            balanceParameter.ParameterName = "balance"; 
            balanceParameter.Direction = ParameterDirection.Input;
            balanceParameter.Value = balance;
            cmd.Parameters.Add(balanceParameter);
            var returnParameter = cmd.CreateParameter();
            returnParameter.Direction = ParameterDirection.ReturnValue;
            cmd.Parameters.Add(returnParameter);
            cmd.Connection.Open();
            try { cmd.ExecuteNonQuery(); }
            finally { cmd.Connection.Close(); }
            return int.Parse(returnParameter.Value.ToString());
        }

       
        /// <summary>
        /// Procedure to transfer balance between a storing center and partnership
        /// </summary>
        /// <param name="partnershipId">partnership</param>
        /// <param name="storingCenterId">storing center</param>
        /// <param name="product">product</param>
        /// <param name="amount">amount</param>
        /// <returns>result. Non negative for success, less than zero for errors.</returns>
        public int TransferParthershipBalanceToStoringCenter(int partnershipId, int storingCenterId, RechargeProducts product, decimal amount)
        {
            var cmd = this._db.Connection.CreateCommand();
            cmd.CommandType = CommandType.StoredProcedure;            
            cmd.CommandText = "RechargeEntities.TransferPartnershipBalance";
            //@partnershipId [int]
            var IdPartnership = cmd.CreateParameter();
            IdPartnership.ParameterName = "partnershipId";
            IdPartnership.Value = partnershipId;
            IdPartnership.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(IdPartnership);

            //@storingCenterId [int]
            var IdStoringCenter = cmd.CreateParameter();
            IdStoringCenter.ParameterName = "storingCenterId";
            IdStoringCenter.Value = storingCenterId;
            IdStoringCenter.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(IdStoringCenter);

            //@productId [int]
            var productId = cmd.CreateParameter();
            productId.ParameterName = "productId";
            productId.Value = (int)product;
            productId.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(productId);

            //@amount [decimal]
            var amountParameter = cmd.CreateParameter();
            amountParameter.ParameterName = "amount";
            amountParameter.Direction = ParameterDirection.Input;
            amountParameter.Value = amount;
            cmd.Parameters.Add(amountParameter);

            var returnParameter = cmd.CreateParameter();
            returnParameter.Direction = ParameterDirection.ReturnValue;
            cmd.Parameters.Add(returnParameter);

            cmd.Connection.Open();
            try { cmd.ExecuteNonQuery(); }
            finally { cmd.Connection.Close(); }

            return Int32.Parse(returnParameter.Value.ToString());
        }

        /// <summary>
        /// Procedure to transfer balance between a storing center and sport book
        /// </summary>
        /// <param name="storingCenterId">Id of the storing center</param>
        /// <param name="sportBookId">Id of the sportbook</param>
        /// <param name="product">product id</param>
        /// <param name="amount">amount</param>
        /// <returns>result. Non negative for success, less than zero for errors.</returns>
        public int TransferStoringCenterBalanceToSportBook(int storingCenterId, int sportBookId, RechargeProducts product, decimal amount)
        {
             var cmd = this._db.Connection.CreateCommand();
            cmd.CommandType = CommandType.StoredProcedure;            
            cmd.CommandText = "RechargeEntities.TransferStoringCenterBalance";
            //@storingCenterId [int]
            var storingCenterIdParameter = cmd.CreateParameter();
            storingCenterIdParameter.ParameterName = "storingCenterId";
            storingCenterIdParameter.Value = storingCenterId;
            storingCenterIdParameter.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(storingCenterIdParameter);

            //@sportBookId [int]
            var sportBookIdParameter = cmd.CreateParameter();
            sportBookIdParameter.ParameterName = "sportBookId";
            sportBookIdParameter.Value = sportBookId;
            sportBookIdParameter.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(sportBookIdParameter);

            //@productId [int]
            var productId = cmd.CreateParameter();
            productId.ParameterName = "productId";
            productId.Value = (int)product;
            productId.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(productId);

            //@amount [decimal]
            var amountParameter = cmd.CreateParameter();
            amountParameter.ParameterName = "amount";
            amountParameter.Direction = ParameterDirection.Input;
            amountParameter.Value = amount;
            cmd.Parameters.Add(amountParameter);

            var returnParameter = cmd.CreateParameter();
            returnParameter.Direction = ParameterDirection.ReturnValue;
            cmd.Parameters.Add(returnParameter);

            cmd.Connection.Open();
            try { cmd.ExecuteNonQuery(); }
            finally { cmd.Connection.Close(); }

            return Int32.Parse(returnParameter.Value.ToString());
        }

        /// <summary>
        /// Procedure to transfer balance between a storing center and ban sport book group
        /// </summary>
        /// <param name="storingCenterId">Id of the storing center</param>
        /// <param name="banSportBookGroupId">Id of the ban sportbook group</param>
        /// <param name="product">product id</param>
        /// <param name="amount">amount</param>
        /// <returns>result. Non negative for success, less than zero for errors.</returns>
        public int TransferStoringCenterBalanceToBanSportBookGroup(int storingCenterId, int banSportBookGroupId, RechargeProducts product, decimal amount)
        {
            var cmd = this._db.Connection.CreateCommand();
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandText = "RechargeEntities.TransferStoringCenterBalanceToBanSportBookGroup";
            //@storingCenterId [int]
            var storingCenterIdParameter = cmd.CreateParameter();
            storingCenterIdParameter.ParameterName = "storingCenterId";
            storingCenterIdParameter.Value = storingCenterId;
            storingCenterIdParameter.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(storingCenterIdParameter);

            //@banSportBookGroupId [int]
            var banSportBookGroupIdParameter = cmd.CreateParameter();
            banSportBookGroupIdParameter.ParameterName = "banSportBookGroupId";
            banSportBookGroupIdParameter.Value = banSportBookGroupId;
            banSportBookGroupIdParameter.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(banSportBookGroupIdParameter);

            //@productId [int]
            var productId = cmd.CreateParameter();
            productId.ParameterName = "productId";
            productId.Value = (int)product;
            productId.Direction = ParameterDirection.Input;
            cmd.Parameters.Add(productId);

            //@amount [decimal]
            var amountParameter = cmd.CreateParameter();
            amountParameter.ParameterName = "amount";
            amountParameter.Direction = ParameterDirection.Input;
            amountParameter.Value = amount;
            cmd.Parameters.Add(amountParameter);

            var returnParameter = cmd.CreateParameter();
            returnParameter.Direction = ParameterDirection.ReturnValue;
            cmd.Parameters.Add(returnParameter);

            cmd.Connection.Open();
            try { cmd.ExecuteNonQuery(); }
            finally { cmd.Connection.Close(); }

            return Int32.Parse(returnParameter.Value.ToString());
        }                
    }
}
