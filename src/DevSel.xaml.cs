using System;
using System.Windows.Navigation;

namespace UniLogNav
{
	/// <summary>
	/// Interaktionslogik für DevSel.xaml
	/// </summary>
	public partial class DevSel: PageFunction<object>
	{
		/// <summary>
		/// Device type 1 to 4 as Page1 knows it; starts from the stored type.
		/// </summary>
		private int dtype;
		Transfer transdev = new Transfer();

		public DevSel(ref Transfer transfer)
		{
			this.InitializeComponent();
			transdev = transfer;
			dtype = Properties.Settings.Default.DType;
		}

		// When the user clicks OK return with the result.
		private void okButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			Properties.Settings.Default.DType = dtype;
			Properties.Settings.Default.Save();
			transdev.Dtype = dtype;
			ReturnEventArgs<object> args = new ReturnEventArgs<object>(transdev);
			base.OnReturn(args);
		}

		// When the user clicks cancel return null.
		private void cancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			base.OnReturn(null);
		}

        private void DT1_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.dtype = 1;
        }

        private void DT2_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.dtype = 2;
        }

        private void DT3_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.dtype = 3;
        }

        private void DT4_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.dtype = 4;
        }
	}
}
