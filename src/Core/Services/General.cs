/*
 * Contract to read the current settings and to save new ones.
 */
using BrineRia.Model;
namespace BrineRia.Core.Services.General
{
    public interface ISettingsService
    {
        Settings GetCurrentSettings();
        void SaveApplicationSettings(Settings SettingsToSave);
    }
}
