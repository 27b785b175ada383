// Stand-in for NGUI's UISprite: a widget that keeps the name of the atlas sprite it would show.
public class UISprite : UIWidget
{
	public string spriteName;
}
