// Namespaces that LobbyController and MgrNetwork import but never use; they stay empty.
namespace GameVanilla.Core { }
namespace Sust.GUIAnimator { }
