// Named only by using lines of the first commit's files; nothing of the game lives here.
namespace BrataRen.Framework.PoolObjects
{
}
