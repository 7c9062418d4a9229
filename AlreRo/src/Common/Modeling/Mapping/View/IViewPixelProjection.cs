namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// A view state that maps positions to the view's pixels; InvokeModified tells its listeners
	/// (the view, the map layer) that the mapping changed, so they lay out and redraw again.
	/// </summary>
	public interface IViewPixelProjection
	{
		void InvokeModified();
	}
}
