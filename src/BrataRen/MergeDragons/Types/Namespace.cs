// Named only by the using line of GGEventDefinition; nothing of the game lives here.
namespace BrataRen.MergeDragons.Types
{
}
