/*
 * Callback for a failed URL redeem, with the code, reason and details.
 */
namespace Batch
{
	public delegate void RedeemURLFailedHandler(string code, FailReason reason, CodeErrorInfo infos);
}
