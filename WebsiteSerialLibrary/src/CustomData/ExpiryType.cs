using System;
using Xenocode.Client.Attributes;

namespace WebsiteSerialLibrary.CustomData
{
	// This class is just a Base Type with a Date encapsulated. So we need
	// to do almost nothing for this type

	public class ExpiryType : DateBaseType
	{
		/// <summary>
		/// This adds no behaviour; all date handling comes from DateBaseType.
		/// </summary>
		public ExpiryType(int id, string typeCh, int idBits) : base (id, typeCh, idBits)
		{
		}
	}
}
