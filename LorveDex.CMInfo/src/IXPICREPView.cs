/*
 * Declares the picture view's dispatch interface: a palette shading call and a get/put pair
 * sharing DispId 2 for properties selected by PropertyID.
 */
using System;
using System.Runtime.InteropServices;

namespace LorveDex.CMInfo
{
	[ComImport, Guid("A4BD42D8-DAC9-4530-9A7E-7AA499A18A7B"),InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IXPICREPView
	{
		[DispId(1)]
		void SetPalIdxShading(
			[In]
			uint palette,
			[In]
			int shading);
		
		[DispId(2)]
		object get_Property(
			[In]
			PropertyID id);
		
		[DispId(2)]
		void set_Property(
			[In]
			PropertyID id,
			[In]
			object newValue);
	}
}
