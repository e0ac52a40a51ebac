using System;
using System.Threading;

namespace BrineRia.Model.Tracking
{
    /// <summary>
    /// The audit fields an entity carries when the services stamp it.
    /// </summary>
    public interface ITrackable
    {
        string CreatedBy { get; set; }
        DateTime CreationDate { get; set; }
        string ModifiedBy { get; set; }
        DateTime? ModifiedDate { get; set; }
    }

    public static class TrackingExtensions
    {
        private static string CurrentUser
        {
            get { return Thread.CurrentPrincipal?.Identity?.Name ?? string.Empty; }
        }

        /// <summary>
        /// Stamps a new record: creator and modifier are the current user, both dates now.
        /// </summary>
        public static void SetTrackingData(this ITrackable target)
        {
            target.CreatedBy = target.ModifiedBy = CurrentUser;
            target.CreationDate = DateTime.Now;
            target.ModifiedDate = target.CreationDate;
        }

        /// <summary>
        /// Keeps the source's creation stamp and stamps the modification with the current user.
        /// </summary>
        public static void SetTrackingData(this ITrackable target, ITrackable source)
        {
            target.CreatedBy = source.CreatedBy;
            target.CreationDate = source.CreationDate;
            target.ModifiedBy = CurrentUser;
            target.ModifiedDate = DateTime.Now;
        }
    }
}
