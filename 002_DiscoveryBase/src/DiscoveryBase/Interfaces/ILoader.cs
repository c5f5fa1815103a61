/*
 * Declares one parameterless load step that returns nothing.
 */
namespace IBM.StaticAnalyzer.DiscoveryBase
{
	public interface ILoader 
	{
		void load();
	}
}
