/// <summary>
/// Reports progress as a float, which SetFillAmountByProgressable writes straight into an Image
/// fill amount.
/// </summary>
public interface Progressable
{
    float GetProgress();
}
