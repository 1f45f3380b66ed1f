// Stand-in for Boo's runtime (NuGet serves no Boo.Lang): the print builtin that Platform.cs calls.
namespace Boo.Lang
{
	public static class Builtins
	{
		public static void print( object message )
		{
			System.Console.WriteLine( message );
		}
	}
}
