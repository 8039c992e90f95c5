// Stand-in for the DOTween (DG.Tweening), CN Controls (CnControls) and Ocean plugins (not on this
// machine): src only imports these namespaces, so each holds one internal placeholder type, which
// is what makes `using X;` compile.
namespace DG.Tweening
{
    internal class Placeholder
    {
    }
}

namespace CnControls
{
    internal class Placeholder
    {
    }
}

namespace Ocean
{
    internal class Placeholder
    {
    }
}
