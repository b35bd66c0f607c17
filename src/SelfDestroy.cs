/*
 * Removes its own GameObject from the scene whenever Suicide is called.
 */
using UnityEngine.UI;
using UnityEngine;

public class SelfDestroy : MonoBehaviour {

	public void Suicide() {
		Destroy(gameObject);
	}
}
