// Beispiel-Host fuer die Custom Action: uebernimmt den Teil des Windows Installers
// (Installer1 anlegen, Context mit dem Parameter "folder" setzen, Install / Rollback / Uninstall
// mit einem Status-Dictionary aufrufen). Das installutil von Mono setzt Context nie und kann sie nicht hosten.
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace SetupTachiFox_CustomAction.Host {
	class Program {

		static int Main(String[] args) {
			if (args.Length < 1 || Array.IndexOf(new[] { "install", "rollback", "uninstall" }, args[0]) < 0) {
				Console.WriteLine("Aufruf: SetupTachiFox_CustomAction.Host.exe install|rollback|uninstall [Zielordner]");
				return 1;
			}
			var verb = args[0];
			var folder = Path.GetFullPath(args.Length > 1 ? args[1] : ".");
			// Der Windows Installer haelt den Status zwischen den Aufrufen in einer .InstallState-Datei
			var stateFile = Path.Combine(folder, "SetupTachiFox_CustomAction.InstallState");

			var installer = new Installer1();
			installer.Context = new InstallContext(null, new String[0]);
			installer.Context.Parameters["folder"] = folder;

			IDictionary state = new Hashtable();
			if (verb != "install" && File.Exists(stateFile)) {
				using (var s = File.OpenRead(stateFile)) {
					state = (IDictionary)new BinaryFormatter().Deserialize(s);
				}
			}

			Console.WriteLine("{0}: folder={1}", verb, folder);
			try {
				switch (verb) {
					case "install": installer.Install(state); break;
					case "rollback": installer.Rollback(state); break;
					case "uninstall": installer.Uninstall(state); break;
				}
				if (verb != "install" && File.Exists(stateFile)) {
					File.Delete(stateFile);
				}
				Console.WriteLine("{0}: ok", verb);
				return 0;
			} catch (Exception ex) {
				Console.WriteLine("{0}: {1}", verb, ex);
				return 2;
			} finally {
				if (verb == "install") {
					using (var s = File.Create(stateFile)) {
						new BinaryFormatter().Serialize(s, state);
					}
				}
			}
		}
	}
}
