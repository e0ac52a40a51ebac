/*
 * Reads and saves the one settings row through an entity context created with each service
 * instance. Saving loads the stored row, passes it to SetTrackingData, restores the stored
 * transaction server IP and port onto the incoming object, copies its values onto the stored
 * entity, validates, then commits.
 */
#region Using Directives
using System;
using System.Linq;
using BrineRia.Core.Extensions;
using BrineRia.Core.Services.General;
using BrineRia.Model;
using BrineRia.Model.Tracking;

#endregion

namespace BrineRia.Lotto.Services.General
{
    public class SettingsService : ISettingsService
    {
        #region Properties

        public GeneralEntities DB { get; set; }

        #endregion

        #region Constructor

        public SettingsService()
        {
            DB = new GeneralEntities();
        }

        #endregion

        #region Service Methods

        public Settings GetCurrentSettings()
        {
            // Only the first row is used; any further rows are ignored.
            var SettingsObject = DB.SettingsSet.FirstOrDefault();
            if (SettingsObject == null)
                throw new NullReferenceException("Settings do not exists.");
            return SettingsObject;
        }

        /// <summary>
        ///   Saves the application settings.
        /// </summary>
        /// <param name = "SettingsToSave">The settings to save.</param>
        public void SaveApplicationSettings(Settings SettingsToSave)
        {
            var SettingsWhereToSave = GetCurrentSettings();
            SettingsToSave.SetTrackingData(SettingsWhereToSave);
            SettingsToSave.TransactionServerIP = SettingsWhereToSave.TransactionServerIP;
            SettingsToSave.TransactionServerPort = SettingsWhereToSave.TransactionServerPort;
            // ApplyPropertyChanges finds the tracked entity by the key of SettingsToSave, so that
            // object must carry the stored row's key.
            DB.ApplyPropertyChanges(SettingsWhereToSave.EntityKey.EntitySetName, SettingsToSave);
            SettingsToSave.Validate();
            // If Validate throws, SaveChanges is skipped, but this context's tracked entity
            // already holds the new values.
            DB.SaveChanges();
        }

        #endregion

    }
}
