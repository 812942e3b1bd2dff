/*
 * Declares a contract for objects that can report which card instance they act on.
 */
using UnityEngine;

namespace CardGame
{
	public interface CardActionTarget
	{
		CardInstance GetTargetCard ();
	}
}
