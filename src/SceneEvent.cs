/// <summary>
/// A CustomEvent subclass naming the scene-loaded event type for EventManager.
/// </summary>
public class SceneEvent : CustomEvent
{
	public const string SCENE_LOADED = "SCENE_LOADED";

	public SceneEvent (string type) : base(type) {}
}
