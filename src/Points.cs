/*
 * Unity component that holds an inspector-set array of validator GameObjects and exposes public
 * setParent, setPos and alphaPos(Transform) methods.
 */
using UnityEngine;

public class Points : MonoBehaviour
{
    // Fields
    [SerializeField]
    private GameObject[] validators;

    // Methods
    public void setParent()
    {
    }

    public void setPos()
    {
    }

    public void alphaPos(Transform _alpha)
    {
    }
}
