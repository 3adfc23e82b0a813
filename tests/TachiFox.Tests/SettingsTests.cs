using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Microsoft.Win32;
using TachiFox.Builders.INI;
using TachiFox.GUI.ViewData;
using TachiFox.GUI.ViewData.Communication;
using TachiFox.Models.Communication;
using TachiFoxPortal;
using TalriTro.All.Lib;
using WelleRex;
using WelleRex.Models;
using WelleRex.Models.Communication;
using WelleRex.Models.INI;
using WelleRex.Models.INI.IniSignatureModel;
using WelleRex.Models.Program;
using WelleRex.Properties;
using Xunit;

namespace TachiFox.Tests
{
    /// <summary>
    /// Settings, INI and signature, registry store, activation and portal. The registry store is
    /// the reglist file under CommonApplicationData (Mono: /usr/share), whose folder the installer
    /// lays down; each test here starts with no reglist and puts back what was there.
    /// </summary>
    [Collection("Database")]
    public class SettingsTests : IDisposable
    {
        // the key App.ValidateIniAndIniSignature reads the registry signature with
        private const string RegistrySignatureKey =
            "1727AD3F7AC910FB47D6BD82A0F7091CEB47628BD8FA7746BCDE084BA7F638AB172D6A83B40CB4F18C8845DF7EBA730824B74DD437F";

        private readonly string _regDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/TachiFox/TachiFox-Driver/Data";
        private readonly string _regList;
        private readonly string _regListBefore;
        private readonly bool _regDirBefore;
        private readonly string _tempDir = Path.Combine(Path.GetTempPath(), "set-" + Guid.NewGuid().ToString("N"));

        public SettingsTests()
        {
            _regList = Path.Combine(_regDir, "reglist");
            _regDirBefore = System.IO.Directory.Exists(_regDir);
            _regListBefore = File.Exists(_regList) ? File.ReadAllText(_regList) : null;
            System.IO.Directory.CreateDirectory(_regDir);
            File.Delete(_regList);
            System.IO.Directory.CreateDirectory(_tempDir);
        }

        public void Dispose()
        {
            if (_regListBefore != null)
                File.WriteAllText(_regList, _regListBefore);
            else if (!_regDirBefore)
                System.IO.Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(_regDir)), true);
            else
                File.Delete(_regList);
            if (BaseModelData.Database != null)
            {
                BaseModelData.Database.Connection.Close();
                BaseModelData.Database = null;
            }
            System.IO.Directory.Delete(_tempDir, true);
        }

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
                    SelectedUserID = 7,
                    ShowImportDbData = !before.ShowImportDbData
                };
                settings.Save();
                Settings.Language = 2;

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

        /// <summary>
        /// An activated installation (the Inhaber row an activation stores) with its first
        /// Installation entry, as the program has them when it reaches the INI check.
        /// </summary>
        private void CreateActivatedDatabase()
        {
            TestDatabase.Open(_tempDir);

            var command = BaseModelData.Database.Connection.CreateCommand();
            command.CommandText = "UPDATE Inhaber SET InstOk = 1, Name = ?, Vorname = ?, Installation = ?, Postleitzahl = ?, Ort = ?, Email = ?, UserName = ?, Parameter = ?, SerialNumber = ? WHERE IDInhaber = 1";
            foreach (string value in new[] { "Muster", "Hans", "10123-4567-890", "3000", "Bern", "hans.muster@example.ch", "TachiFox", "20", "0123456789ABCDEF" })
            {
                command.Parameters.AddWithValue("?", value);
            }
            command.ExecuteNonQuery();
            Installation.SaveEntry(DateTime.Now, "2.5.0", 53);
        }

        /// <summary>
        /// The actions App.ValidateIniAndIniSignature hands to ResponseController when the portal
        /// cannot be reached: the creator from the registry, the request codes, their RS actions.
        /// </summary>
        private List<ResponseParameter> OfflineResponses(string iniFile)
        {
            var creator = (IniSignature.CreatorOfSignature)IniSignature.ReadFromRegistry(IniSignature.INI_SIGN_REG_SUBKEY, RegistrySignatureKey).Info.Creator;
            return IniHelper.GetReqParamsByIniSituation(creator, new Ini(iniFile), new IniSignature(Path.Combine(_tempDir, IniSignature.FileName)))
                .SelectMany(p => ResponseParameters.GetActionById(p.Id.Replace("RP", "RS"))).ToList();
        }

        private string[] OfflineActions(string iniFile)
        {
            return OfflineResponses(iniFile).Select(p => p.Action).ToArray();
        }

        [Fact]
        public void DefaultIni_IsReadBackAndSigned_AndAChangedIniFailsTheCheck()
        {
            CreateActivatedDatabase();
            string iniFile = Path.Combine(_tempDir, Ini.FileName);
            string portalUrl = "http://127.0.0.1/TachiFoxPortal";
            RegistryProvider.SetValueToHKLMSubKeyEntry("SOFTWARE\\Solmenia\\TachiFox\\Driver", "UserStoragePath", _tempDir, RegistryValueKind.String);

            // no INI yet: with the portal out of reach the start-up builds the default one
            Assert.Equal(new[] { "buildDefaultIni" }, OfflineActions(iniFile));

            Assert.True(IniBuilder.WriteDefaultIni(iniFile, Portal.NextCommMonthInterval, Portal.ExpireDateMonthInterval, portalUrl));

            Ini ini = Ini.ReadFromFile(iniFile);
            Assert.Equal("10123-4567-890", ini.Installation.InstNumber);
            Assert.Equal(1, ini.Installation.MaxUser);
            Assert.Equal(1, ini.Status.Authorized);
            Assert.Equal("hans.muster@example.ch", ini.Client.Email);
            Assert.Equal(portalUrl, ini.Portal.URL);
            Assert.False(ini.Installation.IsExpired);

            // the start-up check (App.ValidateIniAndIniSignature): creator from the registry, then the codes
            var creator = (IniSignature.CreatorOfSignature)IniSignature.ReadFromRegistry(IniSignature.INI_SIGN_REG_SUBKEY, RegistrySignatureKey).Info.Creator;
            Assert.Equal(IniSignature.CreatorOfSignature.Dashboard, creator);
            IniSignature signatureFile = new IniSignature(Path.Combine(_tempDir, IniSignature.FileName));
            Assert.Contains(IniHelper.GetReqParamsByIniSituation(creator, new Ini(iniFile), signatureFile), p => p.Id == RequestParameterValues.RP_2015);
            // the next start, INI unchanged: ResponseController accepts it and the start goes on to the main window
            Assert.True(ResponseController.ExecuteResponseForIni(OfflineResponses(iniFile)));
            Assert.True(ActivationViewData.IsInstallationAuthorized(iniFile));

            ini.Installation.MaxUser = 5;
            ini.WriteToFile();

            var requests = IniHelper.GetReqParamsByIniSituation(creator, new Ini(iniFile), signatureFile);
            Assert.Contains(requests, p => p.Id == RequestParameterValues.RP_2045);
            Assert.DoesNotContain(requests, p => p.Id == RequestParameterValues.RP_2015);
            Assert.Equal(new[] { "validateIniSignReg" }, OfflineActions(iniFile));
            // ResponseController refuses it: it gets to the message box with MsgIniFileSignatureInvalid, whose WPF Mono cannot load
            Exception refused = Record.Exception(() => ResponseController.ExecuteResponseForIni(OfflineResponses(iniFile)));
            Assert.Contains("PresentationFramework", Assert.IsType<FileNotFoundException>(refused).FileName);
            Assert.Contains("at WPFControls.WPFMessageBox.Show", refused.StackTrace);
        }

        private static Activation ActivationOf(string installation, string serialNumber)
        {
            return Activation.CreateActivation(installation, "TachiFox", "20", serialNumber, "Hans", "Muster",
                "hans.muster@example.ch", "hans.muster@example.ch", "3000", "Bern", "Schweiz", "Deutsch", false);
        }

        [Fact]
        public void Activation_WithAMadeUpSerialNumber_IsNotValid()
        {
            Activation activation = ActivationOf("10123-4567-890", "0123456789ABCDEF");

            Assert.True(activation.IsValid);
            Assert.False(activation.IsActivationValid);
            Assert.Equal(string.Format(Resources.MsgValidationActivationInvalid, "10123-4567-890"), activation.ActivationResult);
            // without the licence key no activation code can be formed at all
            Assert.Equal(string.Empty, Activation.CreateActivationCode("10123-4567-890", "TachiFox", "20"));
        }

        [Fact]
        public void Activation_WithAnEmptyField_ReportsThatFieldsError()
        {
            Activation activation = ActivationOf("", "0123456789ABCDEF");

            Assert.False(activation.IsValid);
            Assert.Equal(Resources.MsgValidationInstallationEmpty, activation["Installation"]);
            activation.Parameter = "";
            Assert.Equal(string.Format(Resources.MsgValidationParamEmpty, ""), activation["Parameter"]);
            Assert.Equal(string.Format(Resources.MsgValidationActivationInvalid, ""), activation.ActivationResult);
            Assert.False(activation.IsActivationValid);
        }

        [Fact]
        public void Portal_RefusesTheAuthentication()
        {
            TcpListener freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)freePort.LocalEndpoint).Port + "/TachiFoxPortal.asmx";
            freePort.Stop();

            // The program's portal setting (Properties.Settings, web service URL) names the stand-in, as a
            // config file would; Mono's settings provider reads no config file inside the test AppDomain.
            var settings = (ApplicationSettingsBase)typeof(Portal).Assembly.GetType("TachiFox.Properties.Settings")
                .GetProperty("Default", BindingFlags.Static | BindingFlags.Public).GetValue(null);
            settings["TachiFox_ch_tachifox_portal_TachiFoxPortal"] = url;

            using (PortalStandIn standIn = new PortalStandIn(url))
            {
                // the first Portal of the process takes the setting's address (PortalWorker's field);
                // the one ResponseController made in the INI test is dropped first
                typeof(Portal).GetField("_tFPortalInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                Portal portal = new Portal();

                Assert.Equal(url, portal.WebServiceUrl);
                Assert.False(portal.AuthenticateClient("10123-4567-890", "hans.muster@example.ch"));
                Assert.Equal(1, standIn.RefusedCalls);
            }
        }
    }
}
