namespace Lib { public class Greeter { public static string Hello() { return "hello"; } } }
