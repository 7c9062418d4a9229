// Stand-in for the sorting contract of GlacialComponents' list view (GlacialComponents.Controls.GLVCommon),
// a third-party control that no package registry serves: the comparer-helper interface a column
// sorts through and the enumerations its columns and comparers use.
using System.Collections;

namespace GlacialComponents.Controls.GLVCommon
{
    /// <summary>
    /// A column's own sort order. Before sorting, the list view tells the helper which column is
    /// sorted and in which direction, then orders its items with <see cref="Comparer"/>.
    /// </summary>
    public interface IComparerHelper
    {
        /// <summary>
        /// The column being sorted.
        /// </summary>
        int ColumnIndex { get; set; }

        /// <summary>
        /// The comparer that orders two GLVItems.
        /// </summary>
        IComparer Comparer { get; }

        /// <summary>
        /// The direction of the sort in progress.
        /// </summary>
        GSortDirectionTypes SortDirection { get; set; }
    }

    /// <summary>
    /// Direction of a sort passed to a comparer helper.
    /// </summary>
    public enum GSortDirectionTypes
    {
        Ascending,
        Descending,
        /// <summary>
        /// The name some comparers use for <see cref="Ascending"/>.
        /// </summary>
        UP = Ascending
    }

    /// <summary>
    /// Direction a column sorts in on its next header click.
    /// </summary>
    public enum SortTypes
    {
        Ascending,
        Descending
    }

    /// <summary>
    /// How a column compares its items: by the text of its cells, or through the column's
    /// ComparerHelper.
    /// </summary>
    public enum ItemComparerTypes
    {
        String,
        Custom,
        /// <summary>
        /// The callers' other names for <see cref="Custom"/>: the column sorts through its
        /// ComparerHelper.
        /// </summary>
        CustomType = Custom,
        ICOMPARER_CUSTOM = Custom,
        ToString = Custom
    }
}
