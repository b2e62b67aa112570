/*
 * Declares one read-only property, Value, of the generic type.
 */
using System;


namespace NorlaDor.Utilities.Converter
{
	public interface IConverter<T>
	{
		T Value { get; }
	}
}
