/// <summary>
/// Describes one story through its text, start id, costs and rewards, along with progress fields
/// that can change; as a class, its changes are shared by every reference.
/// </summary>
public class Story
{
	public byte id;

	public string nickName;

	public string name;

	public string tip;

	public string roles;

	public int startId;

	public int charmLimit;

	public int mobilitySpend;

	public int moneySpend;

	public int firstCharm;

	public int charmReward;

	public int intimacyReward;

	public bool isDownLoad;

	public bool isPay;

	public int complete;

	public int failCount;

	public bool isPass;

	/// <summary>
	/// Only the first twelve values come from arguments; the download, pay and pass flags always
	/// start false, and complete and failCount start at 0.
	/// </summary>
	public Story(byte id, string nickName, string name, string tip, string roles, int startId, int charmLimit, int mobilitySpend, int moneySpend, int firstCharm, int charmReward, int intimacyReward)
	{
		this.id = id;
		this.nickName = nickName;
		this.name = name;
		this.tip = tip;
		this.roles = roles;
		this.startId = startId;
		this.charmLimit = charmLimit;
		this.mobilitySpend = mobilitySpend;
		this.moneySpend = moneySpend;
		this.firstCharm = firstCharm;
		this.charmReward = charmReward;
		this.intimacyReward = intimacyReward;
		this.isDownLoad = false;
		this.isPay = false;
		this.complete = 0;
		this.failCount = 0;
		this.isPass = false;
	}
}
