using System;
using System.Windows.Navigation;

namespace UniLogNav
{
	/// <summary>
	/// Page7.xaml 的交互逻辑
	/// </summary>
	public partial class Page7 :PageFunction<String>
    {

        public Page7()
        {
            InitializeComponent();
        }

        // When the user clicks OK exit the application.
        private void okbutton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Ends the process at once, without returning to the calling page or running the
            // window's Closing confirmation.
            Environment.Exit(0);


        }

        // When the user clicks cancel return null.
        private void nobutton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Returns to the calling page with no result.
            base.OnReturn(null);
        }
    }
}
