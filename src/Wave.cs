/*
 * A serializable wave holding enemy objects, point transforms and a parent object for the points.
 */
using System;
using UnityEngine;

[Serializable]
public class Wave
{
	public GameObject[] enemies;

	public Transform[] points;

	public GameObject pointParent;
}
