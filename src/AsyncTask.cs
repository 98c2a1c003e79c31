/*
 * Attaches a PersistentGameObject component to the same GameObject during Awake.
 */
using UnityEngine;

public class AsyncTask : MonoBehaviour {
    private void Awake() {
        gameObject.AddComponent<PersistentGameObject>();
    }
}
