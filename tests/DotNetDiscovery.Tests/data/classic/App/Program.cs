/// <summary>
/// Prints Lib.Greeter.Hello(), so App compiles only with a reference to Lib.
/// </summary>
class Program { static void Main() { System.Console.WriteLine(Lib.Greeter.Hello()); } }
