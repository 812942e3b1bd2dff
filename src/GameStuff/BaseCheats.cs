using UnityEngine;

namespace GameStuff
{
	/// <summary>
	/// Base for debug cheat keys. Every frame CheckCheatsUpdate runs; subclasses read their keys
	/// there and call the base first.
	/// </summary>
	public class BaseCheats : MonoBehaviour
	{
		void Update()
		{
			CheckCheatsUpdate();
		}

		/// <summary>
		/// The base has no cheats of its own.
		/// </summary>
		protected virtual void CheckCheatsUpdate()
		{
		}
	}
}
