// Stand-in for DOTween (DG.Tweening) and three libraries of the original project (PokeSlot,
// elvenix, Common.Res). src/ names them in using lines but calls nothing from them, so each is
// declared empty here for those lines to compile.
namespace DG.Tweening
{
    internal class NamespaceMarker { }
}

namespace PokeSlot
{
    internal class NamespaceMarker { }
}

namespace elvenix
{
    internal class NamespaceMarker { }
}

namespace Common.Res
{
    internal class NamespaceMarker { }
}
