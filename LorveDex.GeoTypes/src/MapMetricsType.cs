using System;

namespace LorveDex
{
    /// <summary>
    /// Kind of geometry held by MapMetrics (the egt tag at offset 0 of its native data).
    /// </summary>
    public enum MapMetricsType
    {
        egtNotSpatial = 0,
        egtPoint = 1,
        egtLine = 2,
        egtArea = 3,
        egtLineSpline = 4,
        egtAreaSpline = 5,
        egt3DPoints = 6,
        /// <summary>
        /// Coverage area of a data set, as read from its descriptor.
        /// </summary>
        MetricsType_Coverage = 7
    }

    /// <summary>
    /// Flags of one chain (edge) of a MapMetrics polygon, as the native engine sets them.
    /// </summary>
    [Flags]
    public enum MapMetricsChainFlags
    {
    }
}
