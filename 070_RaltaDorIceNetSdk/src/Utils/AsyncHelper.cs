/*
 * Runs asynchronous delegates to completion on the calling thread by starting them through a
 * shared TaskFactory on the default thread-pool scheduler, unwrapping the task the delegate
 * returns and blocking on it. Before the hop, each overload captures the caller's culture and UI
 * culture and reapplies them on the pool thread, so formatting and resource lookups inside the
 * delegate match the caller. GetAwaiter().GetResult() rethrows the delegate's own exception rather
 * than an AggregateException.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace RaltaDor.IceNet.Sdk.Utils
{
	public static class AsyncHelper
	{
		/// <summary>
		/// Because tasks start on TaskScheduler.Default, the delegate begins on a pool thread, so
		/// its awaits do not capture the synchronization context of the caller that is blocked
		/// below.
		/// </summary>
		private static readonly TaskFactory sTaskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

		public static TResult RunSync<TParam1, TParam2, TParam3, TResult>(Func<TParam1, TParam2, TParam3, Task<TResult>> func, TParam1 param1, TParam2 param2, TParam3 param3)
		{
			// The cultures are read here on the calling thread, because the lambda runs on a
			// different thread whose culture may differ.
			CultureInfo uiCulture = CultureInfo.CurrentUICulture;
			CultureInfo culture = CultureInfo.CurrentCulture;
			// StartNew yields a Task<Task<TResult>>, and Unwrap gives the task of the delegate's
			// own result, so GetResult returns the value and not the inner task.
			return AsyncHelper.sTaskFactory.StartNew<Task<TResult>>(() => {
				Thread.CurrentThread.CurrentCulture = culture;
				Thread.CurrentThread.CurrentUICulture = uiCulture;
				return func(param1, param2, param3);
			}).Unwrap<TResult>().GetAwaiter().GetResult();
		}

		public static TResult RunSync<TParam1, TParam2, TResult>(Func<TParam1, TParam2, Task<TResult>> func, TParam1 param1, TParam2 param2)
		{
			CultureInfo uiCulture = CultureInfo.CurrentUICulture;
			CultureInfo culture = CultureInfo.CurrentCulture;
			return AsyncHelper.sTaskFactory.StartNew<Task<TResult>>(() => {
				Thread.CurrentThread.CurrentCulture = culture;
				Thread.CurrentThread.CurrentUICulture = uiCulture;
				return func(param1, param2);
			}).Unwrap<TResult>().GetAwaiter().GetResult();
		}

		public static TResult RunSync<TParam1, TResult>(Func<TParam1, Task<TResult>> func, TParam1 param1)
		{
			CultureInfo uiCulture = CultureInfo.CurrentUICulture;
			CultureInfo culture = CultureInfo.CurrentCulture;
			return AsyncHelper.sTaskFactory.StartNew<Task<TResult>>(() => {
				Thread.CurrentThread.CurrentCulture = culture;
				Thread.CurrentThread.CurrentUICulture = uiCulture;
				return func(param1);
			}).Unwrap<TResult>().GetAwaiter().GetResult();
		}

		public static TResult RunSync<TResult>(Func<Task<TResult>> func)
		{
			CultureInfo uiCulture = CultureInfo.CurrentUICulture;
			CultureInfo culture = CultureInfo.CurrentCulture;
			return AsyncHelper.sTaskFactory.StartNew<Task<TResult>>(() => {
				Thread.CurrentThread.CurrentCulture = culture;
				Thread.CurrentThread.CurrentUICulture = uiCulture;
				return func();
			}).Unwrap<TResult>().GetAwaiter().GetResult();
		}

		/// <summary>
		/// For a plain Task, the non-generic Unwrap waits for the delegate's work to finish and
		/// surfaces its exception.
		/// </summary>
		public static void RunSync(Func<Task> func)
		{
			CultureInfo uiCulture = CultureInfo.CurrentUICulture;
			CultureInfo culture = CultureInfo.CurrentCulture;
			AsyncHelper.sTaskFactory.StartNew<Task>(() => {
				Thread.CurrentThread.CurrentCulture = culture;
				Thread.CurrentThread.CurrentUICulture = uiCulture;
				return func();
			}).Unwrap().GetAwaiter().GetResult();
		}
	}
}
