/*
 * Declares the callback type that receives the Activator whose activation has completed.
 */
using UnityEngine;

namespace Activators
{
	public delegate void ActivationCompleted (Activator activator);
}
