namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// An object which represents the result of a PendingResult. It provides access to
	/// payload data from the API call, as well as the outcome of the operation.
	/// The specific payload data which can be accessed is dependent on the API used
	/// but can be retrieved by a getter method specific to the type of Result returned.
	/// The outcome of the operation will be represented by the Statuscode.
	/// </summary>
	public interface Result
	{
		/// <summary>
		/// Returns the Status from performing the call.
		/// </summary>
		/// <returns>The status associated with this Result.</returns>
		Status getStatus();
	}
}
