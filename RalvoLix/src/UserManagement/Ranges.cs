namespace RalvoLix.UserManagement
{
    /// <summary>
    /// Range of values a user may enter. Minimum and Maximum both 0 means no range is set.
    /// </summary>
    public class Ranges
    {
        public double Minimum { get; set; }

        public double Maximum { get; set; }

        public bool IsSet()
        {
            return Minimum != 0 || Maximum != 0;
        }

        public bool IsValid()
        {
            return Minimum <= Maximum;
        }

        /// <summary>
        /// Both limits are included.
        /// </summary>
        public bool InRange(double value)
        {
            return value >= Minimum && value <= Maximum;
        }
    }
}
