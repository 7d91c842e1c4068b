using System;
using System.Windows.Navigation;

namespace UniLogNav
{
	/// <summary>
	/// Page6.xaml 的交互逻辑
	/// </summary>
	public partial class Page6: PageFunction<object>
	{
		/// <summary>
		/// Holds the recording-interval choice from RB1..RB8, 0 to 7. It starts from the stored
		/// setting, so OK with no button checked saves that back.
		/// </summary>
		private int index;
		/// <summary>
		/// Holds the range choice from MB1..MB5, 0 to 4, and likewise starts from the stored
		/// setting.
		/// </summary>
		private int rindex;
		Transfer trans6 = new Transfer();
        /// <summary>
        /// The passed Transfer replaces the field's own instance, so changes made here reach the
        /// caller's object even before OK is pressed.
        /// </summary>
        public Page6(ref Transfer transfer)
		{
			this.InitializeComponent();
			trans6 = transfer;
			index = Properties.Settings.Default.Index;
			rindex = Properties.Settings.Default.Rindex;
            // Shows the stored limit value so that OK with no edit saves it back unchanged.
            gwBox.Text = Properties.Settings.Default.GW.ToString();
		}

		// When the user clicks OK return with the result.
		private void okButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// Settings are saved before the Transfer is filled, so the choices persist even though
			// the page returns straight afterwards.
			Properties.Settings.Default.Index = index;
			Properties.Settings.Default.Rindex = rindex;
			// A limit that is not a number keeps the stored one.
			if (double.TryParse(gwBox.Text, out double gwValue)) Properties.Settings.Default.GW = gwValue;
			Properties.Settings.Default.Save();



			// The saved limit is returned, so the saved value and the returned value agree.
			trans6.GW = Properties.Settings.Default.GW;
			trans6.IntervalIndex = index;
			trans6.RangeIndex = rindex;
			ReturnEventArgs<object> args = new ReturnEventArgs<object>(trans6);
			base.OnReturn(args);
		}

		// When the user clicks cancel return null.
		private void cancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			base.OnReturn(null);
		}

        /// <summary>
        /// Each Checked handler writes its index straight into the shared Transfer, so the choice
        /// is visible to the caller even after Cancel.
        /// </summary>
        private void RB1_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.index = 0;
            trans6.IntervalIndex = index;
        }

        private void RB2_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.index = 1;
            trans6.IntervalIndex = index;
        }




        private void RB3_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.index = 2;
            trans6.IntervalIndex = index;
        }

        private void RB4_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.index = 3;
            trans6.IntervalIndex = index;
        }

        private void RB5_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.index = 4;
            trans6.IntervalIndex = index;
        }

        private void RB6_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.index = 5;
            trans6.IntervalIndex = index;
        }

        private void RB7_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.index = 6;
            trans6.IntervalIndex = index;
        }

        private void RB8_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.index = 7;
            trans6.IntervalIndex = index;
        }

        private void MB1_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.rindex = 0;
            trans6.RangeIndex = rindex;
        }

        private void MB2_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.rindex = 1;
            trans6.RangeIndex = rindex;
        }

        private void MB3_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.rindex = 2;
            trans6.RangeIndex = rindex;
        }

        private void MB4_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.rindex = 3;
            trans6.RangeIndex = rindex;
        }

        private void MB5_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            this.rindex = 4;
            trans6.RangeIndex = rindex;
        }


    }
}
