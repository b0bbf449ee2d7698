// Stand-in for the offer-wall ad service (offers the player completes for premium currency).
// There is no offer wall on this platform, so no offer is ever completed here; only test code
// adds to completed, as the service would report an offer done.
using System.Collections.Generic;

namespace OfferWall
{
	public static class Offers
	{
		public static List<int> completed = new List<int>();

		// premium earned by each offer completed since the last call
		public static int[] TakeCompleted()
		{
			int[] taken = completed.ToArray();
			completed.Clear();
			return taken;
		}
	}
}
