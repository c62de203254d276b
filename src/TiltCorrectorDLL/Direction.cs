/*
 * Side of the page holding content, or Framed to keep the frame.
 */
namespace TiltCorrectorDLL {
    public enum Direction {
        None,
        Left,
        Right,
        Framed,
    }
}
