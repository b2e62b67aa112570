using System;


namespace NorlaDor.Utilities.Attributes
{
	/// <summary>
	/// 열거형 값 이름을 표시하기 위한 주석입니다.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class DisplayEnumInfoAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayEnumInfoAttribute" /> class.
		/// </summary>
		public DisplayEnumInfoAttribute()
			: this(string.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayEnumInfoAttribute" /> class.
		/// </summary>
		/// <param name="name">열거형 값이 유효하지 않을 경우 표시할 이름</param>
		public DisplayEnumInfoAttribute(string name)
			: this(name, string.Empty)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayEnumInfoAttribute" /> class.
		/// </summary>
		/// <param name="name">열거형 값이 유효하지 않을 경우 표시할 이름</param>
		/// <param name="description">열거형 값 설명</param>
		public DisplayEnumInfoAttribute(string name, string description)
		{
			// The chained constructors default both values to empty strings, so they are null only
			// when null is passed explicitly.
			_name = name;
			_description = description;
		}

		private readonly string _name;
		private readonly string _description;

		/// <summary>
		/// Gets the Name to Display
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets Description of the Enum
		/// </summary>
		public string Description
		{
			get { return _description; }
		}
	}
}
