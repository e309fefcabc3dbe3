/*
 * Base configuration with three AppConfig-bound settings, each of which falls back to a computed
 * default when unset. The fallback is stored in the backing field on first read. Later reads
 * therefore return the same value even if the environment changes.
 */
using System;
using System.Threading;
using System.IO;
using Mimevan.Tools.Config.Local;

namespace TorvoLin {

    public abstract class TBaseAppConfiguration : ITAppConfiguration {

        private String __Language = null;

        [AppConfig(Name = "Language")]
        public String Language {
            // A null or empty language falls back to the current thread's culture name, such as
            // en-US. It is read once, on first access, by whichever thread reads it first.
            get {
                if (String.IsNullOrEmpty(this.__Language)) {
                    this.__Language = Thread.CurrentThread.CurrentCulture.Name;
                }
                return this.__Language;
            }
            set {
                this.__Language = value;
            }
        }

        private String __LanguagesDirectoryPath = null;

        [AppConfig(Name = "LanguagesDirectoryPath")]
        public String LanguagesDirectoryPath {
            get {
                // Default path is BaseDirectory/Sytavik/Data/Languages when a Sytavik folder
                // exists there, otherwise BaseDirectory/Data/Languages.
                if (String.IsNullOrEmpty(this.__LanguagesDirectoryPath)) {
                    // The computed path is cached, so creating the Sytavik folder later does not
                    // change it. Assigning null or empty makes the next read compute it again.
                    String baseDirectoryPath = AppDomain.CurrentDomain.BaseDirectory;
                    String sytavikDataPath = baseDirectoryPath;
                    String projectSytavikPath = Path.Combine(baseDirectoryPath, "Sytavik");
                    if (Directory.Exists(projectSytavikPath)) {
                        sytavikDataPath = projectSytavikPath;
                    }
                    String dataPath = Path.Combine(sytavikDataPath, "Data");
                    String langagesPath = Path.Combine(dataPath, "Languages");
                    this.__LanguagesDirectoryPath = langagesPath;
                }
                return this.__LanguagesDirectoryPath;
            }
            set {
                this.__LanguagesDirectoryPath = value;
            }
        }

        private int __UserRole = 0;

        [AppConfig(Name = "UserRole")]
        public int UserRole {
            // Zero counts as unset and is replaced by UserRoleEnum.Official on read, so a role of
            // 0 is never returned.
            get {
                if (this.__UserRole == 0) {
                    this.__UserRole = UserRoleEnum.Official;
                }
                return this.__UserRole;
            }
            set {
                this.__UserRole = value;
            }
        }
    }
}
