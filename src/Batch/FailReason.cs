namespace Batch
{
	/// <summary>
	/// The reason for which a code redeem failed.
	/// </summary>
	public enum FailReason
	{
		/// <summary>
		/// A network error occurred.
		/// </summary>
		NETWORK_ERROR,
		
		/// <summary>
		/// The API Key is invalid. (EU only)
		/// </summary>
		INVALID_API_KEY,
		
		/// <summary>
		/// The API Key is deactivated. (EU only)
		/// </summary>
		DEACTIVATED_API_KEY,
		
		/// <summary>
		/// The code can't be redeemed.
		/// </summary>
		INVALID_CODE,
		
		/// <summary>
		/// An unepected error occurred in the Batch Core. Check the log for extra information.
		/// </summary>
		UNEXPECTED_ERROR,
		
		/// <summary>
		/// The conditions are not matching for this code.
		/// </summary>
		MISMATCH_CONDITIONS
	}
}
