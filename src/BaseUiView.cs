/*
 * Base for views that open and close by toggling ViewObject; with no ViewObject assigned, Show and
 * Hide do nothing.
 */
using UnityEngine;

public class BaseUiView : MonoBehaviour {

	public GameObject ViewObject;

    protected virtual void Show() {
        if (ViewObject) {
            ViewObject.SetActive(true);
        }
    }

    protected virtual void Hide() {
        if (ViewObject) {
            ViewObject.SetActive(false);
        }
    }

}
