using UnityEngine;

namespace CardGame
{
	/// <summary>
	/// Declaration order sets the integer values, so reordering changes them.
	/// </summary>
	public enum CardSuit     { clubs, diamonds, hearts, spades };     // maintain same hierarchy
	public enum CardColor    { black, red };     // maintain same hierarchy
	public enum CardFlip     { up, down, toggle };
}
