/*
 * Forwards trigger hits as a claw COLLIDE event carrying the other collider, except hits from
 * objects tagged Main Body.
 */
using UnityEngine;

public class ClawMainJoint : MonoBehaviour 
{
	private void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "Main Body") {
			return;
		}

		CustomEvent clawEvent = new CustomEvent(ClawEvent.COLLIDE);
		clawEvent.arguments.Add("other", other);


		EventManager.DispatchEvent(clawEvent);
	}
}
