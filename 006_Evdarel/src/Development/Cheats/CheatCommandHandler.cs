/*
 * Cheat command callback that takes argument strings and returns a reply string.
 */
namespace Evdarel.Development.Cheats
{
    public delegate string CheatCommandHandler(string[] args);
}
