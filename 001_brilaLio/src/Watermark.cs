namespace brilaLio {
	#region WatermarkEmbeddingLevel
	/// <summary> Enum of the possible places where watermarks can be placed.
	/// </summary>
	public enum WatermarkEmbeddingLevel {
        /// <summary> Overlay. Represents the place where watermarks can be placed.
        /// </summary>
		Overlay,
        /// <summary> Underlay. Represents the place where watermarks can be placed.
        /// </summary>
		Underlay
	}
	#endregion //WatermarkEmbeddingLevel

	#region SellanexLayoutKind
	/// <summary> Enum of the possible watermark orientation
	/// </summary>
	public enum SellanexLayoutKind {
        /// <summary> Upper left. Represents the place where watermarks can be placed.
        /// </summary>
		UpperLeft,
        /// <summary> Lower left. Represents the place where watermarks can be placed.
        /// </summary>
		LowerLeft,
        /// <summary> Upper right. Represents the place where watermarks can be placed.
        /// </summary>
		UpperRight,
        /// <summary> Lower right. Represents the place where watermarks can be placed.
        /// </summary>
		LowerRight,
        /// <summary> Upper middle. Represents the place where watermarks can be placed.
        /// </summary>
		UpperMiddle,
        /// <summary> Lower middle. Represents the place where watermarks can be placed.
        /// </summary>
		LowerMiddle,
        /// <summary> Center. Represents the place where watermarks can be placed.
        /// </summary>
		Center,
        /// <summary> Lower left to upper right. Represents the place where watermarks can be placed.
        /// </summary>
		LowerLeftToUpperRight,
        /// <summary> Upper left to lower right. Represents the place where watermarks can be placed.
        /// </summary>
		UpperLeftToLowerRight,
        /// <summary> Custom. Represents the place where watermarks can be placed.
        /// </summary>
		Custom
	}
	#endregion //SellanexLayoutKind
}
