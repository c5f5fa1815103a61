/// <summary>
/// An empty class that the web site test expects among the sources.
/// </summary>
public class Util { }
