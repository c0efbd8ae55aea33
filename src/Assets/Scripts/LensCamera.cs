/*
 * Shows vewImage while this component is enabled and hides it when disabled, unless
 * GameController.lockMagnifier is set.
 */
using UnityEngine;

public class LensCamera : MonoBehaviour {

    public GameObject vewImage;

    void OnEnable() {
        if(vewImage != null && !GameController.lockMagnifier)
            vewImage.SetActive(true);
    }
    void OnDisable() {
        if(vewImage != null && !GameController.lockMagnifier)
            vewImage.SetActive(false);
    }
}
