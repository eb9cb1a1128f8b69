/*
 * Quality levels whose explicit integer values rise from Low to High.
 */
using System;

namespace Chromatica.Operators
{
    [Serializable]
    public enum HistogramQuality
    {
        Low = 140,
        Medium = 220,
        High = 400
    }
}
