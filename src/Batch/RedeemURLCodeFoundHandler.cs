/*
 * Callback that receives a redeem code found in a URL.
 */
namespace Batch
{
	public delegate void RedeemURLCodeFoundHandler(string code);
}
