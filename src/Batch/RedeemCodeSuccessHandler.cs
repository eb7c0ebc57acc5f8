/*
 * Callback for a successful code redeem, with the code and its Offer.
 */
namespace Batch
{
	public delegate void RedeemCodeSuccessHandler(string code, Offer offer);
}
