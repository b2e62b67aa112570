/*
 * Holds a value set once in the constructor and exposes it through IConverter.
 */
using System;


namespace NorlaDor.Utilities.Converter
{
	public class Converter<T> : IConverter<T>
	{
		public Converter(T value)
		{
			Value = value;
		}

		#region Implementation of IConverter<T>

		public T Value { get; private set; }

		#endregion
	}
}
