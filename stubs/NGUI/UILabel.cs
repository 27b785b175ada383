// Stand-in for NGUI's UILabel: a widget that keeps the text it is given (never null) instead of
// drawing it.
public class UILabel : UIWidget
{
	string content = string.Empty;

	public string text
	{
		get { return content; }
		set { content = value ?? string.Empty; }
	}
}
