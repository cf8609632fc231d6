/// <summary>
/// Mutable state for one girl; a reference type, so GirlManage updates each instance in place.
/// </summary>
public class Girl
{
	public int modelId;

	public int intimacy;

	public int intimacyLevel;

	public int power;

	public bool IsRecover;

	public Girl(int modelId, int intimacy, int intimacyLevel, int power)
	{
		this.modelId = modelId;
		this.intimacy = intimacy;
		this.intimacyLevel = intimacyLevel;
		this.power = power;
		this.IsRecover = false;
	}
}
