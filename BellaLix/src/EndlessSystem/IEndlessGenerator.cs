namespace EndlessSystem
{
    /// <summary>
    /// Creates and destroys the elements of a half-open range [start, end) for an EndlessWatcher.
    /// </summary>
    public interface IEndlessGenerator
    {
        void CreateElementsInRange(float start, float end);
        void DestroyElementsInRange(float start, float end);
    }
}
