// Stand-in for an in-game log console, which is never shown here.
public class InGameLog
{
	public static bool show = false;
}
