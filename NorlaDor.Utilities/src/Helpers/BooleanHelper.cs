namespace NorlaDor.Utilities.Helpers
{
	/// <summary>
	/// Boolean 타입에 대한 헬퍼 클래스입니다.
	/// </summary>
	public static class BooleanHelper
	{
		/// <summary>
		/// 값이 true인 경우 true 반환
		/// </summary>
		/// <param name="src">비교 값</param>
		/// <returns>비교 결과</returns>
		public static bool IsTrue(this bool src)
		{
			// Returns the value unchanged.
			return src;
		}

		/// <summary>
		/// 값이 false인 경우 true 반환
		/// </summary>
		/// <param name="src">비교 값</param>
		/// <returns>비교 결과</returns>
		public static bool IsFalse(this bool src)
		{
			// Returns the negated value.
			return !src;
		}
	}
}
