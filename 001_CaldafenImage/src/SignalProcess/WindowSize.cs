namespace Caldafen.SignalProcess
{
    /// <summary>
    /// A square window; the value is its side length.
    /// </summary>
    public enum WindowSize
    {
        x3x3 = 3,
        x5x5 = 5,
        x7x7 = 7,
        x9x9 = 9,
    }

    /// <summary>
    /// How a scaled image is resampled.
    /// </summary>
    public enum InterpolatingMethod
    {
        Lanczos3,
    }
}
