// Stand-in for NGUI 2: UILabel, a widget showing text.
public class UILabel : UIWidget
{
	public string text = "";
}
