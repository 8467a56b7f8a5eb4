// Stand-in for the Unity attributes the scripts and stand-ins use, lets the project's code run here.
using System;

namespace UnityEngine
{
	// a private field that is saved with its object (copied by Instantiate, linked in placeholders)
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}
}
