// Stand-in for the NGUI library's NGUIText (text helper; only its Alignment enum is used); see README.
public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}
