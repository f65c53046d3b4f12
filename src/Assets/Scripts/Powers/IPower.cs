/*
 * Contract for a power that performs its effect through one parameterless call.
 */
using UnityEngine;
using Assets.Scripts.Powers;

namespace Assets.Scripts.Powers
{
	internal interface IPower
	{
		void ExecutePower ();
	}
}
