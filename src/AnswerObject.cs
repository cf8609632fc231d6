/// <summary>
/// Value record holding an id, two answer values and the id of the correct answer.
/// </summary>
public struct AnswerObject
{
	public int id;

	public int ans_a;

	public int ans_b;

	public int correctID;

	public AnswerObject(int id, int ans_a, int ans_b, int correctID)
	{
		this.id = id;
		this.ans_a = ans_a;
		this.ans_b = ans_b;
		this.correctID = correctID;
	}
}
