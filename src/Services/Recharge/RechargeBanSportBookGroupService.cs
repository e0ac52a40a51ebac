/*
 * Reads and maintains ban sport book groups and their detail rows through a single
 * RechargeEntities context. Reads filter out soft-deleted rows by Status, and the paged search
 * builds an Entity SQL filter and sort. Writes never remove rows. Add builds fresh entities, while
 * Update and Delete load a group with its details through GetRechargeBanSportBookGroup, change the
 * tracked entities and then commit with SaveChanges.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Text.RegularExpressions;

using BrineRia.Core.Services;

using CommonServiceLocator;

using BrineRia.Model;

namespace BrineRia.Services.Recharge
{
    public class RechargeBanSportBookGroupService : BrineRia.Core.Services.Recharge.IRechargeBanSportBookGroupService
    {
        /// <summary>
        /// Every method shares this context, so entities loaded by one call stay tracked until a
        /// later SaveChanges.
        /// </summary>
        private readonly RechargeEntities _db;

        /// <summary>
        /// Resolves the context from the service locator, which must be configured before this
        /// constructor runs.
        /// </summary>
        public RechargeBanSportBookGroupService()
            : this(ServiceLocator.Current.GetInstance<RechargeEntities>())
        {
        }

        public RechargeBanSportBookGroupService(RechargeEntities DB)
        {
            _db = DB;
        }

        /// <summary>
        /// Eager-loads the details so that Update and Delete can walk them, and returns null when
        /// no group has this id.
        /// </summary>
        public RechargeBanSportBookGroup GetRechargeBanSportBookGroup(int id)
        {
            return _db.RechargeBanSportBookGroups
                .Include("RechargeBanSportBookGroupDetails")
                .FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// PageIndex is zero-based: with PageIndex 2 and PageSize 10, rows 20 to 29 of the sorted
        /// matches are returned. RecordsFound counts every match before paging.
        /// </summary>
        public IEnumerable<RechargeBanSportBookGroup> GetRechargeBanSportBookGroups(
            int PageIndex, int PageSize, string SortColumnName, string SortColumnOrder, string SearchText, out int RecordsFound)
        {
            int iSearchId;
            // A numeric search also matches on Id. For example, "42" finds Id 42 or any name
            // containing "42". When parsing fails, the SearchId parameter is still supplied, but
            // the filter text does not use it.
            bool result = Int32.TryParse(SearchText, out iSearchId);

            // A null or empty search gives "%%", which matches every non-null name.
            string distilledSearchText = string.Format("%{0}%", SearchText);

            string search = result
                ? "( it.Id = @SearchId or "
                : "( ";

            // The parentheses keep the OR terms together, so the status test applies to both of
            // them.
            const string rest = "it.Name like @SearchText ) and it.Status != @DeletedStatus";

            var query = _db.RechargeBanSportBookGroups
                .Where(search + rest,
                    new ObjectParameter("SearchId", iSearchId),
                    new ObjectParameter("SearchText", distilledSearchText),
                    new ObjectParameter("DeletedStatus", (byte)BrineRia.Core.SportsBook.Status.Deleted))
                ;

            RecordsFound = query.Count();

            // The column is pasted into Entity SQL text, so only a plain identifier is accepted,
            // and anything else sorts by Id.
            string sortColumn = SortColumnName != null && Regex.IsMatch(SortColumnName, "^[A-Za-z_][A-Za-z0-9_]*$")
                ? SortColumnName
                : "Id";
            // Only "desc" (trimmed, any case) sorts descending, while null or any other value
            // sorts ascending.
            string sortOrder = string.Equals((SortColumnOrder ?? string.Empty).Trim(), "desc", StringComparison.OrdinalIgnoreCase)
                ? "desc"
                : "asc";

            // ToList runs the query here, so the caller gets a materialized page.
            return query.OrderBy("it." + sortColumn + " " + sortOrder)
                        .Skip(PageIndex * PageSize)
                        .Take(PageSize)
                        .ToList()
            ;
        }

        /// <summary>
        /// Unlike the group query below, this one does not filter items by status.
        /// </summary>
        public IEnumerable<RechargeBanSportBookGroupItem> GetBanSportBookGroupItemsByStoringCenterId(int storingCenterId)
        {
            return _db.RechargeBanSportBookGroupItems
                .Where(x => x.StoringCenterId == storingCenterId)
                .ToList()
            ;
        }

        public IEnumerable<RechargeBanSportBookGroup> GetBanSportBookGroupByStoringCenterId(int storingCenterId)
        {
            return _db.RechargeBanSportBookGroups
                .Where(x => x.StoringCenterId == storingCenterId && x.Status != (int)BrineRia.Core.SportsBook.Status.Deleted)
                .ToList()
            ;
        }

        /// <summary>
        /// Only active groups are counted, and Distinct lists each storing center once.
        /// </summary>
        public int[] GetStoringCenterIds()
        {
            return _db.RechargeBanSportBookGroups
                .Where(x => x.Status == (int)BrineRia.Core.SportsBook.Status.Active)
                .Select(x => x.StoringCenterId)
                .Distinct()
                .ToArray()
            ;
        }

        public void AddRechargeBanSportBookGroup(RechargeBanSportBookGroup rechargeBanSportBookGroup)
        {
            // Copies the fields into a new entity rather than attaching the argument, and forces
            // the status to Active.
            var banSportBookGroup = new RechargeBanSportBookGroup
            {
                Name = rechargeBanSportBookGroup.Name,
                StoringCenterId = rechargeBanSportBookGroup.StoringCenterId,
                CreationDate = rechargeBanSportBookGroup.CreationDate,
                CreatedBy = rechargeBanSportBookGroup.CreatedBy,
                ModifiedBy = rechargeBanSportBookGroup.ModifiedBy,
                ModifiedDate = rechargeBanSportBookGroup.ModifiedDate,
                Status = (byte)BrineRia.Core.SportsBook.Status.Active,
            };

            foreach (var item in rechargeBanSportBookGroup.RechargeBanSportBookGroupDetails)
            {
                // Each detail takes its audit fields from the group, not from the incoming detail,
                // and only BanSportBookId comes from the input.
                banSportBookGroup.RechargeBanSportBookGroupDetails.Add(new RechargeBanSportBookGroupDetail
                {
                    BanSportBookId = item.BanSportBookId,
                    CreationDate = banSportBookGroup.CreationDate,
                    CreatedBy = banSportBookGroup.CreatedBy,
                    ModifiedBy = banSportBookGroup.ModifiedBy,
                    ModifiedDate = banSportBookGroup.ModifiedDate,
                    Status = (byte)BrineRia.Core.SportsBook.Status.Active
                });
            }

            _db.AddToRechargeBanSportBookGroups(banSportBookGroup);
            // A single SaveChanges inserts the group together with all its details.
            _db.SaveChanges();
        }

        public void UpdateRechargeBanSportBookGroup(RechargeBanSportBookGroup rechargeBanSportBookGroup)
        {
            var banSportBookGroup = GetRechargeBanSportBookGroup(rechargeBanSportBookGroup.Id);
            // Name is the only group field copied. Other incoming group fields are ignored.
            banSportBookGroup.Name = rechargeBanSportBookGroup.Name;

            // Every existing detail is marked deleted first, and the loop below revives the ones
            // still listed. For example, existing {1,2} with incoming {2,3} leaves 1 deleted, 2
            // active and 3 newly added.
            foreach (var detail in banSportBookGroup.RechargeBanSportBookGroupDetails)
                detail.Status = (byte)BrineRia.Core.SportsBook.Status.Deleted;
            
            foreach (var detail in rechargeBanSportBookGroup.RechargeBanSportBookGroupDetails)
            {
                // This lookup also sees details added earlier in the same loop, so a repeated
                // BanSportBookId in the input updates the row just added instead of adding a
                // second one.
                var item = banSportBookGroup.RechargeBanSportBookGroupDetails
                    .FirstOrDefault(x => x.BanSportBookId == detail.BanSportBookId);

                if (item == null)
                {
                    banSportBookGroup.RechargeBanSportBookGroupDetails.Add(new RechargeBanSportBookGroupDetail
                    {
                        BanSportBookId = detail.BanSportBookId,
                        CreatedBy = detail.CreatedBy,
                        CreationDate = detail.CreationDate,
                        ModifiedBy = detail.ModifiedBy,
                        ModifiedDate = detail.ModifiedDate,
                        Status = (byte) BrineRia.Core.SportsBook.Status.Active,
                        RechargeBanSportBookGroupId = banSportBookGroup.Id
                    });
                }
                else
                {
                    // A revived detail keeps its original creation fields, and only its status and
                    // modification fields change.
                    item.Status = (byte)BrineRia.Core.SportsBook.Status.Active;
                    item.ModifiedBy = detail.ModifiedBy;
                    item.ModifiedDate = detail.ModifiedDate;
                }
            }

            _db.SaveChanges();
        }

        /// <summary>
        /// Soft-deletes the group and all its details under one user. DateTime.Now is read
        /// separately for each entity, so their timestamps can differ slightly.
        /// </summary>
        public bool DeleteRechargeBanSportBookGroup(int id, string deletedBy)
        {
            var banSportBookGroup = GetRechargeBanSportBookGroup(id);
            banSportBookGroup.ModifiedBy = deletedBy;
            banSportBookGroup.ModifiedDate = DateTime.Now;
            banSportBookGroup.Status = (byte)BrineRia.Core.SportsBook.Status.Deleted;

            foreach(var detail in banSportBookGroup.RechargeBanSportBookGroupDetails)
            {
                detail.Status = (byte)BrineRia.Core.SportsBook.Status.Deleted;
                detail.ModifiedBy = deletedBy;
                detail.ModifiedDate = DateTime.Now;
            }

            _db.SaveChanges();
            // Returns true whenever SaveChanges completes without throwing.
            return true;
        }

    }
}
