// The host's part: runs the engine loop and turns typed commands into input (filled with the scenes).
public static class Program
{
	public static void Main()
	{
	}
}
