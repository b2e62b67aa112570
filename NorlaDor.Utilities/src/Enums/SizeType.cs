using System;


namespace NorlaDor.Utilities.Enums
{
	/// <summary>
	/// 데이터 단위 타입 열거형
	/// </summary>
	public enum SizeType
	{
		/// <summary>
		/// Byte
		/// </summary>
		Byte,

		/// <summary>
		/// KByte
		/// </summary>
		KByte,

		/// <summary>
		/// MByte
		/// </summary>
		MByte,

		/// <summary>
		/// GByte
		/// </summary>
		GByte,
	}
}
