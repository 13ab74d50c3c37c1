/*
 * Loads per-language string tables from XML files and translates keys through the loaded table. A
 * language name maps to a short code through the available-language table, the code picks a file
 * under resourcePath, and that file's table becomes the current one. English is tried when the
 * requested language fails. The tables are static, so all instances share and replace the same
 * ones.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms; 
using BELVITOR;
namespace BELDADEX
{
	/// <summary>
	/// Class LanguageIO
	/// Handles Language management and operation
	/// </summary>
	public sealed partial class LanguageIO
	{
		private string activeLanguage;
		private readonly string fallbackLanguage;
		/// <summary>
		/// Static and replaced wholesale on each load, so it is null before the first load and may
		/// be null or empty after a failed one.
		/// </summary>
		static Hashtable currentLanguageResource;
		static Hashtable availableLanguage;
		static LanguageDescription activeLanguageDescription;
		private string resourcePath;
		private LogIO guiLog;

		public LanguageIO(string activeLanguage, string resourcePath, LogIO guiLog)
		{
			this.activeLanguage = CorrectName(activeLanguage);
			this.fallbackLanguage = "English";
			this.resourcePath = resourcePath;
			this.guiLog = guiLog;
			// Must exist before LoadLanguage, whose short-name lookup iterates it; each new
			// instance replaces it for all instances.
			availableLanguage = new Hashtable();
			
			// Load Available Languages
			LoadLanguages();

			// Load default language
			LoadLanguage();
		}

		private void LoadLanguage()
		{
			// There is nothing to lock before the first load; afterwards the lock is taken on the
			// table about to be replaced.
			if (currentLanguageResource != null)
				lock (currentLanguageResource)
					LoadLanguageCore();
			else
				LoadLanguageCore();
		}

		private void LoadLanguageCore()
		{
			if (!LoadLanguageResource(activeLanguage, out currentLanguageResource)) 
			{
				guiLog.WriteTrace("Error: Language Resources not found. Using Fallback Language.", true);
				activeLanguage = fallbackLanguage;

				// If English fails too, the exception reaches the constructor or
				// SetActiveLanguage.
				if (!LoadLanguageResource(fallbackLanguage, out currentLanguageResource)) 
					throw new ArgumentException("Fallback language resources missing!");
			}
		}

		public string TransMsg(LanguageKeys langKey)
		{
			string outMsg = string.Empty;
			try {
				// A key absent from the table yields null, and ToString then throws; the exception
				// is logged and the finally block substitutes the key's enum name, so callers
				// always get some text.
				outMsg = currentLanguageResource[langKey.ToString()].ToString();
			} catch (Exception e) {
				guiLog.WriteTrace("Error with language key \n" + (e != null ? e.ToString() : null), true);
			} finally {
				if (string.IsNullOrEmpty(outMsg))
					outMsg = langKey.ToString();
			}
			//no error if we can't read it, basically 
			return outMsg;
		}

		public bool SetActiveLanguage(string language)
		{
			this.activeLanguage = CorrectName(language);
			try {
				LoadLanguage();
			} catch (Exception) {
				// activeLanguage keeps the new name, or "English" if the fallback was tried.
				return false;
			}

			return true;
		}

		// Name should be english version
		public string CorrectName(string lang)
		{
			if (string.IsNullOrEmpty(lang))
				return string.Empty;

			if (lang.ToLower() == "%deutsche%") 
				return "German";

			if (lang.ToLower() == "%english%") 
				return "English";

			if (lang.ToLower() == "deutsch") 
				return "German";

			// Compared case-sensitively, unlike the other names; unknown names pass through
			// unchanged.
			if (lang == "fran%c3%a7ais") 
				return "French";

			if (lang.ToLower() == "italiano") 
				return "Italian";

			if (lang.ToLower() == "espagnol") 
				return "Spanish";

			return lang;
		}

		public string GetActiveLanguageShort()
		{
			return GetLanguageShortName(this.activeLanguage);
		}

		public static string GetLanguageShortName(string languageEnglishName)
		{
			foreach (DictionaryEntry curLanguage in availableLanguage) {
				if (string.IsNullOrEmpty(languageEnglishName))
					continue;

				// Case-insensitive: "english" matches key "English", and a ShortName of "en"
				// returns "EN"; a value that is not a LanguageDescription is skipped.
				if (curLanguage.Key.ToString().ToLower() == languageEnglishName.ToLower()) {
					try {
						LanguageDescription curLanguageDescription = (LanguageDescription) curLanguage.Value;
						return curLanguageDescription.ShortName.ToUpper();
					} catch (Exception) {}
				}
			}

			// Also reached for an empty name or no match.
			return "EN";
		}

		private string GetResourceFileFullPath(string langShort)
		{
			// Short code "EN" gives resourcePath\Language.Resource.EN.xml.
			string langResourceFile = Path.Combine(resourcePath, "Language.Resource." + langShort + ".xml");

			if (File.Exists(langResourceFile))
				return langResourceFile;

			return string.Empty;
		}

		private bool LoadLanguageResource(string lang, out Hashtable languageResource)
		{
			Hashtable resourceTable = new Hashtable();
			bool result = false;

			try {
				string langShort = GetLanguageShortName(lang);

				string languageResourceFile = GetResourceFileFullPath(langShort);

				if (!string.IsNullOrEmpty(languageResourceFile))
				{
					if (LoadXmlLanguageResource(languageResourceFile, out resourceTable))
						result = true;
				}
				else
				{
					// No file gives null and false; an exception below gives an empty table and
					// false.
					languageResource = null;
					return false;
				}
			} catch (Exception e) {
				result = false;
				guiLog.WriteTrace("Failed loading language resources: \n" + e, true);
			}

			languageResource = resourceTable;
			return result;
		}

		public string ActiveLanguage
		{
			get { 
				return activeLanguage;
			}
			set {
				// Neither normalized by CorrectName nor reloaded, unlike SetActiveLanguage.
				activeLanguage = value;
			}
		}

		public Hashtable AvailableLanguages 
		{ 
			get { return availableLanguage; } 
		}

		public LanguageDescription ActiveLanguageDescription
		{
			get { return activeLanguageDescription; }
		}
	}
}
