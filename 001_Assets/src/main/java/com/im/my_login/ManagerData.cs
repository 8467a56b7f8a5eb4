/*
 * Holds an info value pairing a version string with a description string.
 */
using UnityEngine;

public class ManagerData
{
	//ini info
	public Data info;
	
	public struct  Data{
		public string version;
		public string description;
	}
}
