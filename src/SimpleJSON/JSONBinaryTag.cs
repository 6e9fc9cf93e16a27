/*
 * Assigns fixed numbers one to seven to seven kinds of JSON node.
 */
using System;

namespace SimpleJSON
{
	public enum JSONBinaryTag
	{
		Array         = 1,
		Class         = 2,
		Value         = 3,
		IntValue      = 4,
		DoubleValue   = 5,
		BoolValue     = 6,
		FloatValue    = 7,
	}
}
