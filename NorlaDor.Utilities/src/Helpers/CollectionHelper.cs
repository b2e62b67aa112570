using System.Collections.Generic;
using System.Linq;


namespace NorlaDor.Utilities.Helpers
{
	public static class CollectionHelper
	{
		/// <summary>
		/// 컬렉션에서 조건에 맞는 항목을 제외합니다.
		/// </summary>
		/// <typeparam name="T">컬렉션 항목 유형</typeparam>
		/// <param name="src"><see cref="ICollection{T}"/></param>
		/// <param name="predicate">조건자</param>
		public static void Remove<T>(this ICollection<T> src, System.Func<T, bool> predicate)
		{
			// Matches are copied to a list first, because removing items while enumerating the
			// same collection throws InvalidOperationException.
			var removeItems = src.Where(predicate).ToList();

			// Each Remove takes one equal item, so duplicate matches are removed one per entry.
			foreach (var item in removeItems)
				src.Remove(item);
		}
	}
}
