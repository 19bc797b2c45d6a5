using System;

namespace BranoRex
{
	[Serializable]
	public enum LineOrientation
	{
		/// <summary>
		/// Value 0, so an unassigned LineOrientation field defaults to horizontal.
		/// </summary>
		LO_HORIZONTAL,
		LO_VERTICALITY
	}
}
