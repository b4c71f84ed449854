// Stand-in for the scroll-list item LoopListViewItem2: marks an item created by LoopListView2.
using UnityEngine;

namespace QuaroRio
{
    public class LoopListViewItem2 : MonoBehaviour
    {
    }
}
