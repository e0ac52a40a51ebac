using System.Configuration;

namespace BrineRia.Lotto.Services.Properties
{
    /// <summary>Mono's settings provider reads only the entry assembly's .config; this takes the
    /// application settings from the AppDomain's configuration file, as .NET does (test or web hosts).</summary>
    internal sealed partial class Settings
    {
        Settings() => SettingsLoaded += (sender, e) =>
        {
            if (ConfigurationManager.GetSection("applicationSettings/" + GetType().FullName) is ClientSettingsSection section)
                foreach (SettingElement setting in section.Settings) this[setting.Name] = setting.Value.ValueXml.InnerText;
        };
    }
}
