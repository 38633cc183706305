/*
 * Snaps this object's position to the target object's position on Start, on enable and every
 * frame, and does nothing while no target is set.
 */
using UnityEngine;
using DG.Tweening;

public class BindUI : MonoBehaviour {
    public GameObject go;

    // Use this for initialization
    void Start() {
        if (go == null) {
            return;
        }
        transform.position = go.transform.position;
    }

    void OnEnable() {
        if (go == null) {
            return;
        }
        transform.position = go.transform.position;
    }

    // Update is called once per frame
    void Update() {
        if (go == null) {
            return;
        }
        transform.position = go.transform.position;
    }
}
