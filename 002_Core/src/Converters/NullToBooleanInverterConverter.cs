namespace Core.Converters
{
    /// <summary>The name some views give <see cref="IsNullToBooleanInverterConverter"/>: true when the value is there.</summary>
    public class NullToBooleanInverterConverter : IsNullToBooleanInverterConverter
    {
    }
}
