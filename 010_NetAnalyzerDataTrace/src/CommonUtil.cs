/*
 * Defines one delegate type for callbacks that take no arguments and return nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace NetAnalyzer.DataTrace
{
    public delegate void TraceScaleHandler();
}
