namespace Core.Converters
{
    /// <summary>The name some views give <see cref="IsNullToBooleanConverter"/>: true when the value is missing.</summary>
    public class NullToBooleanConverter : IsNullToBooleanConverter
    {
    }
}
