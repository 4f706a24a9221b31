using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// Receives the result from the ResultScheduler when it is ready.
	/// </summary>
	/// <typeparam name="R">The type of result expected to be delivered.</typeparam>
	public interface ResultCallback<R> where R : Result
	{
		/// <summary>
		/// Callback method to be invoked when the result from the ResultScheduler is
		/// ready.
		/// </summary>
		/// <param name="arg_Result_1">The Result object.</param>
		void onResult(R arg_Result_1);
	}
}
