/*
 * Callback that receives the Offer redeemed automatically.
 */
namespace Batch
{
	public delegate void RedeemAutomaticOfferHandler(Offer offer);
}
