/*
 * Sets the object's local scale once at startup from ScaleController.
 */
using UnityEngine;

public class AutoScale :  MonoBehaviour {
    void Start()
    {
        transform.localScale=ScaleController.setGameObjectScale(transform);
    }
}
