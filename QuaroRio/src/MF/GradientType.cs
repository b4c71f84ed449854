/*
 * Gradient kinds: horizontal, vertical and three radial variants.
 */
namespace MF
{
    public enum GradientType
    {
        Horizontal,
        Vertical,
        Radial,
        RadialAspectFitWidth,
        RadialAspectFitHeight
    }
}
