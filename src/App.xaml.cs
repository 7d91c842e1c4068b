/*
 * Loads a localized resource dictionary into the application's merged resources and swaps it when
 * the language changes. The constructor stores the application instance and the folder of the
 * running assembly, then loads the dictionary for the current culture. SwitchLanguage sets the
 * thread's culture and UI culture, loads the dictionary for the new name and raises
 * LanguageChangedEvent so listeners can refresh.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Reflection;
using Microsoft.Research.DynamicDataDisplay.Converters;

namespace UniLogNav
{
    /// <summary>
    /// Interaktionslogik für App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static App Instance;
        public static string Directory;

        public App()
        {
            Instance = this;
            // Localization files are looked up beside the executable, not in the working
            // directory.
            Directory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            this.SetLanguageResourceDictionary(this.GetLocXAMLFilePath(System.Globalization.CultureInfo.CurrentCulture.Name));
        }
        public event System.EventHandler LanguageChangedEvent;
        public void SwitchLanguage(string inFiveCharLang)
        {
            // Returns early when the requested name already equals the current culture, so neither
            // the dictionaries nor the event are touched again.
            if (System.Globalization.CultureInfo.CurrentCulture.Name.Equals(inFiveCharLang)) return ;
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo(inFiveCharLang);
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
            this.SetLanguageResourceDictionary(this.GetLocXAMLFilePath(inFiveCharLang));
            if (this.LanguageChangedEvent != null)
            {
                this.LanguageChangedEvent(this, new EventArgs());
            }
        }

        private string GetLocXAMLFilePath(string inFiveCharLang)
        {
            string xamlFilename = "LocalizationDictionary." + inFiveCharLang + ".xaml";
            // For "de-DE" this yields Directory\de-DE\LocalizationDictionary.de-DE.xaml.
            return System.IO.Path.Combine(Directory, inFiveCharLang, xamlFilename);
        }

        private void SetLanguageResourceDictionary(string inFile)
        {
            // When the file is missing nothing changes and the current dictionary stays in place.
            if (System.IO.File.Exists(inFile))
            {
                System.Windows.ResourceDictionary dict = new System.Windows.ResourceDictionary();
                dict.Source = new Uri(inFile);
                // Finds the dictionary whose ResourceDictionaryName value starts with "Loc"; if
                // several match, the last one found is replaced.
                int idxOld = -1;
                for (int i = 0; i < this.Resources.MergedDictionaries.Count; i++)
                {
                    System.Windows.ResourceDictionary res = this.Resources.MergedDictionaries[i];
                    if (res.Contains("ResourceDictionaryName"))
                    {
                        if (res["ResourceDictionaryName"].ToString().StartsWith("Loc"))
                        {
                            idxOld = i;
                        }
                    }
                }
                // Replacing at the same index keeps its position in merge order, where later
                // dictionaries win on duplicate keys; a new file without such a name entry would
                // not be found next time, and the following switch would append instead.
                if (idxOld == -1)
                {
                    this.Resources.MergedDictionaries.Add(dict);
                }
                else
                {
                    this.Resources.MergedDictionaries[idxOld] = dict;
                }
            }
        }
    }
}
