/*
 * Hosts the application's navigation pages and guards shutdown: closing first asks for
 * confirmation, and once the window has closed the whole process ends.
 */
using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Windows;

namespace UniLogNav
{
    /// <summary>
    /// Interaction logic for UniLogNav.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Navigation.NavigationWindow
    {
        public string _Beenden { get; set; }

        public MainWindow()
        {
            InitializeComponent();
        }

        private void NavigationWindow_Closing(object sender, CancelEventArgs e)
        {
            // No is the default button, so pressing Enter keeps the window open; only Yes lets the
            // close go ahead.
            MessageBoxResult result = MessageBox.Show("Schließen?", _Beenden, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (result == MessageBoxResult.No) e.Cancel = true;
        }

        private void NavigationWindow_Closed_1(object sender, EventArgs e)
        {
            Environment.Exit(0);
        }




    }
}
