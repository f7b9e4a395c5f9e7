// Stand-ins for names the game refers to but never uses: MeshExploder (a mesh explosion component) and
// the DOTween namespace DG.Tweening. See README.md.
using UnityEngine;

public class MeshExploder : MonoBehaviour
{
}

namespace DG.Tweening
{
    // A namespace exists in a compiled library only through its types, so `using DG.Tweening;` needs one.
    internal static class Placeholder
    {
    }
}
