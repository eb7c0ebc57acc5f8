/*
 * Callback for a successful URL redeem, with the code and its Offer.
 */
namespace Batch
{
	public delegate void RedeemURLSuccessHandler(string code, Offer offer);
}
