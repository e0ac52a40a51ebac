/*
 * Declares the recharge service contracts. They cover single recharges and their voiding, and
 * recharge accounts with balance transfers between partnerships, storing centers, sport books and
 * ban sport book groups. They also cover ban sport book groups and recharge commission profiles.
 * Several operations carry a user name and password with the call itself.
 */
using System.Collections.Generic;
using BrineRia.Model;
namespace BrineRia.Core.Services.Recharge
{
    public interface IRechargeService
    {
        /// <summary>
        /// Model.Recharge is qualified because inside namespace BrineRia.Core.Services.Recharge the
        /// bare name Recharge resolves to that namespace.
        /// </summary>
        Model.Recharge GetRecharge(int id);
        /// <summary>
        /// Paged like the other listings, with DayOrdinal and RechargeAccountId as extra filters
        /// and RecordsFound as the out count.
        /// </summary>
        IEnumerable<Model.Recharge> GetRecharges(int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, string SearchText, int DayOrdinal, int RechargeAccountId, out int RecordsFound);
        bool VoidRecharge(int rechargeId, int terminalId, string userName, string password);
    }
    public interface IRechargeAccountService
    {
        void ApplyBalances(int partnershipId, IEnumerable<RechargeBalance> rechargeBalances, string userName, string password);
        IEnumerable<RechargeBalance> GetAvailableBalances(string userName, string password);
        IEnumerable<RechargeAccount> GetPartnershipAccounts(int id);
        /// <summary>
        /// Account lookups come in single-id and id-array overloads for storing centers, sport
        /// books and ban sport book groups.
        /// </summary>
        IEnumerable<RechargeAccount> GetStoringCenterAccounts(int id);
        IEnumerable<RechargeAccount> GetStoringCenterAccounts(int[] ids);
        IEnumerable<RechargeAccount> GetSportBookAccounts(int id);
        IEnumerable<RechargeAccount> GetSportBookAccounts(int[] ids);
        IEnumerable<RechargeAccount> GetBanSportBookGroupAccounts(int id);
        IEnumerable<RechargeAccount> GetBanSportBookGroupAccounts(int[] ids);
        IEnumerable<RechargeAccountWithStoringCenter> GetRechargeAccountWithStoringCenters();
        IEnumerable<RechargeAccountWithStoringCenter> GetRechargeAccountWithStoringCenters(int storingCenterId);
        bool DeleteRechargeAccount(int id);
        IEnumerable<RechargeAccount> GetRechargeAccounts(int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, string SearchText, out int RecordsFound);
        /// <summary>
        /// RevertBalance and the transfers answer with an int instead of a bool.
        /// </summary>
        int RevertBalance(int rechargeAccountId, bool enable);
        /// <summary>
        /// Each transfer names its source and target by id, plus the product and the amount.
        /// Balance moves from partnership to storing center, then from storing center to a sport
        /// book or a group.
        /// </summary>
        int TransferParthershipBalanceToStoringCenter(int partnershipId, int storingCenterId, RechargeProducts product, decimal amount);
        int TransferStoringCenterBalanceToSportBook(int storingCenterId, int sportBookId, RechargeProducts product, decimal amount);
        int TransferStoringCenterBalanceToBanSportBookGroup(int storingCenterId, int banSportBookGroupId, RechargeProducts product, decimal amount);
    }
    public interface IRechargeBanSportBookGroupService
    {
        RechargeBanSportBookGroup GetRechargeBanSportBookGroup(int id);
        IEnumerable<RechargeBanSportBookGroup> GetRechargeBanSportBookGroups(int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, string SearchText, out int RecordsFound);
        IEnumerable<RechargeBanSportBookGroupItem> GetBanSportBookGroupItemsByStoringCenterId(int storingCenterId);
        IEnumerable<RechargeBanSportBookGroup> GetBanSportBookGroupByStoringCenterId(int storingCenterId);
        int[] GetStoringCenterIds();
        void AddRechargeBanSportBookGroup(RechargeBanSportBookGroup rechargeBanSportBookGroup);
        void UpdateRechargeBanSportBookGroup(RechargeBanSportBookGroup rechargeBanSportBookGroup);
        /// <summary>
        /// Takes the deleting user's name alongside the id.
        /// </summary>
        bool DeleteRechargeBanSportBookGroup(int id, string deletedBy);
    }
    public interface IRechargeCommissionProfileService
    {
        RechargeCommissionProfile GetRechargeCommissionProfile(int id);
        IEnumerable<RechargeCommissionProfile> GetRechargeCommissionProfiles(int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, string SearchText, out int RecordsFound);
        void AddRechargeCommissionProfile(RechargeCommissionProfile rechargeCommisionProfile);
        void UpdateRechargeCommissionProfile(RechargeCommissionProfile profile);
        bool DeleteRechargeCommissionProfile(int id);
        void AsignRechargeCommissionProfile(RechargeCommissionProfile profileToAsign);
        IEnumerable<RechargeCommissionProfileDetailValue> GetRechargeCommissionProfileDetailValues();
    }
}
