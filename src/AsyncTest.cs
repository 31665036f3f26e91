/*
 * Keeps a "Spinner" object turning forever. The "load" button additively loads the
 * "TestAdditiveLoad" scene and moves its "HomePageTest" object under the UI root, and the "test"
 * button only logs.
 */
using UnityEngine;
using System.Collections;

public class AsyncTest : MonoBehaviour {
	// Use this for initialization
	void Start () {
        GameObject spinner = GameObject.Find("Spinner");
		// The rotation is relative and the loop is incremental, so each 0.2 s cycle adds another
		// 10 degrees on z: a steady, linear spin of 50 degrees per second.
		Holoville.HOTween.HOTween.To(spinner.transform, .2f, new Holoville.HOTween.TweenParms()
		                             .Prop("localRotation"
		                                   , Quaternion.Euler(0, 0, 10)
		                                   , true
		                                   )
		                             .Loops(-1, Holoville.HOTween.LoopType.Incremental)
		                               .Ease(Holoville.HOTween.EaseType.Linear)
		                               );
    }

    void OnGUI() {
        if (GUI.Button(new Rect(100, 100, 100, 100), "load")) {
            StartCoroutine(loadObject());
        }
        if (GUI.Button(new Rect(300, 100, 100, 100), "test")) {
            Debug.Log("a a a ");
        }
    }

    IEnumerator loadObject() {
        AsyncOperation async = Application.LoadLevelAdditiveAsync("TestAdditiveLoad");
        // Yielding the AsyncOperation resumes the coroutine only after the additive load finishes,
        // so the Find calls below can see the new scene's objects.
        yield return async;
        Debug.Log("Loading complete");

        GameObject homePage = GameObject.Find("HomePageTest");
        // Reparents the loaded page under the first child of MainUIRoot, then resets its scale and
        // position.
        homePage.transform.parent = GameObject.Find("MainUIRoot").transform.GetChild(0);
        homePage.transform.localScale = Vector3.one;
        homePage.transform.localPosition = Vector3.zero;

    }
}
