using System;

namespace NetAnalyzer.Ping
{
    /// <summary>
    /// Holds one timestamped value.
    /// </summary>
    public class MeasureModel
    {
        //date time property 
        public DateTime DateTime { get; set; }

        //double property 
        public double Value { get; set; }
    }
}
