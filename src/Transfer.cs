/*
 * Carries settings and results between the navigation pages as one mutable object. Page4, Page5
 * and Page6 receive it by reference, write their choices into it and hand it back through
 * ReturnEventArgs. Every member is a plain field behind a get/set property with no checks, so any
 * value, including a null string, is stored exactly as given.
 */
namespace UniLogNav
{
    public class Transfer
    {
        string _portname1, _portname2;
        int _baudrate;
        string mypath;
        /// <summary>
        /// Backs IntervalIndex; Page6 sets it from RB1..RB8 to 0 through 7 and otherwise from the
        /// stored Index setting.
        /// </summary>
        int intervalIndex;
        bool checkstate;
        /// <summary>
        /// Backs FileName. Page4 and Page5 set it to the chosen file, or to the stored FullFile
        /// setting when their file dialog was cancelled.
        /// </summary>
        string filename;
        bool stoprec, serok;
        bool grafok;
        /// <summary>
        /// Backs GW. Page6 copies it from Properties.Settings.Default.GW after saving, so a limit
        /// typed as non-numeric text leaves the previously stored value here.
        /// </summary>
        double gragw;
        decimal graber;
        double mbgraf ;
        int maxpoints;
        int dtype;
        int rangeIndex;
        double _mwTHCg ;
        double _mwCH4g ;
        double _mwNMHCg;

        public double MWTHCg
        {
            get { return _mwTHCg; }
            set { _mwTHCg = value; }
        }

        public double MWCH4g
        {
            get { return _mwCH4g; }
            set { _mwCH4g = value; }
        }

        public double MWNMHCg
        {
            get { return _mwNMHCg; }
            set { _mwNMHCg = value; }
        }



        public string Mypath
        {
            get { return mypath; }
            set { mypath = value; }
        }
        public string FileName
        {
            get { return filename; }
            set { filename = value; }
        }

        public int IntervalIndex
        {
            get { return intervalIndex; }
            set { intervalIndex = value; }
        }

        public int BaudRate
        {
            get { return _baudrate; }
            set { _baudrate = value; }
        }

        public string PortName1
        {
            get { return _portname1; }
            set { _portname1 = value; }
        }
        public string PortName2
        {
            get { return _portname2; }
            set { _portname2 = value; }
        }
        public bool Checkstate
        {
            get { return checkstate; }
            set { checkstate = value; }
        }

        public bool StopRec
        {
            get { return stoprec; }
            set { stoprec = value; }
        }

        public bool SerOK
        {
            get { return serok; }
            set { serok = value; }
        }

        public bool GrafOK
        {
            get { return grafok; }
            set { grafok = value; }
        }

        public double GW
        {
            get { return gragw; }
            set { gragw = value; }
        }

        public double MbGraf
        {
            get { return mbgraf; }
            set { mbgraf = value; }
        }

        public int MaxPoints
        {
            get { return maxpoints; }
            set { maxpoints = value; }
        }
        public int Dtype
        {
            get { return dtype; }
            set { dtype = value; }
        }

        /// <summary>
        /// Range index 0 to 4, as set by Page6.
        /// </summary>
        public int RangeIndex
        {
            get { return rangeIndex; }
            set { rangeIndex = value; }
        }

        public decimal Graber
        {
            get { return graber; }
            set { graber = value; }
        }
    }
}
