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
            // Only "de-DE" gets the German file; any other culture falls back to the English
            // folder and file.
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
                default:
                    helpfileDir = Properties.Settings.Default.HelpDir_en;
                    helpfileName = Path.Combine(helpfileDir, "UniLog_e.xps");
                    break;
            }
            try
            {
                XpsDocument HelpXps = new XpsDocument(helpfileName, System.IO.FileAccess.Read);
                helpDocViewer.Document = HelpXps.GetFixedDocumentSequence();
                // Closing right after handing over the document sequence means pages must already
                // be readable without the package.
                HelpXps.Close();
            }
            catch (Exception ex)
            {
                // A missing or unreadable file leaves the viewer empty and only shows a message;
                // the page still opens.
                Console.WriteLine(ex.Message);
                MessageBox.Show(@"Copy Helpfile to Folder for saving data!", "Helpfile not available!");
            }
        }
    }
}
