using System.Configuration;
using WelleRex;
using Xunit;

namespace TachiFox.Tests
{
    public class SettingsTests
    {
        // Mono's ConfigurationManager.RefreshSection does not reload appSettings, so what was saved
        // is read from the config file as the next start reads it.
        private static string Saved(string key)
        {
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[key].Value;
        }

        [Fact]
        public void Settings_SaveAndLanguage_WriteTheProgramConfig()
        {
            Settings before = new Settings();
            int language = Settings.Language;
            try
            {
                Settings settings = new Settings
                {
                    TimeModel = 3,
                    RapportTime = 2,
                    SelectedUserID = 7,
                    ShowImportDbData = !before.ShowImportDbData
                };
                settings.Save();
                Settings.Language = 2;

                Assert.Equal("3", Saved("TimeModel"));
                Assert.Equal("2", Saved("RapportTime"));
                Assert.Equal("7", Saved("SelectedUser"));
                Assert.Equal((!before.ShowImportDbData).ToString(), Saved("ShowImportDbData"));
                Assert.Equal("2", Saved("Language"));
            }
            finally
            {
                before.Save();
                Settings.Language = language;
            }
        }
    }
}
