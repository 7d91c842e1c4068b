using System;
using System.Windows.Navigation;

namespace UniLogNav
{
	/// <summary>
	/// Page4.xaml 的交互逻辑
	/// </summary>
	public partial class Page4 : System.Windows.Navigation.PageFunction<Object>
    {
        private string _myFileName = Properties.Settings.Default.FullFile;
        public string MyFileName
        {
            get { return _myFileName; }
            set { _myFileName = value; }
        }


        Transfer trans4 = new Transfer();
        /// <summary>
        /// The save dialog opens while the page is being built. If the user cancels it, MyFileName
        /// keeps the stored file.
        /// </summary>
        public Page4(ref Transfer transfer)
        {
           
            InitializeComponent();

            trans4 = transfer;

            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

            // Set filter for file extension and default file extension
            dlg.FileName = "Logdata";
            dlg.DefaultExt = ".csv";
            dlg.Filter = "Data documents (.csv)|*.csv";

            Nullable<bool> result = dlg.ShowDialog();

            // ShowDialog returns a nullable bool, so only an explicit true counts as a chosen
            // file.
            if (result == true)
            {
                this.MyFileName = dlg.FileName;
                newfile.Text = dlg.FileName;
            }



        }


		// When the user clicks OK return with the result.
		private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
		{

           // If the dialog was cancelled, this stores and returns the file that was stored before.
           Properties.Settings.Default.FullFile = this.MyFileName;
           Properties.Settings.Default.Save();


			trans4.FileName = this.MyFileName;
			ReturnEventArgs<object> args = new ReturnEventArgs<object>(trans4);
			base.OnReturn(args);
		}

		// When the user clicks cancel return null.
		private void cancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			base.OnReturn(null);
		}
	}
}
