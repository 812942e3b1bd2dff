/*
 * Targets the card at a fixed index of a spot's stack, looked up each time GetTargetCard runs.
 */
namespace CardGame
{
	public class CAT_SpotIndex : CardActionTarget
	{
		public CardSpot spot;
		public int index;
		
		public CAT_SpotIndex(CardSpot spot, int index)
		{
			this.spot = spot;
			this.index = index;
		}
		
		public CardInstance GetTargetCard ()
		{
			return spot.cardStack[index];
		}
	}
}
