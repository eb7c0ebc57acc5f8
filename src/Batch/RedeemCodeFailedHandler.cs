/*
 * Callback for a failed code redeem, with the code, reason and details.
 */
namespace Batch
{
	public delegate void RedeemCodeFailedHandler(string code, FailReason reason, CodeErrorInfo infos);
}
