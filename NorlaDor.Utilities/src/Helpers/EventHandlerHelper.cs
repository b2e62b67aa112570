using System;
using System.ComponentModel;


namespace NorlaDor.Utilities.Helpers
{
	/// <summary>
	/// 이벤트 처리와 관련된 헬퍼 클래스 입니다.
	/// </summary>
	public static class EventHandlerHelper
	{
		/// <summary>
		/// 이벤트를 발생 시킵니다.
		/// </summary>
		/// <typeparam name="TArgs">이벤트 인자 수형</typeparam>
		/// <param name="handler"><see cref="EventHandler{TEventArgs}"/></param>
		/// <param name="sender">이벤트 발행자</param>
		/// <param name="e">이벤트 인자</param>
		public static void RaiseEvent<TArgs>(this EventHandler<TArgs> handler, object sender, TArgs e)
			where TArgs : EventArgs
		{
			// A null handler means there are no subscribers, so raising the event does nothing
			// instead of throwing.
			if (handler == null)
				return;
			handler(sender, e);
		}

		/// <summary>
		/// UI 스레드인 경우 이벤트를 발생 시킵니다.
		/// </summary>
		/// <typeparam name="TArgs">이벤트 인자 수형</typeparam>
		/// <param name="handler"><see cref="EventHandler{TEventArgs}"/></param>
		/// <param name="sender">이벤트 발행자</param>
		/// <param name="e">이벤트 인자</param>
		public static void RaiseEventForUIThread<TArgs>(this EventHandler<TArgs> handler, object sender, TArgs e)
			where TArgs : EventArgs
		{
			if (handler == null)
				return;

			// Each subscriber is checked separately because subscribers may belong to controls
			// owned by different threads.
			foreach (EventHandler<TArgs> item in handler.GetInvocationList())
			{
				// Only targets that implement ISynchronizeInvoke, such as WinForms controls, can
				// be marshalled. Static handlers have a null Target and run directly.
				var target = item.Target as ISynchronizeInvoke;
				if (target != null && target.InvokeRequired)
				{
					target.Invoke(item, new object[] { sender, e });
				}
				else
				{
					// This runs synchronously on the calling thread.
					item.Invoke(sender, e);
				}
			}
		}
	}
}
