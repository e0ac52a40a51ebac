/*
 * Manages recharge commission profiles, their per-product commission details and the links that
 * tie users, terminals, sport books and storing centers to a profile, all through one
 * RechargeEntities context held for the service's lifetime. Reads either load one profile with its
 * details and products, or return a filtered, sorted page of profiles that are not deleted, built
 * as Entity SQL text. Writes change entities tracked by that shared context and commit them with a
 * single SaveChanges per method. Deletion only changes the status, and it returns false while any
 * link still points at the profile.
 */
namespace BrineRia.Services.Recharge
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Linq;
    using System.Text.RegularExpressions;
    using BrineRia.Core.Services.Recharge;
    using BrineRia.Model;
    using Recharge;
    using CommonServiceLocator;

    public class RechargeCommissionProfileService : IRechargeCommissionProfileService
    {
        /// <summary>
        /// Every method uses this context, so entities loaded in one step stay tracked and later
        /// property changes are written by SaveChanges without any explicit attach.
        /// </summary>
        private readonly RechargeEntities _db;

        /// <summary>
        /// Resolves the context from the global service locator and hands it to the other
        /// constructor.
        /// </summary>
        public RechargeCommissionProfileService()
            : this(ServiceLocator.Current.GetInstance<RechargeEntities>())
        {
        }

        public RechargeCommissionProfileService(RechargeEntities DB)
        {
            _db = DB;
        }

        #region Commission Profile Service Methods

        /// <summary>
        /// Returns null when no profile has the id, and does not filter on Status, so deleted
        /// profiles come back too. The two Include paths load each detail's RechargeProduct, which
        /// UpdateRechargeCommissionProfile reads when it matches details by ProductId.
        /// </summary>
        public RechargeCommissionProfile GetRechargeCommissionProfile(int id)
        {
            return _db.RechargeCommissionProfiles.Include("RechargeCommissionProfileDetails")
                                                 .Include("RechargeCommissionProfileDetails.RechargeProduct")
                                                 .FirstOrDefault(x => x.Id == id);
        }

        public IEnumerable<RechargeCommissionProfile> GetRechargeCommissionProfiles(int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, string SearchText, out int RecordsFound)
        {
            // The id clause is added only when SearchText parses as an integer. For example, "42"
            // gives "( it.Id = @SearchId or it.Profile like @SearchText )" with "%42%", while
            // "abc" gives only the like clause, and SearchId is still passed as 0. A null
            // SearchText becomes "%%" through String.Concat, which matches every non-null Profile.
            var commisProfiles = _db.RechargeCommissionProfiles.Where(
                @"( " + (Int32.TryParse(SearchText, out int SearchId) ? "it.Id = @SearchId or " : "") + @"it.Profile like @SearchText ) and it.Status != @DeletedStatus",
                new ObjectParameter("SearchId", SearchId), new ObjectParameter("SearchText", String.Concat(new Object[] { "%", SearchText, "%" })), new ObjectParameter("DeletedStatus", (byte)ProfileStatus.Deleted)
                );

            // The column name is pasted into the ORDER BY text, so only names made of word
            // characters are accepted. Null or anything else falls back to Id.
            string sortColumn = SortColumnName != null && Regex.IsMatch(SortColumnName, @"^\w+$") ? SortColumnName : "Id";
            // Only "desc" (trimmed, any case) sorts descending. Null, empty or any other value
            // gives "asc".
            string sortOrder = String.Equals((SortColumnOrder ?? "").Trim(), "desc", StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";

            // Count runs its own query over the filtered set before paging, so RecordsFound is the
            // total number of matches, not the size of the page.
            RecordsFound = commisProfiles.Count();
            // PageIndex is zero-based: PageIndex 2 with PageSize 10 skips 20 rows and returns rows
            // 21 to 30. ToList runs the query at this point.
            return commisProfiles.
                    OrderBy("it." + sortColumn + " " + sortOrder).Skip(PageIndex * PageSize). // ... and (skip PageIndex) pages (pages size = PageSize) in this ordering
                    Take(PageSize).ToList(); // Take only page's profiles
        }

        /// <summary>
        /// Builds a fresh entity graph instead of adding the caller's objects, and forces Status to
        /// Enable on the profile and on each detail. Each product is looked up by ProductId with
        /// First, so an unknown id throws before anything is added or saved. The details copy their
        /// audit fields from the new profile, not from the incoming detail.
        /// </summary>
        public void AddRechargeCommissionProfile(RechargeCommissionProfile rechargeCommisionProfile)
        {
            RechargeCommissionProfile profile = new RechargeCommissionProfile
            {
                // Profile
                Profile = rechargeCommisionProfile.Profile,
                // Common fields
                CreationDate = rechargeCommisionProfile.CreationDate,
                CreatedBy = rechargeCommisionProfile.CreatedBy,
                ModifiedBy = rechargeCommisionProfile.ModifiedBy,
                ModifiedDate = rechargeCommisionProfile.ModifiedDate,
                Status = (byte)ProfileStatus.Enable
            };

            // Profile Details
            foreach (RechargeCommissionProfileDetail detail in rechargeCommisionProfile.RechargeCommissionProfileDetails)
                profile.RechargeCommissionProfileDetails.Add(new RechargeCommissionProfileDetail
                {
                    // Product to commission
                    RechargeProduct = _db.RechargeProducts.First(x => x.ProductId == detail.RechargeProduct.ProductId),
                    // Amounts
                    CommisUser = detail.CommisUser,
                    CommisTerminal = detail.CommisTerminal,
                    CommisSportBook = detail.CommisSportBook,
                    CommisStoringCenter = detail.CommisStoringCenter,
                    CommisUserOverUtility = detail.CommisUserOverUtility,
                    // Common fields
                    CreationDate = profile.CreationDate,
                    CreatedBy = profile.CreatedBy,
                    ModifiedBy = profile.ModifiedBy,
                    ModifiedDate = profile.ModifiedDate,
                    Status = (byte)ProfileStatus.Enable
                });

                // Runs once after the loop, because the foreach body is only the Add statement
                // above. Adding the profile also adds its new details.
                _db.AddToRechargeCommissionProfiles(profile);

                _db.SaveChanges();
        }

        public void UpdateRechargeCommissionProfile(RechargeCommissionProfile profile)
        {
            // The id must exist, because a null result is dereferenced on the next line.
            RechargeCommissionProfile existingProfile = this.GetRechargeCommissionProfile(profile.Id);
            // Profile
            existingProfile.Profile = profile.Profile;

            // Only details that already exist are changed. Incoming details for products the
            // profile lacks are ignored, and existing details without a match keep their values.
            // No detail is added or removed, and audit fields are left as they were.
            foreach (RechargeCommissionProfileDetail detail in existingProfile.RechargeCommissionProfileDetails)
            {
                // Matches by product id, so every incoming detail needs a non-null
                // RechargeProduct. If two incoming details share a product, the first one wins.
                RechargeCommissionProfileDetail matchingDetail = profile.RechargeCommissionProfileDetails.FirstOrDefault(x => x.RechargeProduct.ProductId == detail.RechargeProduct.ProductId);
                if (matchingDetail != null)
                {
                    detail.CommisUser = matchingDetail.CommisUser;
                    detail.CommisTerminal = matchingDetail.CommisTerminal;
                    detail.CommisSportBook = matchingDetail.CommisSportBook;
                    detail.CommisStoringCenter = matchingDetail.CommisStoringCenter;
                    detail.CommisUserOverUtility = matchingDetail.CommisUserOverUtility;
                }
            }

            _db.SaveChanges();
        }

        public bool DeleteRechargeCommissionProfile(int id)
        {
            // First throws when no profile with this id is still not deleted, so deleting the same
            // profile twice throws instead of returning false. The Includes load the four link
            // collections so the counts below reflect the stored rows.
            RechargeCommissionProfile existingProfile = _db.RechargeCommissionProfiles
                                                            .Include("RechargeBanUserCommissionProfiles")
                                                            .Include("RechargeBanTerminalCommissionProfiles")
                                                            .Include("RechargeBanSportBookCommissionProfiles")
                                                            .Include("RechargeBanStoringCenterCommissionProfiles")
                                                            .First(Profile => Profile.Id.Equals(id) && Profile.Status != (byte)ProfileStatus.Deleted);

            // A link in any of the four collections blocks the delete. The method then returns
            // false without saving anything.
            if (existingProfile.RechargeBanUserCommissionProfiles.Count > 0 ||
                existingProfile.RechargeBanTerminalCommissionProfiles.Count > 0 ||
                existingProfile.RechargeBanSportBookCommissionProfiles.Count > 0 ||
                existingProfile.RechargeBanStoringCenterCommissionProfiles.Count > 0)
                return false;

            // Soft delete: the row stays, and GetRechargeCommissionProfiles filters it out by this
            // status.
            existingProfile.Status = (byte)ProfileStatus.Deleted;
            _db.SaveChanges();

            return true;
        }

        /// <summary>
        /// Makes the stored links match the lists in profileToAsign. For example, stored users
        /// {1,2} and requested {2,3}: link 1 is deleted, 2 is removed from the request because it
        /// is already in place, and 3 is searched in the whole link table. If 3 is linked to
        /// another profile, that row is moved here; otherwise a new row is added. The caller's
        /// collections are changed as a side effect.
        /// </summary>
        public void AsignRechargeCommissionProfile(RechargeCommissionProfile profileToAsign)
        {
            // Throws when the id is missing, and does not check Status, so a deleted profile can
            // still receive links.
            var profile = _db.RechargeCommissionProfiles
                                .Include("RechargeBanUserCommissionProfiles")
                                .Include("RechargeBanTerminalCommissionProfiles")
                                .Include("RechargeBanSportBookCommissionProfiles")
                                .Include("RechargeBanStoringCenterCommissionProfiles")
                                .First(x => x.Id == profileToAsign.Id);


            // Obtenemos todos los Users y Terminales a los que se les quiere cambiar el profile
            foreach (RechargeBanUserCommissionProfile item in profile.RechargeBanUserCommissionProfiles.ToArray())
            {
                // The loop runs over a ToArray snapshot because DeleteObject also removes the item
                // from the navigation collection being walked.
                RechargeBanUserCommissionProfile obj = profileToAsign.RechargeBanUserCommissionProfiles.FirstOrDefault(x => x.BanUserId == item.BanUserId);
                // Si se quito por desmarcar un elemento de la lista
                if (obj == null)
                    _db.DeleteObject(item);
                else
                    // Si todavía hace referencia al profile
                    // Solo se elimina en el lado de la lista para que no se haga el update al hacer el AddObject
                    // y no tener un dato basura en la tabla
                    profileToAsign.RechargeBanUserCommissionProfiles.Remove(obj);
            }

            // Same reconciliation for terminals, keyed on BanTerminalId.
            foreach (RechargeBanTerminalCommissionProfile item in profile.RechargeBanTerminalCommissionProfiles.ToArray())
            {
                RechargeBanTerminalCommissionProfile obj = profileToAsign.RechargeBanTerminalCommissionProfiles.FirstOrDefault(x => x.BanTerminalId == item.BanTerminalId);
                if (obj == null)
                    _db.DeleteObject(item);
                else
                    profileToAsign.RechargeBanTerminalCommissionProfiles.Remove(obj);
            }

            // Same reconciliation for sport books, keyed on BanSportBookId.
            foreach (RechargeBanSportBookCommissionProfile item in profile.RechargeBanSportBookCommissionProfiles.ToArray())
            {
                RechargeBanSportBookCommissionProfile obj = profileToAsign.RechargeBanSportBookCommissionProfiles.FirstOrDefault(x => x.BanSportBookId == item.BanSportBookId);
                if (obj == null)
                    _db.DeleteObject(item);
                else
                    profileToAsign.RechargeBanSportBookCommissionProfiles.Remove(obj);
            }

            // Same reconciliation for storing centers, keyed on BanStoringCenterId.
            foreach (RechargeBanStoringCenterCommissionProfile item in profile.RechargeBanStoringCenterCommissionProfiles.ToArray())
            {
                RechargeBanStoringCenterCommissionProfile obj = profileToAsign.RechargeBanStoringCenterCommissionProfiles.FirstOrDefault(x => x.BanStoringCenterId == item.BanStoringCenterId);
                if (obj == null)
                    _db.DeleteObject(item);
                else
                    profileToAsign.RechargeBanStoringCenterCommissionProfiles.Remove(obj);
            }

            // Hacemos un AddOrUpdate en la lista del profile para que se actualizen los registros que ya existen
            // solo los que se agregaron
            // los que se quitaron se pasaron por alto
            foreach (RechargeBanUserCommissionProfile item in profileToAsign.RechargeBanUserCommissionProfiles.ToArray())
            {
                // Searches every profile's links, not just this one's, so a user already linked
                // elsewhere is moved rather than duplicated. If several rows share the BanUserId,
                // only the first one is moved.
                var obj = _db.RechargeBanUserCommissionProfiles.FirstOrDefault(x => x.BanUserId == item.BanUserId);
                if (obj == null)
                    profile.RechargeBanUserCommissionProfiles.Add(new RechargeBanUserCommissionProfile
                    {
                        BanUserId = item.BanUserId,
                        RechargeCommissionProfile = profile
                    });
                else
                    obj.RechargeCommissionProfile = profile;
            }

            foreach (RechargeBanTerminalCommissionProfile item in profileToAsign.RechargeBanTerminalCommissionProfiles.ToArray())
            {
                // Same add-or-move rule for terminals.
                var obj = _db.RechargeBanTerminalCommissionProfiles.FirstOrDefault(x => x.BanTerminalId == item.BanTerminalId);
                if (obj == null)
                    profile.RechargeBanTerminalCommissionProfiles.Add(new RechargeBanTerminalCommissionProfile
                    {
                        BanTerminalId = item.BanTerminalId,
                        RechargeCommissionProfile = profile
                    });
                else
                    obj.RechargeCommissionProfile = profile;
            }

            foreach (RechargeBanSportBookCommissionProfile item in profileToAsign.RechargeBanSportBookCommissionProfiles.ToArray())
            {
                // Same add-or-move rule for sport books.
                var obj = _db.RechargeBanSportBookCommissionProfiles.FirstOrDefault(x => x.BanSportBookId == item.BanSportBookId);
                if (obj == null)
                    profile.RechargeBanSportBookCommissionProfiles.Add(new RechargeBanSportBookCommissionProfile
                    {
                        BanSportBookId = item.BanSportBookId,
                        RechargeCommissionProfile = profile
                    });
                else
                    obj.RechargeCommissionProfile = profile;
            }

            foreach (RechargeBanStoringCenterCommissionProfile item in profileToAsign.RechargeBanStoringCenterCommissionProfiles.ToArray())
            {
                // Same add-or-move rule for storing centers.
                var obj = _db.RechargeBanStoringCenterCommissionProfiles.FirstOrDefault(x => x.BanStoringCenterId == item.BanStoringCenterId);
                if (obj == null)
                    profile.RechargeBanStoringCenterCommissionProfiles.Add(new RechargeBanStoringCenterCommissionProfile
                    {
                        BanStoringCenterId = item.BanStoringCenterId,
                        RechargeCommissionProfile = profile
                    });
                else
                    obj.RechargeCommissionProfile = profile;
            }

            // One SaveChanges commits the deletions, moves and additions from all eight loops
            // together.
            _db.SaveChanges();
        }

        #endregion

        public IEnumerable<RechargeCommissionProfileDetailValue> GetRechargeCommissionProfileDetailValues()
        {
            // Returns every row without filtering or paging, loaded into memory.
            return _db.RechargeCommissionProfileDetailValues.ToList();
        }
    }
}
