/// <summary>
/// Value record for one button, with its target id, UI box, text, sound, event and score.
/// </summary>
public struct BtnObject
{
	public int id;

	public int nextId;

	public byte uiBoxId;

	public int textId;

	public byte soundId;

	/// <summary>
	/// Held as an int here, while BaseObject keeps its eventId as a string.
	/// </summary>
	public int eventId;

	public int score;

	public BtnObject(int id, int nextId, byte uiBoxId, int textId, byte soundId, int eventId, int score)
	{
		this.id = id;
		this.nextId = nextId;
		this.uiBoxId = uiBoxId;
		this.textId = textId;
		this.soundId = soundId;
		this.eventId = eventId;
		this.score = score;
	}
}
