namespace NorlaDor.Utilities.Enums
{
	/// <summary>
	/// 월 타입 열거형
	/// </summary>
	public enum DateType
	{
		/// <summary>
		/// 연도
		/// </summary>
		Year = 0,

		/// <summary>
		/// 분기
		/// </summary>
		Quarter,
	
		/// <summary>
		/// 월
		/// </summary>
		Month,

		/// <summary>
		/// 주
		/// </summary>
		Week,

		/// <summary>
		/// 일
		/// </summary>
		Day,
	}
}
