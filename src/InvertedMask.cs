/*
 * UI Image subclass that declares no members of its own, so it inherits all of Image's behaviour
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvertedMask : Image
{
}
