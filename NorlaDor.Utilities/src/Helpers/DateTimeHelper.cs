using System;
using NorlaDor.Utilities.Enums;


namespace NorlaDor.Utilities.Helpers
{
	/// <summary>
	/// 날짜에 대한 헬퍼 클래스입니다.
	/// </summary>
	public static class DateTimeHelper
	{
		/// <summary>
		/// 지정 날짜로부터 <param name="targetDate">target</param>의 연령을 구합니다.
		/// </summary>
		/// <param name="src">생년월일</param>
		/// <param name="isKorean">한국식 연 나이 사용 여부</param>
		/// <returns>연 나이</returns>
		public static int GetAge(this DateTime src, bool isKorean = true)
		{
			return GetAge(src, DateTime.Now, isKorean);
		}

		/// <summary>
		/// 지정 날짜로부터 <param name="targetDate">target</param>의 연령을 구합니다.
		/// </summary>
		/// <param name="src">생년월일</param>
		/// <param name="targetDate">기준 일자</param>
		/// <param name="isKorean">한국식 연 나이 사용 여부</param>
		/// <returns>연 나이</returns>
		public static int GetAge(this DateTime src, DateTime targetDate, bool isKorean)
		{
			// This is the year difference, lowered by one if the birthday has not yet come. For
			// example, born 2000-05-10 and measured on 2024-05-09 gives 23. With isKorean the
			// birthday does not count and it gives 25.
			var age = targetDate.Year - src.Year;

			// A target date on the same month and day counts as the birthday having been reached.
			if (!isKorean && (targetDate.Month < src.Month || (targetDate.Month == src.Month && targetDate.Day < src.Day)))
				age--;

			// Adds one to the year difference.
			if (isKorean)
				age++;

			return age;
		}

		/// <summary>
		/// 지정한 기준에 따라 해당 월의 시작일을 구합니다.
		/// </summary>
		/// <param name="src">기준이 되는 지정일</param>
		/// <param name="type">분기 종류</param>
		/// <returns>해당 월의 시작일</returns>
		public static DateTime GetFirstDayOfMonth(this DateTime src, DateType type = DateType.Month)
		{
			switch (type)
			{
				case DateType.Year:
					return new DateTime(src.Year, 1, 1);
				case DateType.Quarter:
					// Integer division maps each month to the start of its quarter. For example,
					// month 5 gives (4/3)*3+1 = 4.
					return new DateTime(src.Year, ((src.Month - 1) / 3) * 3 + 1, 1);
				case DateType.Month:
				// Week, Day and any unlisted value fall back to month boundaries.
				default:
					return new DateTime(src.Year, src.Month, 1);
			}
		}

		/// <summary>
		/// 지정한 기준에 따라 해당 월의 종료일을 구합니다.
		/// </summary>
		/// <param name="src">기준이 되는 지정일</param>
		/// <param name="type">분기 종류</param>
		/// <returns>해당 월의 종료일</returns>
		public static DateTime GetLastDayOfMonth(this DateTime src, DateType type = DateType.Month)
		{
			switch (type)
			{
				case DateType.Year:
					return new DateTime(src.Year, 12, 31);
				case DateType.Quarter:
					// Finds the last month of the quarter, so month 5 gives 6. Day 1 is used only
					// to count that month's days.
					var quarterDateTime = new DateTime(src.Year, ((src.Month - 1) / 3) * 3 + 3, 1);
					return new DateTime(src.Year, ((src.Month - 1) / 3) * 3 + 3, GetCountDaysOfMonth(quarterDateTime));
				case DateType.Month:
				default:
					return new DateTime(src.Year, src.Month, GetCountDaysOfMonth(src));
			}
		}

		/// <summary>
		/// 지정일로부터 해당 월의 일 수를 반환합니다.
		/// </summary>
		/// <param name="src">지정일</param>
		/// <returns>해당 월의 일 수</returns>
		public static int GetCountDaysOfMonth(this DateTime src)
		{
			// Going to the first day of the next month and back one day gives the month's last
			// day. AddMonths clamps the day, so Jan 31 still lands in February. For example, Feb
			// 10, 2024 becomes Mar 1, and minus one day gives 29.
			var nextMonthDt = src.AddMonths(1);
			var currMonthDt = new DateTime(nextMonthDt.Year, nextMonthDt.Month, 1);

			return currMonthDt.AddDays(-1).Day;
		}

		/// <summary>
		/// 평일 여부를 반환합니다.
		/// </summary>
		/// <param name="src">대상</param>
		/// <returns>평일 여부</returns>
		public static bool IsWeekDay(this DateTime src)
		{
			// Only Saturday and Sunday count as non-weekdays. Holidays are not considered.
			var dayOfWeek = src.DayOfWeek;
			if (dayOfWeek == DayOfWeek.Sunday || dayOfWeek == DayOfWeek.Saturday)
				return false;

			return true;
		}

		/// <summary>
		/// 주말 여부를 반환합니다.
		/// </summary>
		/// <param name="src">대상</param>
		/// <returns>주말 여부</returns>
		public static bool IsWeekend(this DateTime src)
		{
			return !src.IsWeekDay();
		}
	}
}
