using UnityEngine;
namespace Batch
{
	/// <summary>
	/// The value of a CodeErrorInfo.type, its describes the issue which happen during code redeeming.
	/// </summary>
	public enum CodeErrorInfoType
	{
		/// <summary>
		/// The offer is paused.
		/// </summary>
		OFFER_PAUSED,
		
		/// <summary>
		/// The offer is already acquired.
		/// </summary>
		OFFER_ALREADY_ACQUIRED,
		
		/// <summary>
		/// The code has already been used.
		/// </summary>
		ALREADY_CONSUMED,
		
		/// <summary>
		/// Every codes have been used.
		/// </summary>
		OFFER_CAPPED,
		
		/// <summary>
		/// The offer is expired.
		/// </summary>
		OFFER_EXPIRED,
		
		/// <summary>
		/// The code is unknown by Batch.
		/// </summary>
		UNKNOWN_CODE,
		
		/// <summary>
		/// The user doesn't match offer conditions (i.e. not the same language, erc).
		/// </summary>
		MISSING_CONDITIONS,
		
		/// <summary>
		/// The offer is unsupported on the device.
		/// </summary>
		OFFER_UNSUPPORTED,
		
		/// <summary>
		/// Offer has not begun.
		/// </summary>
		OFFER_NOT_STARTED,
		
		/// <summary>
		/// The user is not targeted by the offer.
		/// </summary>
		USER_NOT_TARGETED,
		
		/// <summary>
		/// A server side error occurred.
		/// </summary>
		SERVER_ERROR,
	}
}
