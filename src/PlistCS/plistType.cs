namespace PlistCS{

    /// <summary>
    /// Plist types.
    /// </summary>
    public enum plistType{
        /// <summary>
        /// Automatic
        /// </summary>
        Auto,
        /// <summary>
        /// Binary
        /// </summary>
        Binary,
        /// <summary>
        /// Xml
        /// </summary>
        Xml
    };
}
