// Stand-in for the offer-wall ad service (offers the player completes for premium currency).
// There is no offer wall on this platform, so it has no completed offer.
namespace OfferWall
{
	public static class Offers
	{
		// premium earned by each offer completed since the last call
		public static int[] TakeCompleted()
		{
			return new int[0];
		}
	}
}
