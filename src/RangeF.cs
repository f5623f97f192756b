/// <summary>A float range with linear value/percent mapping (not clamped).</summary>
public class RangeF
{
    public float Min;
    public float Max;

    public RangeF(float min, float max)
    {
        Min = min;
        Max = max;
    }

    public float GetPercentOfRangeAtValue(float value)
    {
        return (value - Min) / (Max - Min);
    }

    public float GetValueAtPercentOfRange(float percent)
    {
        return Min + percent * (Max - Min);
    }
}
