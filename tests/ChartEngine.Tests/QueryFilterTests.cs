/*
 * Checks how the query filter's COM event sink runs several CheckGeoObject handlers. Sink builds
 * the sink by reflection with one combined delegate. Each case then asserts the verdict returned
 * and, through the asked list, which handlers actually ran.
 */
using System;
using System.Collections.Generic;
using LorveDex.GeoDatabase;
using Xunit;
using ehCheckGeoObject = LorveDex.GeoDatabase.EventHandlers.IGeoDatabaseQueryFilter.ehCheckGeoObject;

public class QueryFilterTests
{
	/// <summary>
	/// The query filter's COM sink with the given handlers, called in this order.
	/// </summary>
	static _IGeoDatabaseQueryFilter Sink(params ehCheckGeoObject[] handlers)
	{
		// The sink helper is looked up by name in the assembly that defines
		// IGeoDatabaseQueryFilter and created through its non-public constructor (the true
		// argument), so no COM connection is needed.
		Type type = typeof(IGeoDatabaseQueryFilter).Assembly.GetType("LorveDex.GeoDatabase.__IGeoDatabaseQueryFilter.SinkHelper");
		object sink = Activator.CreateInstance(type, true);
		type.GetField("m_delegateCheckGeoObject").SetValue(sink, Delegate.Combine(handlers));
		return (_IGeoDatabaseQueryFilter)sink;
	}

	[Fact]
	public void TheStrictestVerdictWinsAndBreakStopsTheRest()
	{
		List<string> asked = new List<string>();
		// Builds a handler that records its name in asked and returns the given verdict.
		Func<string, GDBQueryFilterResult, ehCheckGeoObject> handler = (name, res) => (s, o) => { asked.Add(name); return res; };
		ehCheckGeoObject throws = (s, o) => { throw new InvalidOperationException(); };
		IGeoObject obj = new ChartEngine.GeoObject(null, TestDatabase.BOYLAT);

		Assert.Equal(GDBQueryFilterResult.ACCEPT, Sink().CheckGeoObject(null, obj));
		Assert.Equal(GDBQueryFilterResult.ACCEPT, Sink(throws).CheckGeoObject(null, obj));
		// The throwing handler is passed over, and asked shows both a and b ran; SKIP from a
		// outranks ACCEPT from b.
		Assert.Equal(GDBQueryFilterResult.SKIP, Sink(handler("a", GDBQueryFilterResult.SKIP), throws, handler("b", GDBQueryFilterResult.ACCEPT)).CheckGeoObject(null, obj));
		Assert.Equal(new[] { "a", "b" }, asked);

		asked.Clear();
		// Once b answers BREAK, c is never called, as asked shows.
		Assert.Equal(GDBQueryFilterResult.BREAK, Sink(handler("a", GDBQueryFilterResult.SKIP), handler("b", GDBQueryFilterResult.BREAK), handler("c", GDBQueryFilterResult.ACCEPT)).CheckGeoObject(null, obj));
		Assert.Equal(new[] { "a", "b" }, asked);
	}
}
