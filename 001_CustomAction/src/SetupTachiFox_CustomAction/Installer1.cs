/*
 * Setup custom action. On install it grants the built-in Users group full control of the folder
 * passed as the folder parameter, and of a data subfolder under the all-users application data
 * folder when that exists; it then runs the base Installer and adds embedded certificates to the
 * machine's trusted root store. Rollback and Uninstall run the base step first and then remove
 * certificates, and Uninstall also deletes matching files in a fixed program folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;
using CustomAction.Helper;
using Microsoft.Win32;


namespace SetupTachiFox_CustomAction {
	[RunInstaller(true)]
	public class Installer1 : Installer {

		public Installer1() {
			InitializeComponent();
		}

		/// <summary>
		/// Grants BuiltinUsers full control in two steps on one in-memory DirectorySecurity and
		/// writes it back only if both steps succeed. The first rule has no inheritance and covers
		/// the folder itself. The second is inherit-only and covers the files and subfolders
		/// beneath it. If either step reports false, the method returns before SetAccessControl and
		/// the folder's ACL on disk stays unchanged.
		/// </summary>
		private void UpdateFolderPermissions(String folder)
		{
			
			var fileRights = FileSystemRights.FullControl;
			// Using the well-known SID rather than a group name keeps the rule valid on any system
			// language; builtin SIDs need no domain, hence null.
			var sid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
			var rule = new FileSystemAccessRule(sid, fileRights,
				InheritanceFlags.None,
				PropagationFlags.NoPropagateInherit,
				AccessControlType.Allow);
			var dir = new DirectoryInfo(folder);

			DirectorySecurity dSecurity = dir.GetAccessControl(AccessControlSections.Access);
			var ok = false;
			// will replace all standard users permissions
			dSecurity.ModifyAccessRule(AccessControlModification.Set, rule, out ok);
			if (!ok) return;

			InheritanceFlags iFlags = InheritanceFlags.ObjectInherit;
			// ContainerInherit|ObjectInherit with InheritOnly passes this rule to subfolders and
			// files without applying it to the folder itself, which the first rule already covers.
			iFlags = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
			rule = new FileSystemAccessRule(sid, fileRights,
				iFlags, PropagationFlags.InheritOnly, AccessControlType.Allow);
			_ = dSecurity.ModifyAccessRule(AccessControlModification.Add,
				rule, out ok);

			if (!ok) return;

			dir.SetAccessControl(dSecurity);
		}

		

		[SecurityPermission(SecurityAction.Demand)]
		public override void Install(IDictionary stateSaver) {
            // Context.Parameters holds the name=value arguments given to the installer; this
            // folder's permissions are opened first.
            var folder = Context.Parameters["folder"];
			UpdateFolderPermissions(folder);

			var folderSaveData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Subsembly";
			// Only an existing folder is changed, because reading its access control needs the
			// directory to be there.
			if(Directory.Exists(folderSaveData))
			{
				UpdateFolderPermissions(folderSaveData);
			}

			base.Install(stateSaver);

			// Only on OS major version 6 or higher is this certificate added; Rollback applies the
			// same test before removing it.
			if(osInfo.Version.Major >= 6) {
				InstallCertificate();
			}

			InstallPortalCertificate();
		}


		[SecurityPermission(SecurityAction.Demand)]
		public override void Rollback(IDictionary savedState) {
         
            
			// The base rollback runs first; the removals below check Contains, so a certificate
			// that was never added is skipped.
			base.Rollback(savedState);

			if (osInfo.Version.Major >= 6) {
				UninstallCertificate();
			}

			UninstallPortalCertificate();
		}

		[SecurityPermission(SecurityAction.Demand)]
		public override void Uninstall(IDictionary savedState) {

			// Only the portal certificate is removed here; the other certificate stays in the root
			// store.
			base.Uninstall(savedState);

			UninstallPortalCertificate();

			// The fixed PROG_PATH is used, not the folder parameter given at install; if that
			// folder is missing, nothing more happens.
			var folder = PROG_PATH;
			if (!Directory.Exists(folder)) return;
			
			// Matches top-level files whose names contain Ini, case-insensitively on Windows, e.g.
			// Settings.ini or Initial.log.
			var files = Directory.GetFiles(folder, "*Ini*", SearchOption.TopDirectoryOnly);
			if (files == null || files.Length == 0) return;

			foreach (var f in files) {
				File.Delete(f);
			}
		}


		/// <summary>
		/// Opening the LocalMachine Root store read-write needs administrator rights; Contains
		/// compares issuer and serial number, so reinstalling adds no duplicate.
		/// </summary>
		protected void InstallCertificate() {
			var cert = new X509Certificate2(Resource1.solmenia);
			var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
			store.Open(OpenFlags.ReadWrite);
			if (!store.Certificates.Contains(cert)) {
				store.Add(cert);
			}
			store.Close();
		}

		protected void UninstallCertificate() {
			var cert = new X509Certificate2(Resource1.solmenia);
			var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
			store.Open(OpenFlags.ReadWrite);
			if (store.Certificates.Contains(cert)) {
				store.Remove(cert);
			}
			store.Close();
		}

		/// <summary>
		/// The same add-if-absent steps as InstallCertificate, for the portal certificate resource.
		/// </summary>
		protected void InstallPortalCertificate() {
			var cert = new X509Certificate2(Resource1.tachifox_solmenia_portal_ch);
			var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
			store.Open(OpenFlags.ReadWrite);
			if (!store.Certificates.Contains(cert)) {
				store.Add(cert);
			}
			store.Close();
		}

		protected void UninstallPortalCertificate() {
			var cert = new X509Certificate2(Resource1.tachifox_solmenia_portal_ch);
			var store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
			store.Open(OpenFlags.ReadWrite);
			if (store.Certificates.Contains(cert)) {
				store.Remove(cert);
			}
			store.Close();
		}


		/// <summary>
		/// These constants repeat RegistryProvider's values; declaring INI_SIGN_REG_SUBKEY before
		/// REG_HKLM_DEFAULT_SUBKEY works because constants are resolved at compile time.
		/// </summary>
		public const String INI_SIGN_REG_SUBKEY = REG_HKLM_DEFAULT_SUBKEY + @"\Signature";
		public const String REG_HKLM_DEFAULT_SUBKEY = "SOFTWARE\\Solmenia\\TachiFox\\Driver";
		public static readonly String[] REG_HKLM_SUBKEY_VALUES = { REG_HKLM_SUBKEY_VALUE_NAME_INSTALLATIONNUMBER, REG_HKLM_SUBKEY_VALUE_NAME_PROGRAM, REG_HKLM_SUBKEY_VALUE_NAME_NEXTCOMM, REG_HKLM_SUBKEY_VALUE_NAME_LASTCOMM, REG_HKLM_SUBKEY_VALUE_NAME_MAC };
		private const String REG_HKLM_SUBKEY_VALUE_NAME_INSTALLATIONNUMBER = "InstNumber";
		private const String REG_HKLM_SUBKEY_VALUE_NAME_PROGRAM = "Program";
		private const String REG_HKLM_SUBKEY_VALUE_NAME_NEXTCOMM = "NextComm";
		private const String REG_HKLM_SUBKEY_VALUE_NAME_LASTCOMM = "ExpireDate";
		private const String REG_HKLM_SUBKEY_VALUE_NAME_MAC = "MAC";
		private const String PROG_PATH = "C:\\Program Files (x86)\\TachiFox 2";
		protected OperatingSystem osInfo = Environment.OSVersion;

		private IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponentendesigner generierter Code

		/// <summary>
		/// Erforderliche Methode f√ºr die Designerunterst√ºtzung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor ge√§ndert werden.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}

		#endregion
	}

	/// <summary>
	/// Resource type to access resources
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class Resource1 {

		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		/// <summary>
		/// Constructor
		/// </summary>
		internal Resource1() {
		}

		/// <summary>
		/// Access the cache of the current resource manager
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				// The manager is created on first use and cached; its base name is this namespace
				// plus the class name.
				if ((resourceMan == null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SetupTachiFox_CustomAction.Resource1", typeof(Resource1).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Overrides the current threadÕs CurrentUICulture property for all
		/// resource lookups using this strongly typed resource class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		internal static byte[] solmenia {
			get {
				object obj = ResourceManager.GetObject("solmenia", resourceCulture);
				return ((byte[])(obj));
			}
		}

		internal static byte[] tachifox_solmenia_portal_ch {
			get {
				object obj = ResourceManager.GetObject("tachifox_solmenia_portal_ch", resourceCulture);
				return ((byte[])(obj));
			}
		}
	}
}
