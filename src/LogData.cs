/*
 * Holds one logged record: a number, a timestamp and three values, all kept as text exactly as
 * passed to the constructor, plus two numeric values set separately.
 */
namespace UniLogNav
{
    public class LogData
    {
        private string _pNumber;
        private string _pDateTime;
        private string _pValue1;
        private string _pValue2;
        private string _pValue3;

        /// <summary>
        /// Not set by the constructor, so both stay 0.0 until assigned through sValue1 and sValue2.
        /// </summary>
        private double _sValue1;
        private double _sValue2;

        public string pNumber
        {
            get { return this._pNumber; }
            set { this._pNumber = value; }
        }
        public string pDateTime
        {
            get { return this._pDateTime; }
            set { this._pDateTime = value; }
        }
        public string pValue1
        {
            get { return this._pValue1; }
            set { this._pValue1 = value; }
        }
        public double sValue1
        {
            get { return this._sValue1; }
            set { this._sValue1 = value; }
        }
        public double sValue2
        {
            get { return this._sValue2; }
            set { this._sValue2 = value; }
        }
        public string pValue2
        {
            get { return this._pValue2; }
            set { this._pValue2 = value; }
        }
        public string pValue3
        {
            get { return this._pValue3; }
            set { this._pValue3 = value; }
        }

        /// <summary>
        /// Copies the five strings without parsing or checking, so nulls and empty texts are stored
        /// as given.
        /// </summary>
        public LogData(string zvNumber, string dpDateTime, string dpValue1, string dpValue2, string dpValue3)
        {
            pNumber = zvNumber;
            pDateTime = dpDateTime;
            pValue1 = dpValue1;
            pValue2 = dpValue2;
            pValue3 = dpValue3;
        }
    }
}
