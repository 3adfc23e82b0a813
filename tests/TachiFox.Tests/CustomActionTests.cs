using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Resources;
using System.Security.Cryptography.X509Certificates;
using SetupTachiFox_CustomAction;
using Xunit;

namespace TachiFox.Tests
{
    /// <summary>
    /// Rollback and Uninstall of the custom action, driven as the example host
    /// (001_CustomAction/host) drives Installer1 (Install stops at GetAccessControl on Linux).
    /// Both certificates are put into the machine's root store from the DLL's own resources first;
    /// each test leaves the store as it found it.
    /// </summary>
    public class CustomActionTests
    {
        static readonly X509Certificate2 Root = Resource("solmenia");
        static readonly X509Certificate2 Portal = Resource("tachifox_solmenia_portal_ch");

        static X509Certificate2 Resource(string name)
        {
            var rm = new ResourceManager("SetupTachiFox_CustomAction.Resource1", typeof(Installer1).Assembly);
            return new X509Certificate2((byte[])rm.GetObject(name));
        }

        static bool InStore(X509Certificate2 cert)
        {
            var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            try { return store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false).Count > 0; }
            finally { store.Close(); }
        }

        static void SetInStore(X509Certificate2 cert, bool present)
        {
            var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            if (present) store.Add(cert); else store.Remove(cert);
            store.Close();
        }

        /// <summary>Runs one verb of Installer1 with both certificates in the store, then restores the store.</summary>
        static void WithBothInStore(Action<Installer1> verb)
        {
            bool rootBefore = InStore(Root), portalBefore = InStore(Portal);
            try
            {
                SetInStore(Root, true);
                SetInStore(Portal, true);
                var installer = new Installer1();
                installer.Context = new InstallContext(null, new string[0]);
                installer.Context.Parameters["folder"] = Path.GetTempPath();
                verb(installer);
            }
            finally
            {
                SetInStore(Root, rootBefore);
                SetInStore(Portal, portalBefore);
            }
        }

        [Fact]
        public void Uninstall_RemovesPortalCertificate_KeepsRootCertificate()
        {
            WithBothInStore(installer =>
            {
                installer.Uninstall(new Hashtable());
                Assert.False(InStore(Portal));
                Assert.True(InStore(Root));
            });
        }

        [Fact]
        public void Rollback_RemovesBothCertificates()
        {
            WithBothInStore(installer =>
            {
                installer.Rollback(new Hashtable());
                Assert.False(InStore(Portal));
                // Installer1 removes the root certificate only where OSVersion.Major >= 6 (the kernel's major under Mono)
                Assert.Equal(Environment.OSVersion.Version.Major < 6, InStore(Root));
            });
        }
    }
}
