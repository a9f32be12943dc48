/// <summary>
/// Pairs a question's numeric id with its answer string.
/// </summary>
public struct Question {

	public int id;
	public string answer;

	public Question(int id, string answer) {
		this.id = id;
		this.answer = answer;
	}

}
