using System;
using NorlaDor.Utilities.Attributes;


namespace NorlaDor.Utilities.Helpers
{
	/// <summary>
	/// 열거형에 대한 헬퍼 클래스입니다.
	/// </summary>
	public static class EnumHelper
	{
		/// <summary>
		/// 열거 값의 표시 이름을 반환합니다.
		/// </summary>
		/// <param name="src">이름을 표시할 열거 값</param>
		/// <returns></returns>
		public static string DisplayInfoName(this Enum src)
		{
			var fieldInfo = src.GetType().GetField(src.ToString());
			// A combined flags value or a value with no named member has no field to read.
			if (fieldInfo == null)
				return src.ToString();
			var attributes = (DisplayEnumInfoAttribute[])fieldInfo.GetCustomAttributes(typeof(DisplayEnumInfoAttribute), false);

			// Without the attribute, the plain member name is shown.
			if (attributes.Length < 1)
				return src.ToString();

			// Only the first attribute is read. AttributeUsage allows one per field by default.
			return attributes[0].Name;
		}
	}
}
