/*
 * Component that holds an arbitrary object reference on a GameObject.
 */
using SLua;
using UnityEngine;

public class BindWraper : MonoBehaviour
{
    public object wraper;
}
