/*
 * Opens the XPS help file matching the current culture in a document viewer. German culture loads
 * UniLog_d.xps from the HelpDir setting; every other culture loads UniLog_e.xps from HelpDir_en.
 * If opening fails, the package is closed and a message box asks for the help file to be copied.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Printing;
using System.Windows.Markup;

namespace UniLogNav
{
    /// <summary>
    /// Interaktionslogik für Help.xaml
    /// </summary>
    public partial class Help : Page
    {
        string helpfileDir;
        string helpfileName;
      
        public Help()
        {
            InitializeComponent();
            string lang = System.Globalization.CultureInfo.CurrentCulture.Name;
            switch (lang)
            {
                case "de-DE":
                    helpfileDir = Properties.Settings.Default.HelpDir;
                    helpfileName = Path.Combine(helpfileDir, "UniLog_d.xps");
                    break;
                case "en-US":
                    helpfileDir = Properties.Settings.Default.HelpDir_en;
                    helpfileName = Path.Combine(helpfileDir, "UniLog_e.xps");
                    break;
                // Any culture besides de-DE and en-US falls back to the English file.
                default:
                    helpfileDir = Properties.Settings.Default.HelpDir_en;
                    helpfileName = Path.Combine(helpfileDir, "UniLog_e.xps");
                    break;
            }
            XpsDocument HelpXps = null;
            try
            {
                HelpXps = new XpsDocument(helpfileName, System.IO.FileAccess.Read);
                helpDocViewer.Document = HelpXps.GetFixedDocumentSequence();
                // The package stays open, since the viewer reads each page from it when it is shown.
            }
            catch (Exception ex)
            {
                // HelpXps is still null here when the XpsDocument constructor itself threw, so
                // only a package that opened is closed.
                if (HelpXps != null) HelpXps.Close();
                Console.WriteLine(ex.Message);
                MessageBox.Show(@"Copy Helpfile to Folder for saving data!", "Helpfile not available!");
            }
        }
    }
}
