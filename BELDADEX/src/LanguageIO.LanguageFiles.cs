using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace BELDADEX
{
	/// <summary>
	/// The language files: Language.Resource.&lt;SHORT&gt;.xml in the resource folder, each a
	/// &lt;language code="" short="" native="" english="" picCreateNew="" picUseExisting=""&gt; element
	/// holding one &lt;text key="LanguageKeys name"&gt;text&lt;/text&gt; per translated key.
	/// </summary>
	public sealed partial class LanguageIO
	{
		private const string LanguageFilePattern = "Language.Resource.*.xml";

		/// <summary>
		/// Fills availableLanguage with the description of every language file in the resource folder,
		/// keyed by its English name.
		/// </summary>
		private void LoadLanguages()
		{
			try
			{
				if (!Directory.Exists(resourcePath))
					return;

				foreach (string file in Directory.GetFiles(resourcePath, LanguageFilePattern))
				{
					try
					{
						using (XmlReader reader = XmlReader.Create(file))
						{
							reader.MoveToContent();
							LanguageDescription description = ReadLanguageDescription(reader);
							if (!string.IsNullOrEmpty(description.EnglishName))
								availableLanguage[description.EnglishName] = description;
						}
					}
					catch (Exception e)
					{
						guiLog.WriteTrace("Language file " + file + " skipped: " + e.Message, true);
					}
				}
			}
			catch (Exception e)
			{
				guiLog.WriteTrace("Failed listing the language files: \n" + e, true);
			}
		}

		/// <summary>
		/// Reads the texts of a language file into a table from key name to text, and makes the language
		/// of that file the active description.
		/// </summary>
		private bool LoadXmlLanguageResource(string file, out Hashtable languageResource)
		{
			languageResource = new Hashtable();

			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.Load(file);

			XmlElement root = document.DocumentElement;
			if (root == null)
				return false;

			foreach (XmlNode node in root.ChildNodes)
			{
				XmlElement text = node as XmlElement;
				if (text != null && text.HasAttribute("key"))
					languageResource[text.GetAttribute("key")] = text.InnerText;
			}

			using (XmlReader reader = new XmlNodeReader(root))
			{
				reader.MoveToContent();
				activeLanguageDescription = ReadLanguageDescription(reader);
			}
			return true;
		}

		private static LanguageDescription ReadLanguageDescription(XmlReader reader)
		{
			LanguageDescription description = new LanguageDescription();
			description.LanguageCode = reader.GetAttribute("code");
			description.ShortName = reader.GetAttribute("short");
			description.NativeName = reader.GetAttribute("native");
			description.EnglishName = reader.GetAttribute("english");
			description.PicCreateNewPath = reader.GetAttribute("picCreateNew");
			description.PicUseExistingPath = reader.GetAttribute("picUseExisting");
			return description;
		}

		/// <summary>
		/// The text of the key with this number (callers that hold LanguageKeys values as numbers).
		/// </summary>
		public string TransMsg(int langKey)
		{
			return TransMsg((LanguageKeys)langKey);
		}
	}
}
