// Named only by the using line of Game; nothing of the game lives here.
namespace BrataRen.MergeDragons.automator
{
}
