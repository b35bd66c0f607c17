/*
 * Declares a base for Unity components that must implement a reload operation.
 */
using UnityEngine;

public abstract class BaseCtrl : MonoBehaviour {
    public abstract void Reload();
}
