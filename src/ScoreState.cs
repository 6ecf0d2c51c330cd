/*
 * Lists three states, CACULATE, COOLDOWN and DONE, with values 0, 1 and 2.
 */
namespace Outer
{
    enum ScoreState
    {
        CACULATE,
        COOLDOWN,
        DONE
    }
}
