/*
 * Holds one IP lookup result and builds a display location from its country and area. The area
 * setter normalises two specific marker values when they are assigned.
 */
using System;

namespace NetAnalyzer.Unitls.Postion
{
    public class IPLocaModle
    {
        public string IP { get; set; }

        public string Country { get; set; }

        string _Area;

        public string Area
        {
            get { return _Area; }
            // A trimmed value equal to the first marker is stored as empty, and one equal to the
            // second is stored trimmed; anything else is stored unchanged. A null value throws on
            // Trim.
            set
            {

                if (value.Trim()== "特殊用途IP"){
                    _Area = "" ;
                }
                else if (value.Trim() == "电信")
                {
                    _Area = "电信";
                }
                else
                {
                    _Area = value;
                }
            }
        }

        public string Location
        {
            get
            {
                // Example: Country "A" with Area " B " gives "AB".
                return Country + Area.Trim();
            }
        }

        public IPLocaModle()
        {
            _Area = "";
        }
    }
}
