/// <summary>
/// One level's saved record: lock, completion and star flags, plus a float TakenTime.
/// </summary>
public class LevelStatus {

	public bool IsLock;

	public bool IsComplete;

	public float TakenTime;

	public bool HasStar;
}
