/*
 * Shared enums covering snap progress states, the four directions items are arranged in, and item
 * corners. The corners are numbered from 0 at LeftBottom and run clockwise to RightBottom at 3.
 */
namespace QuaroRio
{
    public enum SnapStatus
    {
        NoTargetSet,            //snap没有目标
        TargetHasSet,           //snap目标已经确定
        SnapMoving,             //snap移动中
        SnapMoveFinish,
    }

    public enum ListItemArrangeType
    {
        TopToBottom,
        BottomToTop,
        LeftToRight,
        RightToLeft,
    }

    public enum ItemCornerEnum
    {
        LeftBottom = 0,
        LeftTop,
        RightTop,
        RightBottom,
    }

    
}
