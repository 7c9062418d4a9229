namespace AlreRo.Common.Interactive.Mapping.View
{
	/// <summary>
	/// One group of found objects, listed by its caption in a search form's category list.
	/// </summary>
	public abstract class SearchResults
	{
		#region Fields
		private object[] mFoundItems;
		#endregion

		protected SearchResults(object[] foundItems)
		{
			mFoundItems = foundItems;
		}

		/// <summary>The objects of the group (null when none).</summary>
		public object[] FoundItems
		{
			get { return mFoundItems; }
		}

		/// <summary>The caption of the group.</summary>
		public abstract override string ToString();
	}

	/// <summary>The found chart objects of one object class.</summary>
	public class ObjectClassSearchResults : SearchResults
	{
		private ZenriTixObject.ObjectClass mObjectClass;

		public ObjectClassSearchResults(ZenriTixObject.ObjectClass objectClass, ZenriTixObject[] found)
			: base(found)
		{
			mObjectClass = objectClass;
		}

		public override string ToString()
		{
			return mObjectClass.desc;
		}
	}

	/// <summary>A service a port offers: its code (a value of the facility category) and name.</summary>
	public struct PortService
	{
		public int service;
		public string desc;
	}

	/// <summary>The found port facilities that offer one service.</summary>
	public class PortServiceSearchResults : SearchResults
	{
		private PortService mService;

		public PortServiceSearchResults(PortService service, ZenriTixObject[] found)
			: base(found)
		{
			mService = service;
		}

		public override string ToString()
		{
			return mService.desc;
		}
	}
}
