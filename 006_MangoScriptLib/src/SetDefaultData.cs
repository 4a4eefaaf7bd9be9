/*
 * Event data carrying one byte array, which stays null until assigned.
 */
using System;

namespace MangoScriptLib
{
    public class SetDefaultData : EventArgs
    {
        public byte[] DefaultData { get; set; }
    }
}
