/*
 * Declares a runner that takes string arguments through setArgs, with run returning an integer.
 */
namespace DiscoveryBase.Interfaces
{
    public interface IRunner
    {
        int run();
        void setArgs(string[] args);
    }
}
