namespace MotionDatabaseTools
{
    /// <summary>
    /// Buttons' enumeration
    /// </summary>
    public enum Buttons
    {
		/// <summary>
		/// Cancel is 0, which is the default value of the enum.
		/// </summary>
		Cancel = 0,
		Yes = 1,
		No = 2,
		YesAll = 3,
		NoAll = 4
    }
}
