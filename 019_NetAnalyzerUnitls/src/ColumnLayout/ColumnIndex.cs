/*
 * Internal enum that fixes Name at 5 and Text at 7.
 */
using Newtonsoft.Json;

namespace ColumnLayout
{
    enum ColumnIndex
    {
        Name = 5,
        Text = 7,
    }
}
