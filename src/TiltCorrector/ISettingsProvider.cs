/*
 * Values that CorrectionItem reads when analysing and writing pages; Settings implements them.
 */
namespace TiltCorrector {
    public interface ISettingsProvider {
        float SearchRange { get; }
        int ValidPixelThreshold { get; }
        bool AutoCentering { get; }
        int JpegQuality { get; }
        int WorkSize { get; }
    }
}
