using System;
using System.Windows.Navigation;


namespace UniLogNav
{
	/// <summary>
	/// Page5.xaml 的交互逻辑
	/// </summary>
	public partial class Page5:PageFunction<Object>
	{
        // Starts from the stored file, so OK after a cancelled dialog keeps it.
        private string _myFileName = Properties.Settings.Default.FullFile;
        public string MyFileName
        {
            get { return _myFileName; }
            set { _myFileName = value; }
        }
        Transfer trans5 = new Transfer();
        /// <summary>
        /// This field is separate from the open dialog inside the constructor, which hides it under
        /// the same name.
        /// </summary>
        Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

        public Page5(ref Transfer transfer)
        {
            InitializeComponent();
            trans5 = transfer;

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // Set filter for file extension and default file extension
            dlg.FileName = "Logdata";
            dlg.DefaultExt = ".csv";
            dlg.Filter = "Data documents (.csv)|*.csv";

            Nullable<bool> result = dlg.ShowDialog();

            // The choice is saved right away here, so the setting changes even if the user then
            // presses Cancel.
            if (result == true)
            {
                this.MyFileName = dlg.FileName;
                FileNameTextBox.Text = this.MyFileName;
                Properties.Settings.Default.FullFile = this.MyFileName;
                Properties.Settings.Default.Save();
            }

        }


		// When the user clicks OK return with the result.
		private void button1_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// Saves again on OK. If the dialog was cancelled, the stored file is saved back
			// unchanged.
			Properties.Settings.Default.FullFile = this.MyFileName;
			Properties.Settings.Default.Save();
	
			trans5.FileName = this.MyFileName;
			ReturnEventArgs<object> args = new ReturnEventArgs<object>(trans5);
			base.OnReturn(args);
		}

		// When the user clicks cancel return null.
		private void cancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			base.OnReturn(null);
		}




	}
}
