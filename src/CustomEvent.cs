using System.Collections;

/// <summary>
/// An event sent through EventManager: its type name and any arguments, such as "other" for a collider.
/// </summary>
public class CustomEvent
{
	public string type;
	public Hashtable arguments = new Hashtable();

	public CustomEvent (string type) {
		this.type = type;
	}
}
