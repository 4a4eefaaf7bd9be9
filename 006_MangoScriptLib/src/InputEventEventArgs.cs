/*
 * Event data holding input and output strings, both empty rather than null until set.
 */
using System;


namespace MangoScriptLib
{
    public class InputEventEventArgs : EventArgs
    {
        public string OutputStr { get; set; } = "";
        public string InputStr { get; set; } = "";
    }
}
