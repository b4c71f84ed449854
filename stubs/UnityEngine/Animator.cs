// Stand-in for UnityEngine's Animator: a component that can be enabled and disabled, and animates nothing.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
    }
}
