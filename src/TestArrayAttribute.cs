/*
 * A component with one string list marked with ArrayAttribute and no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestArrayAttribute : MonoBehaviour 
{
	[ArrayAttribute]
	public List<string> array = new List<string>();
}
