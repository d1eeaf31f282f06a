/*
 * Button widths, widest to narrowest, numbered from 1.
 */
using Brarovo.Front.Api.V6Preview4.Attributes.JetBrains;

namespace Brarovo.Front.Api.V6Preview4.UI
{
	[PublicAPI]
	public enum ButtonWidth
	{
		[PublicAPI]
		Wider = 1,
		
		[PublicAPI]
		Wide,
		
		[PublicAPI]
		Normal,
		
		[PublicAPI]
		Narrow,
		
		[PublicAPI]
		Narrower,
		
		[PublicAPI]
		Supernarrow,
		
		/// <summary>
		/// Aliases Normal (value 3), so both compare equal.
		/// </summary>
		[PublicAPI]
		Default = Normal		
	}
}
