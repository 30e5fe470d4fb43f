/*
 * Waits five seconds after start, then announces the scene as loaded and sets the submarine's
 * camera bounds and grid to 0, 0, 1000, 1000.
 */
using UnityEngine;
using System.Collections;

public class Bootstrap : MonoBehaviour
{
	public Bootstrap () {}

	private void Start () {
		StartCoroutine(forceWait());
	}

	private IEnumerator forceWait () {
		yield return new WaitForSeconds(5f);

		EventManager.DispatchEvent(new SceneEvent(SceneEvent.SCENE_LOADED));
		GameObject.FindWithTag("Submarine").GetComponent<Submarine>().setCameraBounds(0, 0, 1000, 1000);
		Submarine.setGrid(0, 0, 1000, 1000);
	}
	
	private void Update () {}
}
