// Named only by the using line of Component_NGUI_FriendHub; nothing of the game lives here.
namespace BrataRen.MergeDragons.Core
{
}
