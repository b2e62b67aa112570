using System;


namespace NorlaDor.Utilities.Logging
{
	/// <summary>
	/// 기본 로그 인터페이스 입니다.
	/// </summary>
	public interface ILogger
	{
		#region Public Methods

		/// <summary>
		/// 디버그 로그를 기록합니다.
		/// </summary>
		/// <param name="msg">메세지</param>
		/// <param name="ex"><see cref="Exception"/></param>
		void DebugLog(string msg, Exception ex = null);

		/// <summary>
		/// 정보 로그를 기록합니다.
		/// </summary>
		/// <param name="msg">메세지</param>
		/// <param name="ex"><see cref="Exception"/></param>
		void InfoLog(string msg, Exception ex = null);

		/// <summary>
		/// 경고 로그를 기록합니다.
		/// </summary>
		/// <param name="msg">메세지</param>
		/// <param name="ex"><see cref="Exception"/></param>
		void WarningLog(string msg, Exception ex = null);

		/// <summary>
		/// 오류 로그를 기록합니다.
		/// </summary>
		/// <param name="msg">메세지</param>
		/// <param name="ex"><see cref="Exception"/></param>
		void ErrorLog(string msg, Exception ex = null);

		/// <summary>
		/// 치명적 오류 로그를 기록합니다.
		/// </summary>
		/// <param name="msg">메세지</param>
		/// <param name="ex"><see cref="Exception"/></param>
		void FatalLog(string msg, Exception ex = null);

		#endregion
	}
}
