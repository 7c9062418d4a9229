/*
 * Defines enumerations used in GeoControl calls: drawing element kinds, task property bits and
 * query parameter indexes.
 */
namespace LorveDex
{
    namespace GeoControl
    {
        /// <summary>
        /// Values are implicit, running 0 through 5 in declaration order.
        /// </summary>
        public enum DrawElementType
        {
            GC_DRAW_ENC_BOUNDARY,
            GC_DRAW_SCALE_BOUNDARY,
            GC_DRAW_GRID,
            GC_DRAW_SCALE_BAR,
            GC_DRAW_MAPMARGINS,
            GC_DRAW_NORTHUP	
        }


		/// <summary>
		/// A uint base type lets 0x80000000 fit, and each member is a single distinct bit.
		/// </summary>
		public enum ATaskPropertyType : uint
        {
            A_TASK_SAFETY_NAV = 0x01,
            A_TASK_CHECK_ROUTE = 0x02,
            A_TASK_CHECK_USER_OBJECT = 0x04,

            A_TASK_SAFETY_CAUTIONS = 0x80000000,
            A_TASK_FINISHED = 0x40000000
        }
		
        public enum FindInGeoDatabaseParam
        {
            cmspGeoDatabase = 0,
            cmspDatasets = 1,
            cmspRectangle = 2,
            cmspScaleMin = 3,
            cmspScaleMax = 4,
            cmspScreenQuery = 5,
            cmspResult = 6
        }
    }
}
